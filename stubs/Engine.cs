// Stand-in for the game engine (UnityEngine): objects, components, messages, coroutines and the frame loop.
// Not an engine: no rendering and no collision detection; only the members that src/ and the player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		[NonSerialized] internal bool destroyed;

		public static implicit operator bool (Object o) { return !IsNull (o); }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object o) { return ReferenceEquals (this, o); }

		public override int GetHashCode () { return base.GetHashCode (); }

		public override string ToString () { return name; }

		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be copied here, since a component passed in fails the cast;
			// Unity also clones a component with its object and returns the clone's component.
			GameObject go = (GameObject)original;
			return Instantiate (original, go.transform.position, go.transform.rotation);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Copy ((GameObject)original);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			Engine.Wake (copy);
			return copy;
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			Engine.destroyQueue.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
		}

		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }

		public static void DontDestroyOnLoad (Object target)
		{
			Component c = target as Component;
			((GameObject)(c ? c.gameObject : target)).kept = true;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.objects) {
				if (!go.activeInHierarchy) { continue; }
				if (type.IsInstanceOfType (go)) { found.Add (go); }
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType (c)) { found.Add (c); }
				}
			}
			Object[] result = (Object[])Array.CreateInstance (type, found.Count);
			found.CopyTo (result);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool kept;
		internal bool prefab;
		internal List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
			// Only Awake runs on activation; OnEnable and OnDisable are never sent, unlike Unity,
			// which sends them whenever a behaviour becomes active or inactive.
			if (value) { Engine.Wake (this); }
		}

		public static GameObject Find (string name)
		{
			// Matches the object name only, so a path such as A/B finds nothing, unlike Unity,
			// which follows a path through the hierarchy.
			return Engine.objects.Find (go => go.name == name && go.activeInHierarchy);
		}

		internal void Attach (Component c)
		{
			c.go = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			Attach (c);
			Engine.Wake (this);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) { return t; }
			}
			return null;
		}

		public T[] GetComponents<T> () where T : Component
		{
			return components.FindAll (c => c is T && !c.destroyed).ConvertAll (c => (T)c).ToArray ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			List<T> found = new List<T> ();
			Collect (transform, found);
			return found.ToArray ();
		}

		static void Collect<T> (Transform t, List<T> found) where T : Component
		{
			if (!t.gameObject.active) { return; }
			found.AddRange (t.gameObject.GetComponents<T> ());
			foreach (Transform child in t) {
				Collect (child, found);
			}
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public T GetComponentInChildren<T> () where T : Component { return go.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return go.GetComponentsInChildren<T> (); }

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new object[] { value };
			return Engine.Run (this, (IEnumerator)Engine.Method (GetType (), methodName).Invoke (this, args));
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The loop that the engine runs, and what the player uses to drive it.
	/// </summary>
	public static class Engine
	{
		public const float step = 0.02f;
		public static TextWriter Out = Console.Out;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		internal static string pendingLevel;
		static bool building;
		static int frame;
		public static bool quit;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray (); } }

		public static void Print (string kind, string text) { Out.WriteLine (kind + " " + text); }

		/// <summary>Forgets every object, scene, prefab and time, as a fresh start of the program.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) { DestroyNow (go); }
			scenes.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			Resources.prefabs.Clear ();
			pendingLevel = null;
			quit = false;
			Time.time = 0f;
			Time.timeScale = 1f;
			Application.loadedLevelName = null;
			Application.systemLanguage = SystemLanguage.English;
		}

		/// <summary>Builds objects in code; their Awake runs when the whole build is done, as in a loaded scene.</summary>
		public static void Build (Action build)
		{
			building = true;
			try { build (); } finally { building = false; }
			foreach (GameObject go in objects.ToArray ()) { Wake (go); }
		}

		/// <summary>Takes go out of the scene as a prefab, registered under a Resources path when one is given.</summary>
		public static GameObject Prefab (GameObject go, string path = null)
		{
			go.prefab = true;
			objects.Remove (go);
			foreach (Transform child in go.transform) { Prefab (child.gameObject); }
			if (path != null) { Resources.prefabs[path] = go; }
			return go;
		}

		public static void AddScene (string name, Action build)
		{
			scenes.Add (new KeyValuePair<string, Action> (name, build));
		}

		public static void LoadNow (string name)
		{
			int index = scenes.FindIndex (s => s.Key == name);
			if (index < 0) {
				Print ("error", "scene " + name + " is not in the build");
				return;
			}
			foreach (GameObject go in objects.ToArray ()) {
				if (go.transform.root.gameObject.kept == false) { DestroyNow (go); }
			}
			Application.loadedLevelName = name;
			Print ("scene", name);
			Build (scenes[index].Value);
			foreach (GameObject go in objects.ToArray ()) {
				if (go.activeInHierarchy) { Send (go, "OnLevelWasLoaded", index); }
			}
		}

		internal static void Wake (GameObject go)
		{
			if (building || go.prefab || !go.activeInHierarchy) { return; }
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb && !mb.awoken) {
					mb.awoken = true;
					Call (mb, "Awake");
				}
			}
			foreach (Transform child in go.transform) { Wake (child.gameObject); }
		}

		/// <summary>One frame: Start, FixedUpdate and the bodies, Update, coroutines, destroys, a scene load; then time moves.</summary>
		public static void Frame ()
		{
			frame++;
			for (bool any = true; any;) {
				any = false;
				foreach (MonoBehaviour mb in Behaviours ()) {
					if (!mb.started && mb.awoken) {
						mb.started = true;
						any = true;
						Call (mb, "Start");
					}
				}
			}
			// One FixedUpdate per frame with a fixed 0.02 s step; in Unity frame time varies, and
			// FixedUpdate may run zero or several times a frame.
			float dt = step * Time.timeScale;
			Time.deltaTime = dt;
			if (dt > 0f) {
				foreach (MonoBehaviour mb in Behaviours ()) {
					if (mb.started) { Call (mb, "FixedUpdate"); }
				}
				foreach (GameObject go in objects.ToArray ()) {
					Rigidbody2D body = go.GetComponent<Rigidbody2D> ();
					if (body && go.activeInHierarchy && !body.isKinematic) {
						body.velocity *= Mathf.Max (0f, 1f - body.drag * dt);
						go.transform.position += (Vector3)(body.velocity * dt);
					}
				}
			}
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.started) { Call (mb, "Update"); }
			}
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) {
					co.done = true;
				} else if (co.frame < frame && Time.time >= co.resumeAt) {
					Step (co);
				}
			}
			coroutines.RemoveAll (co => co.done);
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll (d => d.Value <= Time.time);
			destroyQueue.RemoveAll (d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due) { DestroyNow (d.Key); }
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow (level);
			}
			Time.time += dt;
			Input.keys.Clear ();
		}

		static List<MonoBehaviour> Behaviours ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.activeInHierarchy) { continue; }
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb && mb.enabled) { list.Add (mb); }
				}
			}
			return list;
		}

		/// <summary>Runs a coroutine to its first yield, then on in the frames to come.</summary>
		internal static Coroutine Run (MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (co);
			Step (co);
			return co;
		}

		internal static void Step (Coroutine co)
		{
			co.frame = frame;
			try {
				if (!co.routine.MoveNext ()) {
					co.done = true;
					return;
				}
			} catch (Exception e) {
				co.done = true;
				Fault (co.owner, e);
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait == null ? Time.time : Time.time + wait.seconds;
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		internal static MethodInfo Method (Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = type; m == null && t != typeof (MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == name && candidate.GetParameters ().Length <= 1) { m = candidate; }
					}
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message on one behaviour if it has it; an exception is printed and the frame goes on.</summary>
		internal static bool Call (MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method (mb.GetType (), name);
			if (m == null) { return false; }
			ParameterInfo[] p = m.GetParameters ();
			object[] args = new object[p.Length];
			if (p.Length == 1 && arg != null) {
				args[0] = p[0].ParameterType.IsInstanceOfType (arg) ? arg : Convert.ChangeType (arg, p[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			}
			try {
				object result = m.Invoke (mb, args);
				if (result is IEnumerator routine) { Run (mb, routine); }
			} catch (TargetInvocationException e) {
				Fault (mb, e.InnerException);
			}
			return true;
		}

		static void Fault (MonoBehaviour mb, Exception e)
		{
			Print ("exception", mb.GetType ().Name + " on " + mb.name + ": " + e.GetType ().Name + ": " + e.Message);
		}

		/// <summary>Sends a message by name to every behaviour of go that has it, as SendMessage does.</summary>
		public static bool Send (GameObject go, string name, object arg = null)
		{
			// A name that no behaviour has returns false quietly. Unity's SendMessage logs an
			// error by default, so callers such as the send command print their own.
			bool found = false;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb && !go.destroyed) { found |= Call (mb, name, arg); }
			}
			return found;
		}

		internal static void DestroyNow (Object obj)
		{
			if (!obj) { return; }
			GameObject go = obj as GameObject;
			if (go == null) {
				obj.destroyed = true;
				Component c = obj as Component;
				if (c) { c.go.components.Remove (c); }
				return;
			}
			foreach (Transform child in go.transform.children.ToArray ()) { DestroyNow (child.gameObject); }
			go.transform.parent = null;
			go.destroyed = true;
			foreach (Component c in go.components) { c.destroyed = true; }
			objects.Remove (go);
		}

		/// <summary>Copies go with its children and components; fields that point inside the tree point at the copies.</summary>
		internal static GameObject Copy (GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if (from == null || from is Transform) { continue; }
				for (Type t = from.GetType (); t != typeof (Object); t = t.BaseType) {
					bool own = t.Assembly == typeof (Object).Assembly;
#pragma warning disable SYSLIB0050
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						// Private fields of game scripts are skipped even when marked
						// SerializeField, which Unity copies. Only arrays are cloned, so a
						// serialized List field in a copy is the prefab's own list, where Unity
						// gives each copy its own.
						if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!own && !f.IsPublic)) { continue; }
						f.SetValue (pair.Value, Remap (f.GetValue (from), map));
					}
#pragma warning restore SYSLIB0050
				}
			}
			return copy;
		}

		static GameObject CopyTree (GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (original.name) { tag = original.tag, layer = original.layer, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components) {
				if (c is Transform) { continue; }
				Component cc = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.Attach (cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform) {
				CopyTree (child.gameObject, map).transform.SetParent (copy.transform);
			}
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals (o, null) && map.ContainsKey (o)) { return map[o]; }
			Array array = value as Array;
			if (array != null) {
				Array clone = (Array)array.Clone ();
				for (int i = 0; i < clone.Length; i++) { clone.SetValue (Remap (clone.GetValue (i), map), i); }
				return clone;
			}
			return value;
		}
	}
}
