// The host: builds the scenes, loads Splash, runs the frames and takes the typed commands that the
// README lists from standard input until Quit or the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	static bool quit;
	static bool fingerDown;

	public static void Main ()
	{
		Begin ();
		string command;
		// Runs until a quit is requested or standard input ends, when ReadLine returns null.
		while (!quit && (command = Console.ReadLine ()) != null)
		{
			Run (command);
		}
	}

	// A new run: the stand-in emptied, the scenes registered, Splash loaded.
	public static void Begin ()
	{
		SceneManager.Reset ();
		Input.touches.Clear ();
		fingerDown = quit = false;
		// Removing the handler before adding it means a second Begin does not subscribe Quit
		// twice.
		Application.quitting -= Quit;
		Application.quitting += Quit;
		for (int i = 0; i < Scenes.Names.Length; i++)
		{
			SceneManager.AddScene (Scenes.Names [i], Scenes.Builder (i));
		}
		Scenes.Prefabs ();
		Application.LoadLevel ("Splash");
		Frame ();
	}

	static void Quit ()
	{
		quit = true;
	}

	static float Number (string text) => float.Parse (text, CultureInfo.InvariantCulture);

	static Vector2 Screen (string x, string y) => Camera.main.WorldToScreenPoint (new Vector3 (Number (x), Number (y), 0));

	// One command; false when it is not understood.
	public static bool Run (string command)
	{
		// Repeated spaces give no empty words. A blank line counts as understood and does nothing.
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words [0])
		{
			case "frames" when words.Length == 2:
				// Stops early once a frame requests a quit. A count that is not an integer throws
				// from int.Parse.
				for (int i = 0; i < int.Parse (words [1]) && !quit; i++)
				{
					Frame ();
				}
				return true;
			case "touch" when words.Length == 3:
				Finger (TouchPhase.Began, Screen (words [1], words [2]));
				return true;
			case "drag" when words.Length == 3:
				Finger (TouchPhase.Moved, Screen (words [1], words [2]));
				return true;
			case "release" when words.Length == 3:
				Finger (TouchPhase.Ended, Screen (words [1], words [2]));
				// The Ended phase is seen for one frame, then the finger is gone, so later frames
				// see no touch.
				Input.touches.Clear ();
				fingerDown = false;
				return true;
			case "mouse" when words.Length == 4:
				Input.mousePosition = Screen (words [2], words [3]);
				Input.mouseButtonsDown.Add (int.Parse (words [1]));
				Frame ();
				return true;
			// Only a name that parses as a KeyCode matches; anything else falls through to the
			// unknown-command message.
			case "key" when words.Length == 2 && Enum.TryParse (words [1], out KeyCode key):
				Input.keysDown.Add (key);
				Frame ();
				return true;
			// The rest of the words are joined so button names with spaces work.
			case "click" when words.Length >= 2:
				Click (string.Join (" ", words.Skip (1)));
				return true;
			case "type" when words.Length >= 2:
				Type (words [1], string.Join (" ", words.Skip (2)));
				return true;
			case "scroll" when words.Length == 3:
				Scroll (words [1], Number (words [2]));
				return true;
			case "show":
				Show ();
				return true;
		}
		Console.WriteLine ("Unknown command: " + command);
		return false;
	}

	// A frame; a finger that is down stays down, still, until released. A scene just loaded gets its
	// first frame too, as it would before anyone sees it.
	static void Frame (Action events = null)
	{
		// Step reports whether a scene was loaded during this frame.
		bool loaded = SceneManager.Step (events);
		// Presses last exactly one frame.
		Input.mouseButtonsDown.Clear ();
		Input.keysDown.Clear ();
		if (fingerDown)
		{
			// After the frame where it began or moved, a held finger becomes Stationary at the
			// same position.
			Input.touches [0] = new Touch { position = Input.touches [0].position, phase = TouchPhase.Stationary };
		}
		if (loaded)
		{
			// Each newly loaded scene gets a frame, so a chain of loads gets one frame per scene.
			Frame ();
		}
	}

	static void Finger (TouchPhase phase, Vector2 position)
	{
		Input.touches.Clear ();
		Input.touches.Add (new Touch { position = position, phase = phase });
		fingerDown = true;
		Frame ();
	}

	/// <summary>
	/// An object counts as hidden when any Canvas on it or above it is disabled.
	/// </summary>
	static bool Hidden (GameObject g) => g.GetComponentsInParent<Canvas> ().Any (c => !c.enabled);

	static IEnumerable<T> Named<T> (string name) where T : Component
	{
		// Instantiated copies carry "(Clone)". OrderBy is stable and puts false first, so shown
		// objects come before hidden ones.
		return UnityEngine.Object.FindObjectsOfType<T> ().Where (c => c.name == name || c.name == name + "(Clone)").OrderBy (c => Hidden (c.gameObject));
	}

	// The N-th active Button named NAME (or NAME with a trailing number), shown ones first, if it can be clicked.
	static void Click (string name)
	{
		List<Button> buttons = Named<Button> (name).ToList ();
		int n = 1;
		string[] words = name.Split (' ');
		// Only when the full name matches nothing: "Next 2" becomes the second button named
		// "Next". A failed TryParse sets n to 0, which then reports no button.
		if (buttons.Count == 0 && words.Length > 1 && int.TryParse (words.Last (), out n))
		{
			name = string.Join (" ", words.Take (words.Length - 1));
			buttons = Named<Button> (name).ToList ();
		}
		if (n < 1 || n > buttons.Count)
		{
			Console.WriteLine ("click: no active button " + name + (n > 1 ? " " + n : string.Empty));
			return;
		}
		Button button = buttons [n - 1];
		// The checks run inside the frame, so the button's state at click time decides.
		Frame (() =>
		{
			string refused = !button.enabled ? "disabled" : !button.interactable ? "not interactable" : Hidden (button.gameObject) ? "under a disabled canvas" : null;
			if (refused != null)
			{
				Console.WriteLine ("click: " + name + " is " + refused);
			}
			else
			{
				button.onClick.Invoke ();
			}
		});
	}

	// Sets an input field's text and ends the edit with Return.
	static void Type (string name, string text)
	{
		InputField field = Named<InputField> (name).FirstOrDefault ();
		if (field == null)
		{
			Console.WriteLine ("type: no active field " + name);
			return;
		}
		// Return is held during the frame in which the text is set.
		Input.keysDown.Add (KeyCode.Return);
		Frame (() =>
		{
			field.text = text;
			field.onEndEdit.Invoke ();
		});
	}

	// Drags an active scrollbar to a value from 0 to 1.
	static void Scroll (string name, float value)
	{
		Scrollbar bar = Named<Scrollbar> (name).FirstOrDefault ();
		if (bar == null)
		{
			Console.WriteLine ("scroll: no active scrollbar " + name);
			return;
		}
		// Values outside 0 to 1 are clamped, so 1.5 becomes 1.
		Frame (() => bar.value = Math.Clamp (value, 0, 1));
	}

	// A colour unless it is plain white.
	static string Colour (Color c) => c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? string.Empty : " " + c;

	// Each active object with what it shows.
	static void Show ()
	{
		Console.WriteLine ("Scene " + Application.loadedLevelName + ":");
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject> ().Where (g => !Hidden (g)))
		{
			List<string> parts = new List<string> ();
			foreach (Component c in g.GetComponents<Component> ())
			{
				switch (c)
				{
					case Camera camera:
						parts.Add ("background " + camera.backgroundColor);
						break;
					case Collider2D collider when collider.enabled && g.layer != 9:
						parts.Add ("at " + g.transform.position);
						break;
					// Text under a Button is left out because the button entry already prints its
					// label.
					case Text text when text.enabled && !g.GetComponentInParent<Button> ():
						parts.Add ("\"" + text.text + "\"" + Colour (text.color));
						break;
					// Button and StarCounter images are left out; the button entry reports its own
					// image colour.
					case Image image when image.enabled && !g.GetComponent<Button> () && !g.GetComponent<StarCounter> ():
						parts.Add ("image" + Colour (image.color) + (image.sprite ? " " + image.sprite.name : string.Empty));
						break;
					case SpriteRenderer sprite when sprite.enabled:
						parts.Add ("sprite" + Colour (sprite.color));
						break;
					case Button button:
						Text label = button.GetComponentInChildren<Text> ();
						parts.Add ("button \"" + label?.text + "\"" + (label ? Colour (label.color) : string.Empty) + (button.image && button.image.enabled ? Colour (button.image.color) : " no image")
							+ (button.enabled ? string.Empty : " disabled") + (button.interactable ? string.Empty : " not interactable " + button.colors.disabledColor)
							+ (g.transform.position != Vector3.zero ? " at " + g.transform.position : string.Empty));
						break;
					case Scrollbar bar:
						parts.Add ("scrollbar " + bar.value.ToString (CultureInfo.InvariantCulture));
						break;
					case InputField field:
						parts.Add ("field \"" + field.text + "\"" + (field.interactable ? string.Empty : " not interactable"));
						break;
					// Only two-point lines whose ends differ are listed.
					case LineRenderer line when line.positionCount == 2 && line.GetPosition (0) != line.GetPosition (1):
						parts.Add ("line " + line.GetPosition (0) + " to " + line.GetPosition (1) + " " + line.material.mainTexture?.name);
						break;
				}
			}
			if (parts.Count > 0)
			{
				Console.WriteLine ("  " + g.name + ": " + string.Join (", ", parts));
			}
		}
	}
}
