// Stand-in for the Unity engine's player loop: scene objects, Awake/Start/Update, fixed steps with
// rigidbody motion and triggers, Invoke, coroutines, destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string name;
			public int resumeFrame;
			public float resumeAt;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static List<Routine> coroutines = new List<Routine> ();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		internal static Dictionary<Type, int> executionOrder = new Dictionary<Type, int> ();
		internal static List<AsyncOperation> asyncLoads = new List<AsyncOperation> ();
		internal static int pendingLoad = -1;
		internal static int loadedLevel;
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo> ();
		static List<Component> awakeQueue = new List<Component> ();
		static int making;
		static float fixedTime;

		/// <summary>Live, active scene objects (prefabs are assets and never seen).</summary>
		internal static List<GameObject> Live ()
		{
			return objects.FindAll (go => !go.isAsset && go.activeInHierarchy);
		}

		internal static Component Attach (GameObject go, Component c)
		{
			c.go = go;
			go.components.Add (c);
			awakeQueue.Add (c);
			if (making == 0) DrainAwakes ();
			return c;
		}

		internal static void AwakeTree (GameObject go)
		{
			awakeQueue.AddRange (go.components);
			foreach (Transform child in go.transform.children) AwakeTree (child.gameObject);
			if (making == 0) DrainAwakes ();
		}

		/// <summary>Awake waits until the whole of what is being made exists.</summary>
		static void DrainAwakes ()
		{
			while (awakeQueue.Count > 0) {
				Behaviour b = awakeQueue[0] as Behaviour;
				awakeQueue.RemoveAt (0);
				if (b != null && !b.awoken && !b.gameObject.isAsset && b.gameObject.activeInHierarchy) {
					b.awoken = true;
					Call (b, "Awake");
				}
			}
		}

		internal static void Build (Action build)
		{
			making++;
			try {
				build ();
			} finally {
				making--;
			}
			if (making == 0) DrainAwakes ();
		}

		/// <summary>Copies the hierarchy; references into it are pointed at the copy.</summary>
		internal static GameObject Instantiate (GameObject original, Vector3? position, Quaternion rotation)
		{
			GameObject copy = null;
			Build (() => {
				Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
				copy = CopyTree (original, null, map);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component) CopyFields ((Component)pair.Key, (Component)pair.Value, map);
				}
				copy.name = original.name + "(Clone)";
				if (position.HasValue) {
					copy.transform.position = position.Value;
					copy.transform.rotation = rotation;
				}
			});
			return copy;
		}

		static GameObject CopyTree (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.active = original.active;
			copy.transform.parent = parent;
			map[original] = copy;
			foreach (Component c in original.components) {
				if (c.destroyed) continue;
				map[c] = c is Transform ? copy.transform : Attach (copy, (Component)Activator.CreateInstance (c.GetType (), true));
			}
			foreach (Transform child in original.transform.children) CopyTree (child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>Public and [SerializeField] fields, as Unity serialises them.</summary>
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType (); t != typeof (Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.IsPublic || f.IsDefined (typeof (SerializeField))) && !f.IsInitOnly) {
						// Arrays are copied with their items remapped, but a List or other object
						// held in a field is shared by the original and the copy, where Unity
						// would give the copy its own serialised copy. Fields of types that Unity
						// does not serialise are copied too.
						f.SetValue (to, Remap (f.GetValue (from), map));
					}
				}
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals (o, null) && map.ContainsKey (o)) return map[o];
			Array array = value as Array;
			if (array == null) return value;
			array = (Array)array.Clone ();
			for (int i = 0; i < array.Length; i++) array.SetValue (Remap (array.GetValue (i), map), i);
			return array;
		}

		/// <summary>Finds a method by name in the class, then its base classes, whatever its visibility.</summary>
		internal static object Call (Component target, string name, object value = null)
		{
			Tuple<Type, string> key = Tuple.Create (target.GetType (), name);
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = key.Item1; m == null && t != null; t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == name && candidate.GetParameters ().Length <= 1) m = candidate;
					}
				}
				methods[key] = m;
			}
			if (m == null) return null;
			try {
				return m.Invoke (target, m.GetParameters ().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
				return null;
			}
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine != null) Advance (new Routine { owner = owner, routine = routine, name = name });
		}

		static void Advance (Routine r)
		{
			bool more;
			try {
				more = r.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e);
				more = false;
			}
			coroutines.Remove (r);
			if (!more) return;
			// Any yielded value other than WaitForSeconds waits just one frame, including another
			// coroutine, WaitForEndOfFrame and WaitForFixedUpdate, unlike Unity, which honours
			// each.
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeFrame = Time.frameCount + 1;
			r.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
			coroutines.Add (r);
		}

		static bool Runs (Behaviour b)
		{
			return b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy && !b.gameObject.isAsset;
		}

		/// <summary>Behaviours in the host's script execution order, then in the order they were made.</summary>
		static List<Behaviour> Ordered ()
		{
			List<Behaviour> list = new List<Behaviour> ();
			foreach (GameObject go in Live ()) list.AddRange (go.GetComponents<Behaviour> ());
			int order;
			return list.OrderBy (b => executionOrder.TryGetValue (b.GetType (), out order) ? order : 0).ToList ();
		}

		/// <summary>Start for each behaviour that has not started, then the message for all.</summary>
		static void Run (string message)
		{
			List<Behaviour> ordered = Ordered ();
			foreach (Behaviour b in ordered) {
				if (Runs (b) && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (Behaviour b in ordered) {
				if (Runs (b) && b.started) Call (b, message);
			}
		}

		internal static void Step (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			fixedTime += Time.deltaTime;
			// The fixed step is always 0.02 s, which is Unity's default, with no setting to change
			// it and no cap on steps per frame like Unity's maximum delta time.
			while (fixedTime >= 0.02f - 1e-5f) {
				fixedTime -= 0.02f;
				Run ("FixedUpdate");
				// Bodies only move by their velocity, with no gravity, drag or collision response
				// as in Unity.
				foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody> ()) {
					body.transform.position += body.velocity * 0.02f;
				}
				Triggers ();
			}
			// No LateUpdate is sent after Update, unlike Unity.
			Run ("Update");
			foreach (Invocation i in invokes.FindAll (i => i.time <= Time.time)) {
				invokes.Remove (i);
				if (i.owner) Call (i.owner, i.method);
			}
			foreach (Routine r in coroutines.ToArray ()) {
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) {
					coroutines.Remove (r);
				} else if (Time.frameCount >= r.resumeFrame && Time.time >= r.resumeAt && coroutines.Contains (r)) {
					Advance (r);
				}
			}
			EndOfFrame ();
		}

		/// <summary>OnTriggerEnter / OnTriggerExit to both objects of each pair of sphere colliders that starts or stops overlapping.</summary>
		static void Triggers ()
		{
			// Every enabled sphere collider counts as a trigger here, with no isTrigger flag or
			// rigidbody needed as Unity requires, and OnTriggerStay is never sent.
			List<SphereCollider> all = new List<SphereCollider> (Object.FindObjectsOfType<SphereCollider> ()).FindAll (c => c.enabled);
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>> ();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					if (Vector3.Distance (all[i].transform.position, all[j].transform.position) < all[i].radius + all[j].radius) {
						now.Add (Tuple.Create ((Collider)all[i], (Collider)all[j]));
					}
				}
			}
			foreach (Tuple<Collider, Collider> pair in now) {
				if (!touching.Contains (pair)) Contact (pair, "OnTriggerEnter");
			}
			foreach (Tuple<Collider, Collider> pair in touching) {
				if (!now.Contains (pair) && all.Contains ((SphereCollider)pair.Item1) && all.Contains ((SphereCollider)pair.Item2)) Contact (pair, "OnTriggerExit");
			}
			touching = now;
		}

		static void Contact (Tuple<Collider, Collider> pair, string message)
		{
			pair.Item1.gameObject.SendMessage (message, pair.Item2);
			pair.Item2.gameObject.SendMessage (message, pair.Item1);
		}

		static void EndOfFrame ()
		{
			foreach (KeyValuePair<Object, float> d in destroys.FindAll (d => d.Value <= Time.time)) {
				destroys.Remove (d);
				DestroyNow (d.Key);
			}
			// The first async load allowed to activate replaces the scene at the end of this same
			// frame, without loading in the background over several frames as Unity does.
			AsyncOperation async = asyncLoads.Find (a => a.allowSceneActivation);
			if (async != null) pendingLoad = async.scene;
			if (pendingLoad >= 0) Load (pendingLoad);
		}

		internal static void DestroyNow (Object o)
		{
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray ()) DestroyNow (child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
				objects.Remove (go);
			} else if (o is Component && !(o is Transform)) {
				((Component)o).gameObject.components.Remove ((Component)o);
			} else {
				return;
			}
			o.destroyed = true;
		}

		/// <summary>Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.</summary>
		internal static void Load (int index)
		{
			pendingLoad = -1;
			asyncLoads.Clear ();
			foreach (GameObject go in objects.FindAll (go => go.transform.parent == null && !go.keep && !go.isAsset)) DestroyNow (go);
			loadedLevel = index;
			Build (scenes[index].Value);
		}

		internal static int SceneIndex (string name)
		{
			return scenes.FindIndex (s => s.Key == name);
		}

		internal static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) DestroyNow (go);
			destroys.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			scenes.Clear ();
			resources.Clear ();
			executionOrder.Clear ();
			asyncLoads.Clear ();
			touching.Clear ();
			awakeQueue.Clear ();
			pendingLoad = -1;
			loadedLevel = 0;
			making = 0;
			fixedTime = 0f;
		}
	}
}
