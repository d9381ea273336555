// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Events):
// only the members that the game's scripts call, plus Engine, the frame loop that the host and the
// tests drive. It draws nothing; positions, messages, timers and triggers behave as the scripts
// expect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static string pending;

		/// <summary>Stand-in only: the host registers the code that builds a scene.</summary>
		public static void Register (string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>Loads at the end of the frame, as Unity does.</summary>
		public static void LoadScene (string name) {
			pending = name;
		}
	}
}

namespace UnityEngine {
	using UnityEngine.SceneManagement;

	public class Object {
		internal bool destroyed;
		internal bool keepOnLoad;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }
		public override bool Equals (object o) { return ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>Only prefabs are instantiated here: each call builds a fresh copy.</summary>
		public static Object Instantiate (Object original) {
			// A live GameObject or component passed here fails with a cast error, whereas Unity
			// would clone it.
			return ((Prefab)original).Build ();
		}

		public static void Destroy (Object obj) {
			if ((object)obj != null) {
				Engine.destroyQueue.Add (obj);
			}
		}

		public static void DontDestroyOnLoad (Object obj) {
			obj.keepOnLoad = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag not defined in the
		/// project is set.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Writable here, unlike Unity's read-only activeSelf. Setting it directly skips the Awake
		/// that SetActive runs for newly active scripts.
		/// </summary>
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }

		/// <summary>The first active object whose path ends with the given path.</summary>
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (g => g.activeInHierarchy && !g.destroyed && (g.path == name || g.path.EndsWith ("/" + name)));
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		internal Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			if (activeInHierarchy && !Engine.building) {
				Engine.Awake (component);
			}
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (Type type) {
			return components.FirstOrDefault (c => type.IsInstanceOfType (c));
		}

		public T GetComponentInChildren<T> () {
			if (!activeInHierarchy) {
				return default (T);
			}
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				if (found == null) {
					found = child.gameObject.GetComponentInChildren<T> ();
				}
			}
			return found;
		}

		/// <summary>
		/// Only Awake is run for scripts that become active; Unity would also send OnEnable and
		/// OnDisable, which nothing here calls.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
			if (activeInHierarchy) {
				Engine.AwakeTree (this);
			}
		}

		/// <summary>Calls the method of that name on every script of the object, with the value when
		/// the method takes one.</summary>
		public void SendMessage (string methodName, object value = null) {
			// A method name that no script has is ignored silently, whereas Unity by default logs
			// a missing-receiver error.
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ()) {
				Engine.Call (script, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (new Engine.Routine { owner = this, routine = routine });
		}

		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, -1);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.timers.Add (new Engine.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate, frame = Engine.frame });
		}

		public void CancelInvoke () {
			Engine.timers.RemoveAll (t => t.owner == this);
		}

		public void CancelInvoke (string methodName) {
			Engine.timers.RemoveAll (t => t.owner == this && t.method == methodName);
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Setting it keeps localPosition, whereas Unity's parent setter keeps the world position
		/// instead.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value); }
		}

		/// <summary>Keeps the local position, as everything here sits at the UI root's origin.</summary>
		public void SetParent (Transform newParent) {
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add (this);
			}
		}

		/// <summary>
		/// World position is only the sum of local positions up the chain; unlike Unity, parent
		/// scale and rotation are ignored.
		/// </summary>
		internal Vector3 position { get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; } }
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 one = new Vector3 (1, 1, 1);
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;
		public static readonly Vector2 zero = new Vector2 (0, 0);
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f); } }
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size;
	}

	public class Animator : Behaviour { }

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public float volume = 1;

		/// <summary>
		/// Only prints the clip's name: no sound plays and the position is ignored.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Debug.Log ("Sound " + clip.name);
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float time;
		/// <summary>
		/// Every frame counts as exactly 1/60 s times timeScale, whereas Unity measures real frame
		/// time; at timeScale 0.5 a frame adds 1/120 s.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		public static bool GetKey (KeyCode key) { return held.Contains (key); }
	}

	public static class Random {
		internal static System.Random generator = new System.Random ();
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}

		public static float MoveTowards (float current, float target, float maxDelta) {
			return Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
		}
	}

	public static class Application {
		public static int targetFrameRate;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	/// <summary>Integers kept in a plain text file, written on every change.</summary>
	public static class PlayerPrefs {
		internal static string file;
		static Dictionary<string, int> values = new Dictionary<string, int> ();

		internal static void Load (string path) {
			file = path;
			values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key) { return values.TryGetValue (key, out int value) ? value : 0; }

		public static void SetInt (string key, int value) {
			values[key] = value;
			File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>A real GET; an answer gives a blank texture.</summary>
	public class WWW {
		static HttpClient client = new HttpClient ();
		Task<byte[]> download;

		public WWW (string url) {
			download = Task.Run (() => client.GetByteArrayAsync (url));
		}

		public bool isDone { get { return download.IsCompleted; } }
		public string error { get { return download.IsFaulted ? download.Exception.GetBaseException ().Message : null; } }
		/// <summary>
		/// A new empty texture is returned on each read, even before the download ends or after it
		/// fails, whereas Unity decodes the downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D (); } }
	}

	public static class Social {
		/// <summary>
		/// Stays null until assigned; Unity falls back to a built-in default platform, but here
		/// localUser and ReportScore throw while it is null.
		/// </summary>
		public static SocialPlatforms.ISocialPlatform Active;
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore (long score, string board, Action<bool> callback) {
			Active.ReportScore (score, board, callback);
		}
	}

	/// <summary>Device stand-in: an intent keeps its extras, a static field reads as its own name,
	/// and the chooser that startActivity gets prints its title and the intent's extras.</summary>
	public class AndroidJavaObject {
		protected Dictionary<string, object> extras = new Dictionary<string, object> ();
		string title;

		public AndroidJavaObject (string className, params object[] args) { }

		public T Call<T> (string methodName, params object[] args) {
			if (methodName == "putExtra") {
				extras[(string)args[0]] = args[1];
			}
			return (T)(object)this;
		}

		public void Call (string methodName, params object[] args) {
			AndroidJavaObject chooser = (AndroidJavaObject)args[0];
			Debug.Log (methodName + ": " + chooser.title);
			foreach (KeyValuePair<string, object> extra in chooser.extras) {
				Debug.Log (extra.Key + ": " + extra.Value);
			}
		}

		public T GetStatic<T> (string fieldName) {
			return (T)(typeof (T) == typeof (string) ? (object)fieldName : new AndroidJavaObject (fieldName));
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			AndroidJavaObject chooser = new AndroidJavaObject (methodName);
			chooser.title = (string)args[1];
			chooser.extras = ((AndroidJavaObject)args[0]).extras;
			return (T)(object)chooser;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) { }
	}

	/// <summary>
	/// The frame loop, for the host and the tests: a frame at 60 fps runs Start, Update, coroutines
	/// and Invoke timers (scaled time), LateUpdate, trigger events, then destroys and a pending scene
	/// load.
	/// </summary>
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float due;
			public int frame;
		}

		internal class Timer {
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroyQueue = new List<Object> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static List<Timer> timers = new List<Timer> ();
		internal static HashSet<(BoxCollider, BoxCollider)> overlaps = new HashSet<(BoxCollider, BoxCollider)> ();
		internal static int frame;
		internal static bool building;

		/// <summary>For tests and the host: an empty world, saves in the given file, a seeded Random
		/// and every stand-in back to its first state.</summary>
		public static void Reset (string prefsFile, int seed) {
			foreach (GameObject gameObject in objects.ToList ()) {
				DestroyNow (gameObject);
			}
			objects.Clear ();
			destroyQueue.Clear ();
			routines.Clear ();
			timers.Clear ();
			overlaps.Clear ();
			Input.held.Clear ();
			SceneManager.pending = null;
			Time.timeScale = 1;
			Time.time = 0;
			Random.generator = new System.Random (seed);
			PlayerPrefs.Load (prefsFile);
			Social.Active = null;
			Advertisements.Advertisement.ready = true;
			Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
			Purchasing.UnityPurchasing.pays = false;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where (g => !g.destroyed); } }

		public static string PathOf (GameObject gameObject) { return gameObject.path; }

		/// <summary>Holds the key down for the next frame.</summary>
		public static void Press (KeyCode key) {
			Input.held.Add (key);
		}

		public static void Run (float seconds) {
			for (int i = 0; i < seconds * 60; i++) {
				Frame ();
			}
		}

		public static void Frame () {
			frame++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour script in Live ().Where (s => !s.started)) {
				script.started = true;
				Call (script, "Start");
			}
			foreach (MonoBehaviour script in Live ().Where (s => s.started)) {
				Call (script, "Update");
			}
			routines.RemoveAll (r => !r.owner);
			timers.RemoveAll (t => !t.owner);
			foreach (Routine routine in routines.ToList ()) {
				// A coroutine whose object is inactive stays listed and resumes once the object is
				// active again, whereas Unity stops the coroutines of a deactivated object.
				if (routine.owner.gameObject.activeInHierarchy && routine.frame < frame && routine.due <= Time.time) {
					routines.Remove (routine);
					Step (routine);
				}
			}
			foreach (Timer timer in timers.ToList ()) {
				if (timers.Contains (timer) && timer.frame < frame && timer.due <= Time.time) {
					timers.Remove (timer);
					if (timer.repeat >= 0) {
						timer.due += timer.repeat;
						timers.Add (timer);
					}
					Call (timer.owner, timer.method);
				}
			}
			foreach (MonoBehaviour script in Live ().Where (s => s.started)) {
				Call (script, "LateUpdate");
			}
			// Trigger messages come after LateUpdate here; Unity sends them in its physics step,
			// before Update.
			Triggers ();
			DestroyQueued ();
			if (SceneManager.pending != null) {
				string scene = SceneManager.pending;
				SceneManager.pending = null;
				foreach (GameObject gameObject in objects.Where (g => g.transform.parent == null && !g.keepOnLoad).ToList ()) {
					DestroyNow (gameObject);
				}
				SceneManager.scenes[scene] ();
				DestroyQueued ();
			}
			Input.held.Clear ();
		}

		static List<MonoBehaviour> Live () {
			return objects.Where (g => !g.destroyed && g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (s => s.enabled && s.awoken).ToList ();
		}

		/// <summary>Runs a coroutine to its next yield and files it to resume after that; an
		/// exception ends it and is logged.</summary>
		internal static void Step (Routine routine) {
			try {
				if (!routine.routine.MoveNext ()) {
					return;
				}
			} catch (Exception e) {
				Debug.Log (e);
				return;
			}
			// Any yield other than WaitForSeconds, including WaitForEndOfFrame and null, resumes
			// in the next frame after Update, because Frame skips routines stepped in the current
			// frame. Unity resumes WaitForEndOfFrame at the end of the same frame.
			WaitForSeconds wait = routine.routine.Current as WaitForSeconds;
			routine.due = Time.time + (wait != null ? wait.seconds : 0);
			routine.frame = frame;
			routines.Add (routine);
		}

		/// <summary>Overlaps of enabled box colliders on world x/y: every new one of the frame is
		/// found first, then both objects get OnTriggerEnter; ended ones get OnTriggerExit.</summary>
		static void Triggers () {
			// Any two enabled box colliders are tested, with no rigidbody or trigger flag needed
			// and z ignored. Unity sends trigger messages only when one collider is a trigger and
			// one has a rigidbody.
			List<BoxCollider> boxes = objects.Where (g => !g.destroyed && g.activeInHierarchy).SelectMany (g => g.components.OfType<BoxCollider> ()).Where (b => b.enabled).ToList ();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)> ();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					Vector3 a = boxes[i].transform.position + boxes[i].center, b = boxes[j].transform.position + boxes[j].center;
					// Overlap holds when the centre distance on each axis is under half the summed
					// sizes: widths 100 and 60 with centres 70 apart overlap, since 140 is less
					// than 160.
					if (Math.Abs (a.x - b.x) * 2 < boxes[i].size.x + boxes[j].size.x && Math.Abs (a.y - b.y) * 2 < boxes[i].size.y + boxes[j].size.y) {
						now.Add ((boxes[i], boxes[j]));
					}
				}
			}
			List<(BoxCollider, BoxCollider)> entered = now.Where (p => !overlaps.Contains (p)).ToList ();
			List<(BoxCollider, BoxCollider)> exited = overlaps.Where (p => !now.Contains (p) && p.Item1 && p.Item2).ToList ();
			overlaps = now;
			foreach ((BoxCollider a, BoxCollider b) in entered) {
				a.gameObject.SendMessage ("OnTriggerEnter", b);
				b.gameObject.SendMessage ("OnTriggerEnter", a);
			}
			foreach ((BoxCollider a, BoxCollider b) in exited) {
				a.gameObject.SendMessage ("OnTriggerExit", b);
				b.gameObject.SendMessage ("OnTriggerExit", a);
			}
		}

		static void DestroyQueued () {
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt (0);
				if (obj is GameObject) {
					DestroyNow ((GameObject)obj);
				} else if (!obj.destroyed) {
					Component component = (Component)obj;
					component.gameObject.components.Remove (component);
					Finish (component);
				}
			}
		}

		static void DestroyNow (GameObject gameObject) {
			if (gameObject.destroyed) {
				return;
			}
			foreach (Transform child in gameObject.transform.children.ToList ()) {
				DestroyNow (child.gameObject);
			}
			gameObject.destroyed = true;
			gameObject.transform.SetParent (null);
			objects.Remove (gameObject);
			foreach (Component component in gameObject.components) {
				Finish (component);
			}
		}

		static void Finish (Component component) {
			component.destroyed = true;
			if (component is MonoBehaviour script && script.awoken) {
				Call (script, "OnDestroy");
			}
		}

		internal static void Awake (Component component) {
			if (component is MonoBehaviour script && !script.awoken) {
				script.awoken = true;
				Call (script, "Awake");
			}
		}

		internal static void AwakeTree (GameObject gameObject) {
			if (gameObject.activeSelf) {
				foreach (Component component in gameObject.components.ToList ()) {
					Awake (component);
				}
				foreach (Transform child in gameObject.transform.children.ToList ()) {
					AwakeTree (child.gameObject);
				}
			}
		}

		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]> ();

		/// <summary>Calls a script's method by name, with the value when the method takes one. An
		/// exception is logged and the frame goes on, as in Unity.</summary>
		internal static void Call (MonoBehaviour script, string methodName, object value = null) {
			Type type = script.GetType ();
			if (!methods.TryGetValue ((type, methodName), out MethodInfo[] found)) {
				found = type.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where (m => m.Name == methodName).ToArray ();
				methods[(type, methodName)] = found;
			}
			foreach (MethodInfo method in found) {
				ParameterInfo[] parameters = method.GetParameters ();
				object[] arguments = null;
				if (parameters.Length == 1 && value != null) {
					Type wanted = parameters[0].ParameterType;
					if (!wanted.IsInstanceOfType (value) && !(value is IConvertible && typeof (IConvertible).IsAssignableFrom (wanted))) {
						continue;
					}
					arguments = new[] { wanted.IsInstanceOfType (value) ? value : Convert.ChangeType (value, wanted) };
				} else if (parameters.Length > 0) {
					continue;
				}
				try {
					method.Invoke (script, arguments);
				} catch (TargetInvocationException e) {
					Debug.Log (e.InnerException);
				}
				return;
			}
		}
	}
}
