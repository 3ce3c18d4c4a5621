// Stand-in for Unity: objects, their hierarchy and components, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool (Object o) => !(o is null) && !o.destroyed;

		// As in Unity, a destroyed object equals null.
		public static bool operator == (Object a, Object b)
		{
			if (a is null || b is null)
			{
				return !(a ?? b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => ReferenceEquals (this, o);
		public override int GetHashCode () => base.GetHashCode ();

		public static T Instantiate<T> (T original) where T : Object => (T) Clone (original);

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T) Clone (original);
			Transform t = copy is GameObject g ? g.transform : ((Component) (Object) copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object o)
		{
			if (o)
			{
				SceneManager.doomed.Add (o);
			}
		}

		public static void DontDestroyOnLoad (Object o)
		{
			// Given a child, this stub keeps that child's root, unlike Unity, where
			// DontDestroyOnLoad only works on root objects.
			GameObject g = o as GameObject ?? ((Component) o).gameObject;
			g.transform.root.gameObject.kept = true;
		}

		// Every live scene object (or component of one) that is active in the hierarchy.
		public static T[] FindObjectsOfType<T> () where T : Object
		{
			IEnumerable<GameObject> live = SceneManager.objects.Where (g => g.activeInHierarchy && !g.isPrefab);
			if (typeof (T) == typeof (GameObject))
			{
				return live.Cast<T> ().ToArray ();
			}
			return live.SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}

		// Unity's cloning: the whole hierarchy, each component new, its serialized fields copied with
		// references inside the hierarchy pointing at the clones. Awake follows on the active clones.
		static Object Clone (Object original)
		{
			GameObject source = original as GameObject ?? ((Component) original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CloneTree (source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.Where (p => p.Key is Component).ToList ())
			{
				for (Type t = pair.Key.GetType (); t != typeof (Object); t = t.BaseType)
				{
					// Only public fields are copied here, unlike Unity, which also copies private
					// fields marked SerializeField.
					foreach (FieldInfo f in t.GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					{
						if (!f.IsNotSerialized && !f.IsInitOnly && Serialized (f.FieldType))
						{
							f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
						}
					}
				}
			}
			copy.name = source.name + "(Clone)";
			// The clone is always made active here, unlike Unity, where a clone keeps the active
			// state of its original.
			copy.SetActive (true);
			return map [original];
		}

		static GameObject CloneTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.name);
			copy.layer = source.layer;
			copy.activeSelf = source.activeSelf;
			map [source] = copy;
			foreach (Component c in source.components)
			{
				map [c] = c is RectTransform ? copy.AddComponent (c.GetType ()) : c is Transform ? copy.transform : copy.Attach ((Component) Activator.CreateInstance (c.GetType (), true));
			}
			copy.transform.SetParent (parent, false);
			foreach (Transform child in source.transform.children)
			{
				CloneTree (child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static bool Serialized (Type t)
		{
			if (t.IsArray)
			{
				return Serialized (t.GetElementType ());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>))
			{
				return Serialized (t.GetGenericArguments () [0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof (string) || typeof (Object).IsAssignableFrom (t) || t == typeof (UnityEvent)
				|| (t.IsValueType && t.Namespace != null && t.Namespace.StartsWith ("UnityEngine"));
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				return map.TryGetValue (o, out Object mapped) ? mapped : o;
			}
			if (value is UnityEvent e)
			{
				// Listeners set on the prefab (a method of an object) follow the clone; runtime ones are not copied.
				UnityEvent copy = new UnityEvent ();
				foreach (UnityAction call in e.calls.Where (c => c.Target is Object))
				{
					copy.AddListener ((UnityAction) Delegate.CreateDelegate (typeof (UnityAction), Remap (call.Target, map), call.Method));
				}
				return copy;
			}
			if (value is IList list && !(value is string))
			{
				IList copy = value is Array a ? Array.CreateInstance (a.GetType ().GetElementType (), a.Length) : (IList) Activator.CreateInstance (value.GetType ());
				for (int i = 0; i < list.Count; i++)
				{
					if (copy is Array)
					{
						copy [i] = Remap (list [i], map);
					}
					else
					{
						copy.Add (Remap (list [i], map));
					}
				}
				return copy;
			}
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		public int layer;
		internal bool kept, prefab;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			Attach (new Transform ());
			SceneManager.objects.Add (this);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool isPrefab => transform.root.gameObject.prefab;

		// For the host: marks a root as a prefab, never found, updated, hit, nor destroyed by a scene load.
		public void MakePrefab ()
		{
			prefab = true;
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
			if (value && activeInHierarchy && !isPrefab)
			{
				foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour> ().Where (b => !b.awoken && b.gameObject.activeInHierarchy))
				{
					b.awoken = true;
					SceneManager.Send (b, "Awake");
				}
			}
		}

		internal Component Attach (Component c)
		{
			c.gameObject = this;
			if (c is Transform t)
			{
				if (transform != null)
				{
					t.localPosition = transform.localPosition;
					t.localRotation = transform.localRotation;
					t.localScale = transform.localScale;
					t.SetParent (transform.parent, false);
					foreach (Transform child in transform.children.ToList ())
					{
						child.SetParent (t, false);
					}
					transform.SetParent (null, false);
					components.Remove (transform);
				}
				transform = t;
				components.Insert (0, t);
			}
			else
			{
				components.Add (c);
			}
			return c;
		}

		// A RectTransform takes the place of the Transform, as in Unity.
		public Component AddComponent (Type type)
		{
			Component c = Attach ((Component) Activator.CreateInstance (type, true));
			if (c is MonoBehaviour b && activeInHierarchy && !isPrefab)
			{
				b.awoken = true;
				SceneManager.Send (b, "Awake");
			}
			return c;
		}

		public T AddComponent<T> () where T : Component => (T) AddComponent (typeof (T));
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T GetComponentInParent<T> () => GetComponent<T> () is T c ? c : transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T> ();
		/// <summary>
		/// This stub searches inactive children too, unlike Unity, whose GetComponentInChildren
		/// skips inactive objects by default.
		/// </summary>
		public T GetComponentInChildren<T> () => GetComponentsInChildren<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();
		public T[] GetComponentsInParent<T> () => transform.parent == null ? GetComponents<T> () : GetComponents<T> ().Concat (transform.parent.gameObject.GetComponentsInParent<T> ()).ToArray ();

		internal IEnumerable<T> GetComponentsInChildren<T> ()
		{
			return components.OfType<T> ().Concat (transform.children.ToList ().SelectMany (c => c.gameObject.GetComponentsInChildren<T> ()));
		}

		public static GameObject Find (string name)
		{
			// This matches the whole name only, unlike Unity, where a name containing slashes is
			// read as a path through the hierarchy.
			return SceneManager.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy && !g.isPrefab);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInParent<T> () => gameObject.GetComponentInParent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent => parentTransform;

		internal Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale);

		Vector3 TransformPoint (Vector3 p) => position + rotation * Vector3.Scale (lossyScale, p);

		Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 local = Quaternion.Inverse (rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3 (s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public void SetParent (Transform newParent)
		{
			SetParent (newParent, true);
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 keptPosition = position;
			Quaternion keptRotation = rotation;
			parentTransform?.children.Remove (this);
			parentTransform = newParent;
			newParent?.children.Add (this);
			if (worldPositionStays)
			{
				position = keptPosition;
				rotation = keptRotation;
			}
		}
	}

	// The transform of UI objects.
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}
}
