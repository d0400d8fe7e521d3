// Stand-in for the Unity engine (Unity 4 API), which these machines lack: only the members that src/,
// the player and the tests call, and in Engine the engine's own work (frames, messages, coroutines, taps,
// level loads). Nothing is rendered; a screen of 800 x 480 and one world unit a pixel are assumed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return (object)a == b || (!a && !b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return base.GetHashCode(); }

		// Destroys a GameObject with its children after t seconds of scaled time, at the end of a frame.
		public static void Destroy (Object obj, float t = 0) {
			Engine.destroys.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject go = new GameObject(original.name + "(Clone)");
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}
	}

	public sealed class GameObject : Object {

		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive (bool value) { activeSelf = value; }

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject Find (string name) { return Engine.Active().FirstOrDefault(o => o.name == name); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Active().Where(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component {

		internal bool started;

		public void StartCoroutine (IEnumerator routine) { Engine.Resume(this, routine); }
	}

	public class Transform : Component {

		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		public Transform parent;
	}

	public struct Vector2 {

		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static float Distance (Vector3 a, Vector3 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	public struct Quaternion {
	}

	public struct Rect {

		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color {

		public static Color red { get { return new Color(); } }
	}

	public class Camera : Component {

		// The active camera tagged MainCamera.
		public static Camera main { get { return Engine.Active().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); } }

		// An orthographic camera looking along +z at one world unit a pixel.
		public Ray ScreenPointToRay (Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1)); }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return new Vector3(p.x, p.y, transform.position.z + p.z); }
	}

	public struct Ray {

		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {

		public Collider collider;
	}

	// A sphere at its object's position, its radius half the largest axis of the object's localScale.
	public class Collider : Component {
	}

	public static class Physics {

		// The nearest active collider on the ray within maxDistance; the direction is of length 1.
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
			hit = new RaycastHit();
			foreach (GameObject o in Engine.Active()) {
				Collider c = o.GetComponent<Collider>();
				if (!c) continue;
				Vector3 p = o.transform.position, s = o.transform.localScale, d = ray.direction;
				float r = Math.Max(s.x, Math.Max(s.y, s.z)) / 2;
				float ox = p.x - ray.origin.x, oy = p.y - ray.origin.y, oz = p.z - ray.origin.z;
				float along = ox * d.x + oy * d.y + oz * d.z;
				float off = ox * ox + oy * oy + oz * oz - along * along;
				float t = along - (float)Math.Sqrt(r * r - off);
				if (off <= r * r && t >= 0 && t <= maxDistance) {
					maxDistance = t;
					hit.collider = c;
				}
			}
			return hit.collider;
		}
	}

	public class GUITexture : Component {

		public Texture texture;
		public Rect pixelInset;

		public Rect GetScreenRect () {
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}

		public bool HitTest (Vector3 p) {
			Rect r = GetScreenRect();
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}
	}

	public class GUIText : Component {

		public string text = "";
	}

	public class Texture : Object {
	}

	// A blank placeholder: it has a name and no pixels.
	public class Texture2D : Texture {

		public Texture2D (int width, int height) { }
	}

	public class Material : Object {

		public Texture mainTexture;
	}

	public class Renderer : Component {

		public Material material = new Material();
	}

	public class AudioClip : Object {
	}

	// Plays nothing: each call prints one line, such as "audio: play music".
	public class AudioSource : Component {

		public AudioClip clip;
		public bool isPlaying;

		public void Play () { isPlaying = true; Console.WriteLine("audio: play " + clip.name); }
		public void Pause () { isPlaying = false; Console.WriteLine("audio: pause " + clip.name); }
		public void Stop () { isPlaying = false; Console.WriteLine("audio: stop " + clip.name); }
		public void PlayOneShot (AudioClip oneShot) { Console.WriteLine("audio: one shot " + oneShot.name); }
	}

	public class Animator : Component {

		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool (string name, bool value) { bools[name] = value; }
	}

	public class Animation : Component {

		string playing;

		public void CrossFade (string animation) { playing = animation; }
		public bool IsPlaying (string animation) { return playing == animation; }
	}

	public enum TouchPhase { Began, Ended }

	public enum KeyCode { None, Escape }

	public struct Touch {

		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {

		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		internal static bool down, up;
		internal static KeyCode key;

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetMouseButtonDown (int button) { return down; }
		public static bool GetMouseButtonUp (int button) { return up; }
		public static bool GetKeyDown (KeyCode k) { return key == k; }
	}

	public static class Time {

		public static float timeScale = 1;
		// Scaled seconds since the start; deltaTime is 0.02 * timeScale, and 0.02 inside FixedUpdate.
		public static float time, deltaTime;
	}

	public static class Mathf {

		public static int RoundToInt (float f) { return (int)Math.Round(f); }
	}

	public static class Screen {

		public static readonly int width = 800, height = 480;
	}

	// Kept in PlayerPrefs.txt beside the program, read at first use and written at each change.
	public static class PlayerPrefs {

		static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs () {
			if (prefs == null) {
				prefs = new Dictionary<string, int>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						string[] pair = line.Split('=');
						prefs[pair[0]] = int.Parse(pair[1]);
					}
				}
			}
			return prefs;
		}

		static void Save () { File.WriteAllLines(file, Prefs().Select(p => p.Key + "=" + p.Value)); }

		public static bool HasKey (string key) { return Prefs().ContainsKey(key); }
		public static int GetInt (string key) { int value; Prefs().TryGetValue(key, out value); return value; }
		public static void SetInt (string key, int value) { Prefs()[key] = value; Save(); }
		public static void DeleteAll () { Prefs().Clear(); Save(); }
	}

	public static class Application {

		public static int loadedLevel;

		public static void OpenURL (string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit () { Engine.quit = true; }
		// The level loads at the end of the frame.
		public static void LoadLevel (int index) { Engine.pendingLevel = index; }
		public static void LoadLevel (string name) { LoadLevel(Engine.scenes.FindIndex(s => s.Key == name)); }
	}

	// The log goes to standard error; rays are not drawn, as in a phone build.
	public static class Debug {

		public static void Log (object message) { Console.Error.WriteLine(message); }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The engine's own work, which the player drives: scenes built by registered builders, frames of
	/// 0.02 s of scaled time, messages called by name, coroutines, timed destroys, taps and keys.
	/// </summary>
	public static class Engine {

		public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static bool quit;
		internal static int pendingLevel = -1;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
		static List<Routine> routines = new List<Routine>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		internal static List<GameObject> Active () { return objects.Where(o => o.activeInHierarchy).ToList(); }

		static List<MonoBehaviour> Behaviours () { return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList(); }

		static void Send (MonoBehaviour b, string message, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(b, args);
		}

		// Sends a message, such as OnApplicationPause, to every active script.
		public static void SendToAll (string message, params object[] args) {
			foreach (MonoBehaviour b in Behaviours()) Send(b, message, args);
		}

		// Destroys every object, then builds the scene anew.
		public static void Load (int level) {
			foreach (GameObject o in objects.ToList()) Kill(o);
			destroys.Clear();
			routines.Clear();
			Application.loadedLevel = level;
			scenes[level].Value();
		}

		static void Kill (GameObject o) {
			foreach (GameObject child in objects.Where(c => (object)c.transform.parent == o.transform).ToList()) Kill(child);
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
			objects.Remove(o);
		}

		// Runs a coroutine up to its next WaitForSeconds.
		internal static void Resume (MonoBehaviour owner, IEnumerator steps) {
			if (steps.MoveNext()) {
				WaitForSeconds wait = steps.Current as WaitForSeconds;
				routines.Add(new Routine { owner = owner, steps = steps, resumeAt = Time.time + (wait != null ? wait.seconds : 0) });
			}
		}

		public static void Frame () {
			Time.time += 0.02f * Time.timeScale;
			if (Input.down) MouseDown();
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			Time.deltaTime = 0.02f;
			if (Time.timeScale > 0) SendToAll("FixedUpdate");
			Time.deltaTime = 0.02f * Time.timeScale;
			SendToAll("Update");
			// A coroutine stops with its object's deactivation.
			foreach (Routine r in routines.ToList()) {
				if (!r.owner.gameObject.activeInHierarchy || Time.time >= r.resumeAt) {
					routines.Remove(r);
					if (r.owner.gameObject.activeInHierarchy) Resume(r.owner, r.steps);
				}
			}
			foreach (KeyValuePair<GameObject, float> d in destroys.ToList()) {
				if (Time.time >= d.Value) {
					destroys.Remove(d);
					Kill(d.Key);
				}
			}
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				Load(level);
			}
		}

		// OnMouseDown goes to the topmost GUITexture under the point, else to the nearest collider hit.
		static void MouseDown () {
			GUITexture gui = Active().Select(o => o.guiTexture).Where(g => g && g.HitTest(Input.mousePosition))
				.OrderByDescending(g => g.transform.position.z).FirstOrDefault();
			GameObject target = gui ? gui.gameObject : null;
			RaycastHit hit;
			if (!target && Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) target = hit.collider.gameObject;
			if (target) {
				foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnMouseDown");
			}
		}

		// A tap is two frames: a touch that begins with the mouse button down, then its end with the button up.
		public static void Tap (float x, float y) {
			Input.mousePosition = new Vector3(x, y, 0);
			Input.touches = new Touch[] { new Touch { position = new Vector2(x, y), phase = TouchPhase.Began } };
			Input.down = true;
			Frame();
			Input.down = false;
			Input.touches[0].phase = TouchPhase.Ended;
			Input.up = true;
			Frame();
			Input.up = false;
			Input.touches = new Touch[0];
		}

		public static void Key (KeyCode key) {
			Input.key = key;
			Frame();
			Input.key = KeyCode.None;
		}

		public static void Wait (float seconds) {
			for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Frame();
		}
	}
}
