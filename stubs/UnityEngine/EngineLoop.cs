// Stand-in for the Unity engine (UnityEngine): the player loop, as a plain API for the host.
// It loads scenes (through the host's SceneBuilder), calls the scripts' messages in Unity's order
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnLevelWasLoaded),
// steps coroutines, destroys objects and clones them for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Builds the named scene's root objects; false when the scene is unknown.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Seconds of simulated real time per frame.</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Every exception a script threw, as Unity would print it; the loop goes on.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int buildingAssets;
		static int deferAwake;
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		internal static bool inEndOfFrame;

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

		/// <summary>Makes objects created inside build assets (prefabs): kept out of the scene.</summary>
		public static T Asset<T>(Func<T> build)
		{
			buildingAssets++;
			try { return build(); } finally { buildingAssets--; }
		}

		/// <summary>Clears the whole engine state: objects, time, input, pending loads.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Kill(go);
			objects.Clear(); running.Clear(); pendingDestroy.Clear(); Errors.Clear();
			pendingScene = null; pendingLoad = null; QuitRequested = false; deferAwake = 0;
			Time.Reset(); Input.Reset(); Physics2D.touching.Clear(); Application.loadedLevelName = string.Empty;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour && deferAwake == 0 && !c.go.isAsset) SyncOne((MonoBehaviour)c);
		}

		internal static void Sync(GameObject go)
		{
			if (go == null || go.isAsset || deferAwake > 0) return;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) SyncOne(mb);
		}

		static void SyncOne(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go == null || mb.go.destroyed) return;
			bool act = mb.go.activeInHierarchy;
			if (act && !mb.awoken)
			{
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
			bool should = mb.go.activeInHierarchy && mb.enabled && mb.awoken && !mb.destroyed;
			if (should && !mb.onEnableCalled) { mb.onEnableCalled = true; Invoke(mb, "OnEnable", null); }
			else if (!should && mb.onEnableCalled) { mb.onEnableCalled = false; Invoke(mb, "OnDisable", null); }
			if (!mb.go.activeInHierarchy) StopCoroutines(mb);
		}

		// ---- messages ----

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
			methods[key] = m;
			return m;
		}

		internal static object Call(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Find(mb.GetType(), name, value == null ? 0 : 1) ?? Find(mb.GetType(), name, value == null ? 1 : 0);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return null;
		}

		/// <summary>Calls a script's message by name; an IEnumerator result runs as a coroutine.</summary>
		public static bool Invoke(MonoBehaviour mb, string name, object value)
		{
			if (Find(mb.GetType(), name, 0) == null && Find(mb.GetType(), name, 1) == null) return false;
			object r = Call(mb, name, value);
			if (r is IEnumerator && mb.go != null) StartCoroutine(mb, (IEnumerator)r);
			return true;
		}

		internal static void Report(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Debug.LogError(text);
		}

		static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb)) Invoke(mb, message, value);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.go != null && !mb.go.destroyed && mb.awoken && mb.enabled && mb.go.activeInHierarchy;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.go == null) throw new NullReferenceException("StartCoroutine on a MonoBehaviour that is not on a GameObject");
			if (routine == null) return null;
			Coroutine c = new Coroutine(owner, routine);
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return c;
			}
			running.Add(c);
			c.Resume();
			return c;
		}

		static void StepCoroutines()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.owner.destroyed || c.owner.go == null || c.owner.go.destroyed || !c.owner.go.activeInHierarchy) c.Stop();
				if (!c.isDone && c.Ready()) c.Resume();
			}
			running.RemoveAll(c => c.isDone);
		}

		static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in running) if (c.owner == mb) c.Stop(); }

		// ---- the frame ----

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!Live(mb) || mb.started) continue;
				mb.started = true;
				Invoke(mb, "Start", null);
			}
			Physics2D.Step();
			Input.RaiseMouseEvents();
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "Update", null);
			StepCoroutines();
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "LateUpdate", null);
			GUI.BeginPass();
			// OnGUI runs once per frame here, in a single pass; Unity calls it several times a
			// frame, once per GUI event such as layout, repaint and each input event.
			foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "OnGUI", null);
			GUI.EndPass();
			inEndOfFrame = true;
			StepCoroutines();
			inEndOfFrame = false;
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
			{
				if (d.Value > Time.time) continue;
				pendingDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

		/// <summary>Loads a scene now: the old scene's objects go (but those kept by
		/// DontDestroyOnLoad), the new scene's are built, awoken, and told OnLevelWasLoaded.</summary>
		public static void LoadScene(string name)
		{
			// The old scene's root objects are destroyed and loadedLevelName is set even when the
			// name turns out unknown. Unity logs the same error but leaves the current scene
			// loaded.
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			int level = Application.LevelIndex(name);
			Application.loadedLevelName = name;
			deferAwake++;
			bool known;
			try { known = SceneBuilder != null && SceneBuilder(name); }
			finally { deferAwake--; }
			if (!known) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Sync(go);
			Broadcast("OnLevelWasLoaded", level);
			if (pendingLoad != null) { pendingLoad.isDone = true; pendingLoad.progress = 1f; pendingLoad = null; }
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj is Component && ((Component)obj).go != null && ((Component)obj).go.isAsset || obj is GameObject && ((GameObject)obj).isAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				List<MonoBehaviour> all = go.GetComponentsInChildren<MonoBehaviour>(true).ToList();
				foreach (MonoBehaviour mb in all)
					if (mb.onEnableCalled) { mb.onEnableCalled = false; Invoke(mb, "OnDisable", null); }
				foreach (MonoBehaviour mb in all) if (mb.awoken) Invoke(mb, "OnDestroy", null);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.transform.parentTr = null;
				Kill(go);
			}
			else if (obj is Component)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.onEnableCalled) { mb.onEnableCalled = false; Invoke(mb, "OnDisable", null); }
				if (mb != null && mb.awoken) Invoke(mb, "OnDestroy", null);
				if (c is Transform) { DestroyNow(c.go); return; }
				if (c.go != null) c.go.components.Remove(c);
				c.destroyed = true;
				if (mb != null) StopCoroutines(mb);
			}
			else obj.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Action<Transform> place)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject || original is Component))
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType());
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			deferAwake++;
			GameObject root;
			try
			{
				root = CloneTree(src, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				if (place != null) place(root.transform);
			}
			finally { deferAwake--; }
			Sync(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go;
			int assets = buildingAssets;
			buildingAssets = 0;
			try { go = new GameObject(src.name); }
			finally { buildingAssets = assets; }
			go.tag = src.tag; go.layer = src.layer;
			if (src.transform is RectTransform)
			{
				RectTransform rt = (RectTransform)go.AddComponent(typeof(RectTransform));
				rt.sizeDelta = ((RectTransform)src.transform).sizeDelta;
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			map[src] = go; map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parentTr = go.transform;
				go.transform.children.Add(cc.transform);
			}
			if (!src.activeSelf) go.SetActive(false);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!engineType && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					if (!engineType && !Serializable(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsSerializable;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			// Listeners added by code are not part of an object's copy, as in Unity.
			if (v is Events.UnityEvent) return Activator.CreateInstance(v.GetType());
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			return v;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes()) if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("Can't add component because class '" + name + "' doesn't exist!");
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// There is no fixed-timestep loop here, so a coroutine waiting on this resumes like one that
	/// yielded null, in the next frame's coroutine step after Update. Unity resumes it after that
	/// frame's FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		float resumeAt;
		int yieldFrame;
		bool yieldedAtEnd;
		internal bool isDone;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop() { isDone = true; }

		internal bool Ready()
		{
			object w = waiting;
			if (w is WaitForEndOfFrame) return EngineLoop.inEndOfFrame && !(yieldedAtEnd && yieldFrame == Time.frameCount);
			if (EngineLoop.inEndOfFrame || yieldFrame == Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= resumeAt;
			if (w is Coroutine) return ((Coroutine)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		internal void Resume()
		{
			while (!isDone)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineLoop.Report(e); isDone = true; return; }
				if (isDone) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { isDone = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				waiting = y;
				yieldFrame = Time.frameCount;
				yieldedAtEnd = EngineLoop.inEndOfFrame;
				if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
	}
}
