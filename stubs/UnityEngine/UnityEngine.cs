// A plain stand-in for the Unity engine: only the members the scripts call, a frame loop, scene
// loads and a text drawing of the screen in place of the renderer. It is not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Casts to GameObject, so passing a component throws here; Unity accepts a component and
		/// keeps its whole GameObject.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			((GameObject) target)._kept = true;
		}

		public static void Destroy (Object obj) {
			((GameObject) obj)._doomed = true;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool _awoken, _started;
	}

	public class GameObject : Object {
		internal readonly List<Component> _components = new List<Component> ();
		internal bool _active = true, _kept, _doomed;

		public GameObject (string name) {
			this.name = name;
			Engine.Objects.Add (this);
		}

		/// <summary>
		/// Awake is deferred to the next Engine.Frame here; Unity calls Awake on an active object
		/// during AddComponent.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			_components.Add (component);
			return component;
		}

		public static GameObject Find (string name) {
			return Engine.Objects.Find (o => o._active && o.name == name);
		}

		public T GetComponent<T> () {
			return _components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			_active = value;
		}
	}

	public class Animator : Behaviour {
		internal string _state;

		public void Play (string stateName) {
			_state = stateName;
		}
	}

	public class AudioSource : Behaviour {
		public void Play () {
			Console.WriteLine ("sound " + gameObject.name);
		}
	}

	public class Sprite : Object {
	}

	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}

	public struct Vector2 {
		public float x, y;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 { x = v.x, y = v.y };
		}
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute (float min, float max) {
		}
	}

	public static class Application {
		public static string dataPath {
			// Unity returns the game's data folder; this stub returns the current directory.
			get { return Directory.GetCurrentDirectory (); }
		}

		// No renderer: the screenshot is a blank file.
		public static void CaptureScreenshot (string filename) {
			File.WriteAllBytes (Path.Combine (dataPath, filename), new byte [0]);
		}

		// No browser: the address is printed.
		public static void OpenURL (string url) {
			Console.WriteLine ("open " + url);
		}

		public static void Quit () {
			foreach (MonoBehaviour behaviour in Engine.Behaviours ())
				Engine.Call (behaviour, "OnApplicationQuit");
			Engine.Closed = true;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public class WWW {
		public static string EscapeURL (string s) {
			return WebUtility.UrlEncode (s);
		}
	}

	/// <summary>
	/// The engine's own part: live objects, a builder per scene name, the frame loop and the
	/// drawing.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		public static string Scene = "";
		public static bool Closed;
		internal static string _next;

		public static bool Loading {
			get { return _next != null; }
		}

		/// <summary>
		/// A pending load replaces every object not kept, then Awake runs on new behaviours,
		/// Start before a first Update, Update on live active ones; Destroy ends the frame.
		/// </summary>
		public static void Frame () {
			if (_next != null) {
				Objects.RemoveAll (o => !o._kept);
				Scene = _next;
				_next = null;
				Scenes [Scene] ();
			}
			List<MonoBehaviour> behaviours = Behaviours ();
			// Awake runs here on behaviours whose objects are inactive too; Unity runs Awake on
			// such a behaviour only once its object is activated.
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b._awoken)) {
				behaviour._awoken = true;
				Call (behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where (b => b.gameObject._active && !b.gameObject._doomed)) {
				if (!behaviour._started) {
					behaviour._started = true;
					Call (behaviour, "Start");
				}
				Call (behaviour, "Update");
			}
			Objects.RemoveAll (o => o._doomed);
		}

		internal static List<MonoBehaviour> Behaviours () {
			return Objects.SelectMany (o => o._components).OfType<MonoBehaviour> ().ToList ();
		}

		internal static void Call (MonoBehaviour behaviour, string method) {
			behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		public static string Draw () {
			StringBuilder screen = new StringBuilder ("== " + Scene + "\n");
			foreach (GameObject o in Objects.Where (o => o._active)) {
				screen.Append (o.name);
				foreach (Component component in o._components) {
					if (component is Text text)
						screen.Append (" \"" + text.text + "\"");
					if (component is Image image)
						screen.Append (" <" + image.sprite?.name + ">");
					if (component is RectTransform rect)
						screen.Append ($" ({rect.anchoredPosition.x:0}, {rect.anchoredPosition.y:0})");
					if (component is Animator animator)
						screen.Append (" [" + animator._state + "]");
				}
				screen.Append ('\n');
			}
			return screen.ToString ();
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
	}

	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static Scene GetActiveScene () {
			return new Scene { name = Engine.Scene };
		}

		public static void LoadScene (string sceneName) {
			Engine._next = sceneName;
		}
	}
}
