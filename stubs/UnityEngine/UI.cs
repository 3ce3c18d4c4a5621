// Stand-in for Unity's UI, events and event system: state only, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		internal readonly List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call) => calls.Add (call);

		// A listener's exception is printed, as Unity's event system does, and the others still run.
		public void Invoke ()
		{
			foreach (UnityAction call in calls.ToArray ())
			{
				try
				{
					call ();
				}
				catch (Exception e)
				{
					Debug.LogException (e);
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; } = new EventSystem ();
		GameObject selected;

		public void SetSelectedGameObject (GameObject selected) => this.selected = selected;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = new Color (1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public ColorBlock colors;

		public Image image => GetComponent<Image> ();
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent ();
	}

	// The host ends an edit by setting text and invoking onEndEdit.
	public class InputField : Selectable
	{
		public string text = string.Empty;
		public UnityEvent onEndEdit = new UnityEvent ();

		public bool isFocused { get; internal set; }
	}

	public class Scrollbar : Selectable
	{
		public float value;
		public int numberOfSteps;
	}
}
