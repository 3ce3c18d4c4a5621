// Stand-in for Unity: application, time, input, logging, saved settings, resources, camera, audio and
// renderers. Nothing is drawn or sounded: renderers keep their state, audio is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Application
	{
		public static event Action quitting;

		// The data folder: the PROGRAM_DATA environment variable, else the user's local application data.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable ("PROGRAM_DATA");
				if (string.IsNullOrEmpty (path))
				{
					path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "Program");
				}
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public static int loadedLevel => SceneManager.loaded;
		public static string loadedLevelName => SceneManager.loadedName;

		public static void LoadLevel (int index) => SceneManager.Load (index);
		public static void LoadLevel (string name) => SceneManager.Load (name);

		public static void Quit ()
		{
			// Quit here only logs and raises quitting, so the program runs on, unlike a built
			// Unity player, which closes.
			Debug.Log ("Application.Quit");
			quitting?.Invoke ();
		}

		/// <summary>
		/// OpenURL only logs the address in this stub, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL (string url) => Debug.Log ("OpenURL: " + url);
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is fixed at one sixtieth of a second in this stub, unlike Unity, where it is
		/// the time the last frame took.
		/// </summary>
		public static float deltaTime => 1f / 60;
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);

		public static void LogException (Exception e)
		{
			Console.WriteLine (e.GetType ().Name + ": " + e.Message + Environment.NewLine + e.StackTrace?.Split ('\n') [0].Trim ());
		}
	}

	public enum KeyCode
	{
		Return, Escape, KeypadEnter
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host sets what each frame's input is.
	public static class Input
	{
		public static readonly List<Touch> touches = new List<Touch> ();
		public static readonly HashSet<int> mouseButtonsDown = new HashSet<int> ();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;

		public static int touchCount => touches.Count;
		public static Touch GetTouch (int index) => touches [index];
		public static bool GetMouseButtonDown (int button) => mouseButtonsDown.Contains (button);
		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);
	}

	// Kept in PlayerPrefs.txt in the data folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string file;

		static Dictionary<string, int> Values ()
		{
			string path = Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");
			if (path != file)
			{
				file = path;
				values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
			}
			return values;
		}

		public static void SetInt (string key, int value) => Values () [key] = value;
		public static int GetInt (string key, int defaultValue = 0) => Values ().TryGetValue (key, out int value) ? value : defaultValue;
		public static bool HasKey (string key) => Values ().ContainsKey (key);
		public static void Save () => File.WriteAllLines (Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"), Values ().Select (p => p.Key + "=" + p.Value));
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Reads Resources/ beside the program.
	public static class Resources
	{
		public static Object Load (string path)
		{
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources");
			// Every matching file loads as a TextAsset of its text here, unlike Unity, which gives
			// each asset its own type.
			string file = Directory.Exists (folder) ? Directory.GetFiles (folder, path + ".*").FirstOrDefault () : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText (file) };
		}
	}

	// An orthographic camera on a screen of pixelWidth x pixelHeight pixels.
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5;
		public int pixelWidth = 1920, pixelHeight = 1080;

		/// <summary>
		/// The first enabled camera is main in this stub, unlike Unity, which takes the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => FindObjectsOfType<Camera> ().FirstOrDefault (c => c.enabled);

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float unit = 2 * orthographicSize / pixelHeight;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			float unit = 2 * orthographicSize / pixelHeight;
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / unit + pixelWidth / 2f, (p.y - c.y) / unit + pixelHeight / 2f, p.z - c.z);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
			Debug.Log ("Audio: " + name + " plays " + clip?.name);
		}

		public void Stop ()
		{
			if (isPlaying)
			{
				Debug.Log ("Audio: " + name + " stops");
			}
			isPlaying = false;
		}
	}

	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale;
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color (1, 1, 1);
	}

	// Each renderer has its own material, as Unity's renderer.material gives.
	public class LineRenderer : Behaviour
	{
		[NonSerialized] public Material material = new Material ();
		public int sortingOrder;
		public float startWidth, endWidth;
		readonly List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

		public int positionCount => positions.Count;
		public Vector3 GetPosition (int index) => positions [index];

		public void SetVertexCount (int count)
		{
			while (positions.Count > count)
			{
				positions.RemoveAt (positions.Count - 1);
			}
			while (positions.Count < count)
			{
				positions.Add (Vector3.zero);
			}
		}

		public void SetPosition (int index, Vector3 position) => positions [index] = position;

		public void SetWidth (float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}
