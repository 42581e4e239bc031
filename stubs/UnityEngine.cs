// Stand-in for the Unity engine (namespace UnityEngine): a plain replacement with only the members
// the project's scripts call, plus the small host side (Engine) that builds scenes in code, runs
// frames in Unity's order, checks trigger overlaps and loads scenes. Nothing is drawn, no sound is
// played and no device vibrates: those print what they would do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		static int count;
		internal readonly int id = ++count;
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }

		// Like Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) {
			if (!a || !b)
				return !a && !b;
			return (object)a == (object)b;
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object o) { return base.Equals (o); }

		public override int GetHashCode () { return id; }

		public static void Destroy (Object obj, float t = 0) {
			// The cast only allows a GameObject, so passing a component fails here, unlike Unity,
			// which removes just that component. No OnDestroy is sent when the object is removed.
			Engine.destroys.Add (((GameObject)obj, t));
		}

		public static Object Instantiate (Object original) {
			GameObject clone = Engine.Clone ((GameObject)original);
			clone.name = original.name + "(Clone)";
			if (clone.activeSelf)
				Engine.Activate (clone);
			return clone;
		}

		public static void DontDestroyOnLoad (Object target) {
			(target is Component c ? c.gameObject : (GameObject)target).keep = true;
		}

		internal Object Copy () { return (Object)MemberwiseClone (); }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		// Itself first, then its active children, depth first.
		public T GetComponentInChildren<T> () {
			return Engine.Walk (gameObject).SelectMany (go => go.components).OfType<T> ().FirstOrDefault ();
		}

		public bool CompareTag (string tag) { return gameObject.CompareTag (tag); }

		public void SendMessage (string methodName, object value = null) {
			// A message that no script handles is skipped silently, unlike Unity's SendMessage,
			// which logs an error by default.
			foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour> ().ToList ())
				Engine.Send (b, methodName, value);
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's
		/// enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform = new Transform ();
		internal readonly List<Component> components = new List<Component> ();
		internal bool keep;

		public GameObject (string name = "New Game Object") {
			this.name = name;
			transform.gameObject = this;
			Engine.roots.Add (this);
		}

		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// The first activation runs Awake then OnEnable, later ones OnEnable.
		public void SetActive (bool value) {
			if (value == activeSelf)
				return;
			// Deactivating sends no OnDisable here, unlike Unity, which sends it to the object's
			// enabled scripts.
			activeSelf = value;
			if (value && activeInHierarchy && !Engine.loading)
				Engine.Activate (this);
		}

		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy && !Engine.loading)
				Engine.Wake (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public bool CompareTag (string tag) { return this.tag == tag; }

		public static GameObject Find (string name) {
			return Engine.roots.ToList ().SelectMany (Engine.Walk).FirstOrDefault (go => go.name == name);
		}
	}

	public class Transform : Component {
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// Set without keeping the world position.
		public Transform parent {
			get { return mParent; }
			set {
				if (mParent == null) Engine.roots.Remove (gameObject); else mParent.children.Remove (this);
				mParent = value;
				if (mParent == null) Engine.roots.Add (gameObject); else mParent.children.Add (this);
			}
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Vector3.Scale (parent.lossyScale, localPosition); }
		}

		// In world units.
		public void Translate (Vector3 translation) {
			Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
			localPosition += new Vector3 (translation.x / s.x, translation.y / s.y, translation.z / s.z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public static Vector2 down { get { return new Vector2 (0, -1); } }

		public static Vector2 operator * (Vector2 v, float d) { return new Vector2 (v.x * d, v.y * d); }

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }

		/// <summary>
		/// Prints only x and y, unlike Unity, which also prints z.
		/// </summary>
		public override string ToString () { return string.Format ("({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public static bool operator == (Rect a, Rect b) {
			return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		}

		public static bool operator != (Rect a, Rect b) { return !(a == b); }

		public override bool Equals (object o) { return o is Rect r && this == r; }

		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode (); }

		public override string ToString () {
			return string.Format ("({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", x, y, width, height);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 720, where Unity reports the real screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum KeyCode { Escape }

	public static class Input {
		// Android's back button arrives as Escape.
		public static bool GetKeyDown (KeyCode key) { return key == KeyCode.Escape && Engine.escape; }
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	// Kept in a text file in the working directory, one "key=value" a line.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null)
					prefs = File.Exists (file)
						? File.ReadAllLines (file).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1])
						: new Dictionary<string, string> ();
				return prefs;
			}
		}

		static void Set (string key, string value) {
			Prefs [key] = value;
			// The file is rewritten on every set, whereas Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Prefs.TryGetValue (key, out string v) ? int.Parse (v) : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return Prefs.TryGetValue (key, out string v) ? v : defaultValue;
		}

		public static void SetInt (string key, int value) { Set (key, value.ToString ()); }

		public static void SetString (string key, string value) { Set (key, value); }

		public static void DeleteAll () {
			Prefs.Clear ();
			File.Delete (file);
		}
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.loadedLevel; } }

		// At the end of the frame, as in Unity.
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }

		public static void Quit () { Engine.Quit (); }

		/// <summary>
		/// Only prints the URL, where Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("Opened URL " + url); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }

		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public static class Handheld {
		public static void Vibrate () { Console.WriteLine ("Vibrate"); }
	}

	// Art and sound are named blank placeholders.
	public class Texture : Object {
		public Texture (string name) { this.name = name; }
	}

	public class Texture2D : Texture {
		public Texture2D (string name) : base (name) { }
	}

	public class Sprite : Object {
		public Sprite (string name) { this.name = name; }
	}

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	// No sound device: prints what starts and stops.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		public float volume = 1;

		public bool isPlaying { get; private set; }

		// The delay is not waited for: the loop counts as playing at once.
		public void PlayDelayed (float delay) {
			// A clip that doesn't loop never counts as playing here, while Unity keeps isPlaying
			// true until the clip ends.
			isPlaying = loop;
			Console.WriteLine ((loop ? "Loop started: " : "Sound: ") + clip.name);
		}

		public void Stop () {
			if (isPlaying)
				Console.WriteLine ("Loop stopped: " + clip.name);
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("Sound: " + clip.name); }
	}

	// A box, sized in local units and scaled like the position.
	public class Collider : Behaviour {
		public Vector3 size = Vector3.one;

		internal bool Overlaps (Collider other) {
			Vector3 a = transform.position, b = other.transform.position;
			Vector3 sa = Vector3.Scale (size, transform.lossyScale), sb = Vector3.Scale (other.size, other.transform.lossyScale);
			return Math.Abs (a.x - b.x) * 2 < sa.x + sb.x && Math.Abs (a.y - b.y) * 2 < sa.y + sb.y;
		}
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect (0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main {
			// Does not check that the camera is enabled, as Unity's Camera.main does.
			get { return Engine.Active ().OfType<Camera> ().FirstOrDefault (c => c.CompareTag ("MainCamera")); }
		}

		// Orthographic, from the camera's position and size and the screen's aspect.
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			// z is always 0 here, while Unity returns the distance from the camera as z.
			return new Vector3 ((p.x - c.x + w) / (2 * w) * Screen.width, (p.y - c.y + h) / (2 * h) * Screen.height);
		}
	}

	public class HideInInspector : Attribute { }

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored and nothing is added, unlike Unity, which adds the required
		/// component along with the script.
		/// </summary>
		public RequireComponent (Type type) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	/// <summary>
	/// The host's side: the scenes (index = order), starting one, and the frame loop.
	/// </summary>
	public static class Engine {
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		public static bool escape;
		public static bool quit;
		internal static bool loading;
		internal static readonly List<GameObject> roots = new List<GameObject> ();
		internal static List<(GameObject go, float time)> destroys = new List<(GameObject, float)> ();
		internal static int loadedLevel;
		internal static string pendingLevel;
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>
		/// Starts the application afresh at the named scene and runs its first frame.
		/// </summary>
		public static void Boot (string scene) {
			foreach (GameObject go in roots.ToList ())
				Kill (go);
			destroys.Clear ();
			overlaps.Clear ();
			Time.timeScale = 1;
			quit = false;
			Load (scene);
			Frame ();
		}

		static void Load (string scene) {
			foreach (GameObject go in roots.Where (go => !go.keep).ToList ())
				Kill (go);
			int kept = roots.Count;
			loadedLevel = scenes.FindIndex (s => s.name == scene);
			loading = true;
			scenes [loadedLevel].build ();
			loading = false;
			// Like a scene file: the objects are woken once all of them are wired.
			foreach (GameObject go in roots.Skip (kept).ToList ())
				if (go.activeSelf)
					Activate (go);
		}

		/// <summary>
		/// One frame in Unity's order: Start, FixedUpdate, Update, LateUpdate, triggers, then
		/// destroys and a pending scene load.
		/// </summary>
		public static void Frame () {
			Time.deltaTime = Time.timeScale / 60f;
			List<MonoBehaviour> live = Active ().OfType<MonoBehaviour> ().ToList ();
			// FixedUpdate runs exactly once a frame with the same deltaTime, whereas Unity runs it
			// on its own fixed step, zero or more times a frame.
			foreach (string message in new[] { "Start", "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour b in live)
					if (b && b.enabled && b.gameObject.activeInHierarchy && (message != "Start" || !b.started)) {
						b.started = true;
						Send (b, message, null);
					}
			Triggers ();
			if (pendingLevel != null) {
				Load (pendingLevel);
				pendingLevel = null;
			}
			List<(GameObject, float)> later = new List<(GameObject, float)> ();
			foreach ((GameObject go, float time) in destroys)
				if (time <= 0) Kill (go); else later.Add ((go, time - Time.deltaTime));
			destroys = later;
			escape = false;
		}

		/// <summary>
		/// Sends OnApplicationQuit to every script, as Unity does on Application.Quit.
		/// </summary>
		public static void Quit () {
			if (quit)
				return;
			quit = true;
			foreach (MonoBehaviour b in Active ().OfType<MonoBehaviour> ().ToList ())
				Send (b, "OnApplicationQuit", null);
			Console.WriteLine ("Application quit");
		}

		/// <summary>
		/// The components of every active object, parents before children.
		/// </summary>
		public static IEnumerable<Component> Active () {
			return roots.ToList ().SelectMany (Walk).SelectMany (go => go.components);
		}

		internal static IEnumerable<GameObject> Walk (GameObject go) {
			if (!go.activeSelf)
				return Enumerable.Empty<GameObject> ();
			return new[] { go }.Concat (go.transform.children.ToList ().SelectMany (t => Walk (t.gameObject)));
		}

		internal static void Activate (GameObject go) {
			foreach (Component c in go.components.ToList ())
				Wake (c);
			foreach (Transform child in go.transform.children.ToList ())
				if (child.gameObject.activeSelf)
					Activate (child.gameObject);
		}

		internal static void Wake (Component c) {
			if (!c.awake) {
				c.awake = true;
				Send (c, "Awake", null);
			}
			if (c is Behaviour b && b.enabled)
				Send (c, "OnEnable", null);
		}

		// Messages are found by name, private ones too; an exception is printed, as Unity logs it.
		internal static void Send (Component c, string message, object value) {
			if (!(c is MonoBehaviour) || c.destroyed)
				return;
			(Type, string) key = (c.GetType (), message);
			if (!methods.TryGetValue (key, out MethodInfo m))
				methods [key] = m = key.Item1.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke (c, m.GetParameters ().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}

		internal static GameObject Clone (GameObject original) {
			GameObject go = new GameObject (original.name) { tag = original.tag, activeSelf = original.activeSelf };
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				// MemberwiseClone is shallow, so fields that point into the original hierarchy
				// still point there. Unity's Instantiate redirects such references to the copies.
				Component copy = (Component)c.Copy ();
				copy.gameObject = go;
				copy.awake = copy.started = false;
				go.components.Add (copy);
			}
			foreach (Transform child in original.transform.children)
				Clone (child.gameObject).transform.parent = go.transform;
			return go;
		}

		static void Kill (GameObject go) {
			foreach (Transform child in go.transform.children.ToList ())
				Kill (child.gameObject);
			go.destroyed = go.transform.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			if (go.transform.parent == null) roots.Remove (go); else go.transform.parent.children.Remove (go.transform);
		}

		// Every pair of active, enabled colliders is compared on x and y.
		static void Triggers () {
			// Any two overlapping colliders count here, while Unity sends trigger messages only
			// for a trigger collider with a Rigidbody involved.
			List<Collider> colliders = Active ().OfType<Collider> ().Where (c => c.enabled).ToList ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders [i].Overlaps (colliders [j]))
						now.Add (colliders [i].id < colliders [j].id ? (colliders [i], colliders [j]) : (colliders [j], colliders [i]));
			foreach ((Collider a, Collider b) in now.Where (p => !overlaps.Contains (p)).ToList ()) {
				a.SendMessage ("OnTriggerEnter", b);
				b.SendMessage ("OnTriggerEnter", a);
			}
			foreach ((Collider a, Collider b) in overlaps.Where (p => !now.Contains (p) && colliders.Contains (p.Item1) && colliders.Contains (p.Item2)).ToList ()) {
				a.SendMessage ("OnTriggerExit", b);
				b.SendMessage ("OnTriggerExit", a);
			}
			overlaps = now;
		}
	}
}
