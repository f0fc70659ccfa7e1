// Stand-in for the Unity engine, which does not run here. It holds only the types and members that
// the game's scripts call, with the plain behaviour they rely on (scene objects, frames, GUI clicks,
// PlayerPrefs in a file, audio, leaderboard and ad network), so that the example host can run them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The host's side of the stand-in (not a Unity type): builds levels, runs frames, takes clicks
	/// and keeps what the GUI labelled and what was logged.
	/// </summary>
	public static class Engine {

		public static Action<int> Build;
		public static Vector3? Click;
		public static List<string> Labels = new List<string> ();
		public static List<string> Log = new List<string> ();

		internal static List<GameObject> roots = new List<GameObject> ();
		internal static List<GameObject> destroying = new List<GameObject> ();
		internal static int levelToLoad = -1;

		/// <summary>
		/// Starts afresh as a new run of the game does: nothing kept, PlayerPrefs read again from
		/// their file, level 0 built.
		/// </summary>
		public static void Restart () {
			foreach (var go in roots) {
				go.kept = false;
			}
			destroying.Clear ();
			Log.Clear ();
			Click = null;
			PlayerPrefs.prefs = null;
			Load (0);
		}

		static void Load (int level) {
			foreach (var go in roots) {
				go.destroyed |= !go.kept;
			}
			roots.RemoveAll (go => go.destroyed);
			levelToLoad = -1;
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0;
			Build (level);
		}

		/// <summary>
		/// Takes an object that the host made out of the scene, as a prefab, so that only its copies
		/// are found.
		/// </summary>
		public static GameObject Prefab (GameObject go) {
			roots.Remove (go);
			return go;
		}

		internal static List<GameObject> Active () {
			var list = new List<GameObject> ();
			foreach (var go in roots) {
				go.transform.AddActive (list);
			}
			return list;
		}

		static List<MonoBehaviour> Behaviours () {
			return Active ().SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToList ();
		}

		/// <summary>
		/// Runs one frame: Awake, Start, then FixedUpdate, Update and OnGUI of the enabled behaviours
		/// on active objects, then the destroys, then a level asked for. Tells whether one was loaded.
		/// </summary>
		public static bool Frame () {
			GUI.matrix = Matrix4x4.identity;
			Labels.Clear ();
			foreach (var b in Behaviours ()) {
				if (!b.awoken) {
					b.awoken = true;
					b.Send ("Awake");
				}
			}
			foreach (var b in Behaviours ()) {
				if (b.enabled && !b.started) {
					b.started = true;
					b.Send ("Start");
				}
			}
			foreach (var method in new[] { "FixedUpdate", "Update", "OnGUI" }) {
				foreach (var b in Behaviours ()) {
					if (b.started && b.enabled && b.gameObject.activeInHierarchy) {
						b.Send (method);
					}
				}
			}
			foreach (var go in destroying) {
				if (go.transform.parent is null) {
					roots.Remove (go);
				} else {
					go.transform.parent.children.Remove (go.transform);
				}
				go.destroyed = true;
			}
			destroying.Clear ();
			Click = null;
			Time.timeSinceLevelLoad += Time.deltaTime;
			if (levelToLoad < 0) {
				return false;
			}
			Load (levelToLoad);
			return true;
		}
	}

	public class Object {

		public string name;

		internal virtual bool alive { get { return true; } }

		/// <summary>
		/// As in Unity, a destroyed object equals null.
		/// </summary>
		public static bool operator == (Object a, Object b) {
			return ReferenceEquals (a, b) || (a is null && !b.alive) || (b is null && !a.alive);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return base.Equals (other);
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			Engine.destroying.Add ((GameObject)obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).kept = true;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var copy = ((GameObject)original).Copy ();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static T FindObjectOfType<T> () {
			return Engine.Active ().SelectMany (go => go.components.OfType<T> ()).FirstOrDefault ();
		}
	}

	/// <summary>
	/// Joins the scene when made; a child is found through its root.
	/// </summary>
	public class GameObject : Object {

		public string tag;
		public Transform transform;

		internal List<Component> components = new List<Component> ();
		internal bool active = true, kept, destroyed;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.roots.Add (this);
		}

		internal override bool alive {
			get { return !destroyed && (transform.parent is null || transform.parent.gameObject.alive); }
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			active = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			var component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Calls the method on each enabled behaviour that has it.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (var b in components.OfType<MonoBehaviour> ().Where (b => b.enabled)) {
				b.Send (methodName, value);
			}
		}

		public static GameObject Find (string name) {
			return Engine.Active ().FirstOrDefault (go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.Active ().Where (go => go.tag == tag).ToArray ();
		}

		/// <summary>
		/// Copies the object with its children and components, field values too, into the scene.
		/// </summary>
		internal GameObject Copy () {
			var copy = new GameObject (name) { tag = tag, active = active };
			foreach (var component in components.Skip (1)) {
				var clone = component.Clone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			foreach (var child in transform.children) {
				var childCopy = child.gameObject.Copy ();
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		internal override bool alive { get { return gameObject.alive; } }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal Component Clone () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Transform : Component {

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 position {
			get { return parent is null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent is null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent is null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent is null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		/// <summary>
		/// Setting it re-parents the object and keeps where it stands.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				var worldPosition = position;
				var worldRotation = rotation;
				if (parentTransform is null) {
					Engine.roots.Remove (gameObject);
				} else {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value is null) {
					Engine.roots.Add (gameObject);
				} else {
					value.children.Add (this);
				}
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		/// <summary>
		/// Follows a path such as "a/b" through the children, active or not.
		/// </summary>
		public Transform FindChild (string path) {
			var found = this;
			foreach (var name in path.Split ('/')) {
				found = found.children.FirstOrDefault (child => child.gameObject.name == name);
				if (found is null) {
					return null;
				}
			}
			return found;
		}

		public void Translate (Vector3 translation) {
			position = position + rotation * translation;
		}

		public void LookAt (Vector3 worldPosition) {
			rotation = Quaternion.LookRotation (worldPosition - position);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		internal void AddActive (List<GameObject> list) {
			if (gameObject.activeSelf) {
				list.Add (gameObject);
				foreach (var child in children) {
					child.AddActive (list);
				}
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken, started;

		internal void Send (string method, params object[] args) {
			var found = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (found != null) {
				found.Invoke (this, args);
			}
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public Vector3 normalized { get { return this * (1 / magnitude); } }

		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	/// <summary>
	/// A rotation, kept as where it turns the right, up and forward axes (left-handed, as Unity).
	/// </summary>
	public struct Quaternion {

		Vector3 right, up, forward;

		Quaternion (Vector3 right, Vector3 up, Vector3 forward) {
			this.right = right;
			this.up = up;
			this.forward = forward;
		}

		public static Quaternion identity {
			get { return new Quaternion (new Vector3 (1, 0, 0), new Vector3 (0, 1, 0), new Vector3 (0, 0, 1)); }
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			return q.right * v.x + q.up * v.y + q.forward * v.z;
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a * b.right, a * b.up, a * b.forward);
		}

		public static Quaternion Inverse (Quaternion q) {
			return new Quaternion (new Vector3 (q.right.x, q.up.x, q.forward.x), new Vector3 (q.right.y, q.up.y, q.forward.y), new Vector3 (q.right.z, q.up.z, q.forward.z));
		}

		public static Quaternion LookRotation (Vector3 forward) {
			var f = forward.normalized;
			var r = Vector3.Cross (Vector3.up, f).normalized;
			return new Quaternion (r, Vector3.Cross (f, r), f);
		}

		/// <summary>
		/// Turns about z, then x, then y, as Unity does.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			Func<float, float> cos = degrees => (float)Math.Cos (degrees * Math.PI / 180);
			Func<float, float> sin = degrees => (float)Math.Sin (degrees * Math.PI / 180);
			var turnY = new Quaternion (new Vector3 (cos (y), 0, -sin (y)), new Vector3 (0, 1, 0), new Vector3 (sin (y), 0, cos (y)));
			var turnX = new Quaternion (new Vector3 (1, 0, 0), new Vector3 (0, cos (x), sin (x)), new Vector3 (0, -sin (x), cos (x)));
			var turnZ = new Quaternion (new Vector3 (cos (z), sin (z), 0), new Vector3 (-sin (z), cos (z), 0), new Vector3 (0, 0, 1));
			return turnY * turnX * turnZ;
		}
	}

	/// <summary>
	/// Keeps translation and scale only: the scripts build it with no rotation.
	/// </summary>
	public struct Matrix4x4 {

		Vector3 translation, scale;

		public static Matrix4x4 identity { get { return TRS (Vector3.zero, Quaternion.identity, Vector3.one); } }

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4 { translation = pos, scale = s };
		}

		public Vector3 MultiplyPoint (Vector3 point) {
			return new Vector3 (point.x * scale.x, point.y * scale.y, point.z * scale.z) + translation;
		}
	}

	public struct Rect {

		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {

		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString () {
			return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class GUIStyle { }
	public class GUISkin : Object { }
	public class Collision { }

	public class Material : Object {

		public Color color;

		Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();

		public void SetTexture (string name, Texture value) {
			textures[name] = value;
		}

		public Texture GetTexture (string name) {
			return textures[name];
		}
	}

	public class Renderer : Behaviour {

		Material own;

		/// <summary>
		/// This renderer's own material, made on first use.
		/// </summary>
		public Material material { get { return own ?? (own = new Material ()); } }
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour {

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> (); } }
	}

	public class AudioSource : Behaviour {

		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Pause () {
			isPlaying = false;
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Debug.Log ("sound: " + clip.name);
		}
	}

	public static class GUI {

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;

		/// <summary>
		/// True, once, for the host's click when it falls in the rect scaled by matrix.
		/// </summary>
		public static bool Button (Rect position, string text, GUIStyle style) {
			var from = matrix.MultiplyPoint (new Vector3 (position.x, position.y, 0));
			var to = matrix.MultiplyPoint (new Vector3 (position.x + position.width, position.y + position.height, 0));
			if (Engine.Click is Vector3 click && click.x >= from.x && click.x < to.x && click.y >= from.y && click.y < to.y) {
				Engine.Click = null;
				return true;
			}
			return false;
		}

		public static void Label (Rect position, string text, GUIStyle style = null) {
			Engine.Labels.Add (text);
		}

		public static void DrawTexture (Rect position, Texture image) {
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Time {
		public static float deltaTime = 1f / 60;
		public static float timeScale = 1;
		public static float timeSinceLevelLoad;
	}

	public static class Application {

		public static int targetFrameRate;
		public static int loadedLevel;

		/// <summary>
		/// Loads the level at the end of the frame.
		/// </summary>
		public static void LoadLevel (int index) {
			Engine.levelToLoad = index;
		}
	}

	/// <summary>
	/// Kept in a file in the working folder, written by Save.
	/// </summary>
	public static class PlayerPrefs {

		const string FileName = "playerprefs.txt";

		internal static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists (FileName) ? File.ReadAllLines (FileName).Select (line => line.Split ('\t')).ToDictionary (pair => pair[0], pair => pair[1]) : new Dictionary<string, string> ();
				}
				return prefs;
			}
		}

		public static bool HasKey (string key) {
			return Prefs.ContainsKey (key);
		}

		public static int GetInt (string key) {
			int value;
			int.TryParse (GetString (key), out value);
			return value;
		}

		public static string GetString (string key) {
			string value;
			return Prefs.TryGetValue (key, out value) ? value : "";
		}

		public static void SetInt (string key, int value) {
			SetString (key, value.ToString ());
		}

		public static void SetString (string key, string value) {
			Prefs[key] = value;
		}

		public static void Save () {
			File.WriteAllLines (FileName, Prefs.Select (pair => pair.Key + "\t" + pair.Value));
		}

		public static void DeleteAll () {
			Prefs.Clear ();
			Save ();
		}
	}

	public static class Mathf {

		/// <summary>
		/// Rounds halves to the even number.
		/// </summary>
		public static int RoundToInt (float f) {
			return (int)Math.Round (f);
		}

		public static float Max (float a, float b) {
			return Math.Max (a, b);
		}
	}

	public static class Random {

		static System.Random random = new System.Random ();

		/// <summary>
		/// Leaves the upper bound out.
		/// </summary>
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public static class Debug {

		public static void Log (object message) {
			Console.WriteLine (message);
			Engine.Log.Add (message.ToString ());
		}
	}

	/// <summary>
	/// The leaderboard stand-in: logs the score and its board, and answers success.
	/// </summary>
	public static class Social {

		public static void ReportScore (long score, string board, Action<bool> callback) {
			Debug.Log ("leaderboard " + board + ": " + score);
			callback (true);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
}

namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Color color;
	}

	public class Text : Behaviour {
		public string text;
	}
}

namespace UnityEngine.Advertisements {

	/// <summary>
	/// The ad network stand-in: logs the ad instead of showing one.
	/// </summary>
	public static class Advertisement {

		public static void Show () {
			Debug.Log ("ad shown");
		}
	}
}
