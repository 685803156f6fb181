// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour. Objects really hold their components and children; a destroyed object compares
// equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

	public class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			// Unity ignores DontDestroyOnLoad on an object that is not a root and only warns; this
			// stub always marks the object's root to be kept.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineLoop.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.SceneObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !IsNull(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keepOnLoad;
		bool selfActive = true;
		Transform tr;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			isAsset = EngineLoop.buildingAssets > 0;
			tr = new Transform();
			Attach(tr);
			if (!isAsset) EngineLoop.Register(this);
			foreach (Type t in componentTypes) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			EngineLoop.Sync(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			if (c is Transform && c != tr)
			{
				// A RectTransform takes the place of the plain Transform, keeping its state.
				Transform old = tr, nt = (Transform)c;
				nt.CopyFrom(old);
				components.Remove(old);
				tr = nt;
				components.Insert(0, nt);
				return;
			}
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(tr)) return tr;
			}
			else if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type))
			{
				if (!(tr is RectTransform)) AddComponent(typeof(RectTransform));
			}
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			EngineLoop.Added(c);
			if (c is ParticleSystem && GetComponent<ParticleSystemRenderer>() == null) AddComponent<ParticleSystemRenderer>();
			return c;
		}
		public Component AddComponent(string className) { return AddComponent(EngineLoop.FindType(className)); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !IsNull(c)) return c;
			return null;
		}
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !IsNull(c)); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !IsNull(c)).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T && !IsNull(c)) found.Add((T)(object)c);
			foreach (Transform child in tr.children) child.gameObject.Collect(found, includeInactive);
		}
		/// <summary>
		/// Unity's form without includeInactive skips parents whose GameObject is inactive; this
		/// stub returns a match from any parent, active or not.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object && IsNull((Object)(object)c))) return c;
			}
			return default(T);
		}

		/// <summary>
		/// Unity reports an error when the tag is not defined; this stub just compares the strings,
		/// so an unknown tag gives false.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.SceneObjects)
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == path[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.SceneObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public Collider2D collider2D { get { return go.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public Camera camera { get { return go.camera; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; if (go != null) EngineLoop.Sync(go); }
		}
		public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			object r = EngineLoop.Call(this, methodName, null);
			return r is IEnumerator ? EngineLoop.StartCoroutine(this, (IEnumerator)r) : null;
		}
	}
}
