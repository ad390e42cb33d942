// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and ScriptableObject. The frame that drives them is in World.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class UnityException : Exception
	{
	}

	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }

		/// <summary>A destroyed object compares equal to null and converts to false.</summary>
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b) { return IsNull (a) ? IsNull (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return this == o as Object; }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Only GameObjects can be cloned here: a component passed to either overload makes the
		/// cast throw. Unity instead copies the component's GameObject and returns the matching
		/// component on the copy.
		/// </summary>
		public static Object Instantiate (Object original) { return World.Instantiate ((GameObject)original, null, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return World.Instantiate ((GameObject)original, position, rotation); }
		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		/// <summary>
		/// Destruction is queued with its due time rather than done at once. A destroyed object
		/// stops matching in GetComponent and GetComponents, while its reference remains until the
		/// queue is handled.
		/// </summary>
		public static void Destroy (Object obj, float t) { if (!IsNull (obj)) World.destroys.Add (new KeyValuePair<Object, float> (obj, Time.time + t)); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keep = true;
		}

		/// <summary>The live components of type T on active scene objects.</summary>
		public static T[] FindObjectsOfType<T> () where T : Component
		{
			List<T> found = new List<T> ();
			foreach (GameObject go in World.Live ()) {
				found.AddRange (go.GetComponents<T> ());
			}
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, isAsset, keep;
		internal readonly List<Component> components = new List<Component> ();
		readonly Transform trans;

		public GameObject (string name)
		{
			this.name = name;
			trans = new Transform ();
			trans.go = this;
			components.Add (trans);
			World.objects.Add (this);
		}

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) {
				World.AwakeTree (this);
			}
		}

		public T AddComponent<T> () where T : Component, new()
		{
			return (T)World.Attach (this, new T ());
		}

		public T GetComponent<T> () where T : class
		{
			foreach (Component c in components) {
				if (c is T && !c.destroyed) return c as T;
			}
			return null;
		}

		public T[] GetComponents<T> () where T : class
		{
			return components.FindAll (c => c is T && !c.destroyed).ConvertAll (c => c as T).ToArray ();
		}

		public T[] GetComponentsInChildren<T> () where T : class
		{
			List<T> found = new List<T> (GetComponents<T> ());
			foreach (Transform child in trans.children) {
				found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}

		/// <summary>Calls the named method, whatever its visibility, on each MonoBehaviour here.</summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour> ()) {
				World.Call (b, methodName, value);
			}
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject go in World.Live ()) {
				if (go.name == name) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] found = FindGameObjectsWithTag (tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return World.Live ().FindAll (go => go.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }

		public T GetComponent<T> () where T : class { return go.GetComponent<T> (); }
	}

	/// <summary>World position and rotation follow the parent; scale applies to the object alone.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Takes a child's name or an "a/b" path.</summary>
		public Transform FindChild (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.Find (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log (message); }

		public void Invoke (string methodName, float time)
		{
			World.invokes.Add (new World.Invocation { owner = this, method = methodName, time = Time.time + time });
		}

		public void StartCoroutine (IEnumerator routine) { World.StartCoroutine (this, routine, null); }

		public void StartCoroutine (string methodName, object value)
		{
			World.StartCoroutine (this, (IEnumerator)World.Call (this, methodName, value), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			World.coroutines.RemoveAll (c => c.owner == this && c.name == methodName);
		}
	}

	public class ScriptableObject : Object
	{
	}
}
