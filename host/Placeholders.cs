using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a missing scene would have set on its scripts: every serialized reference left empty gets
/// a blank placeholder of its type (a component on a blank child object, a blank asset), and a
/// reference whose type is one of the scene's own root scripts is linked to that script.
/// </summary>
public static class Placeholders
{
	/// <summary>Array lengths where the code indexes fixed positions, by "Type.field".</summary>
	public static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>();
	public const int DefaultLength = 5;
	/// <summary>Scripts that stand at the root of some scene: a reference to one is a link within
	/// its own scene, never a new object.</summary>
	public static readonly HashSet<Type> SceneScripts = new HashSet<Type>();
	/// <summary>Fields the scene left empty for the code to set, by "Type.field".</summary>
	public static readonly HashSet<string> Empty = new HashSet<string>();
	static readonly List<MonoBehaviour> roots = new List<MonoBehaviour>();

	/// <summary>Adds a root object with the given scripts; they are what other scripts link to.</summary>
	public static GameObject Root(string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in scripts) roots.Add((MonoBehaviour)go.AddComponent(t));
		SceneScripts.UnionWith(scripts);
		return go;
	}

	public static T Get<T>() where T : MonoBehaviour { return (T)roots.First(r => r is T); }

	/// <summary>Fills every root script, then forgets them: called once per scene build.</summary>
	public static void FillScene()
	{
		foreach (MonoBehaviour mb in roots.ToArray()) Fill(mb, false);
		roots.Clear();
	}

	/// <summary>A prefab: an object kept out of the scene, filled the same way.</summary>
	public static GameObject Prefab(string name, params Type[] scripts)
	{
		return EngineLoop.Asset(() =>
		{
			GameObject go = new GameObject(name);
			foreach (Type t in scripts)
			{
				Component c = go.AddComponent(t);
				if (c is MonoBehaviour) Fill((MonoBehaviour)c, true);
			}
			return go;
		});
	}

	/// <summary>A prefab of one script on a UI object: setup places what the code expects before the
	/// rest is filled.</summary>
	public static T Prefab<T>(string name, Action<T> setup) where T : MonoBehaviour
	{
		return EngineLoop.Asset(() =>
		{
			T script = new GameObject(name, typeof(RectTransform)).AddComponent<T>();
			setup(script);
			Fill(script, true);
			return script;
		});
	}

	/// <summary>A button that plays its own animation, on one child object.</summary>
	public static Animation AnimatedButton(Component owner, string name, out Button button)
	{
		GameObject go = Child(name, owner.transform);
		button = go.AddComponent<Button>();
		Animation animation = go.AddComponent<Animation>();
		animation.clip = new AnimationClip { name = name };
		return animation;
	}

	static IEnumerable<FieldInfo> Serialized(Type type)
	{
		for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(HideInInspector), true))
					yield return f;
	}

	static bool IsGameScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(MonoBehaviour).Assembly; }

	public static void Fill(MonoBehaviour mb, bool inPrefab)
	{
		foreach (FieldInfo f in Serialized(mb.GetType()))
		{
			if (Empty.Contains(mb.GetType().Name + "." + f.Name)) continue;
			Type type = f.FieldType;
			object value = f.GetValue(mb);
			if (typeof(UnityEngine.Object).IsAssignableFrom(type))
			{
				if (value as UnityEngine.Object != null) continue;
				f.SetValue(mb, Make(type, f.Name, mb.transform, inPrefab));
			}
			else if (type.IsArray && (value == null || ((Array)value).Length == 0))
			{
				Type element = type.GetElementType();
				if (!typeof(UnityEngine.Object).IsAssignableFrom(element) && !element.IsPrimitive) continue;
				int length;
				if (!Lengths.TryGetValue(mb.GetType().Name + "." + f.Name, out length)) length = DefaultLength;
				Array array = Array.CreateInstance(element, length);
				if (!element.IsPrimitive)
					for (int i = 0; i < length; i++) array.SetValue(Make(element, f.Name + i, mb.transform, inPrefab), i);
				f.SetValue(mb, array);
			}
		}
	}

	/// <summary>A blank placeholder of a type: scripts of the scene are linked, components sit on a
	/// new child object, assets are blank and named after the field.</summary>
	static object Make(Type type, string name, Transform parent, bool inPrefab)
	{
		if (IsGameScript(type))
		{
			if (inPrefab) return null;
			MonoBehaviour root = roots.FirstOrDefault(r => type.IsInstanceOfType(r));
			if (root != null || SceneScripts.Contains(type)) return root;
		}
		if (type == typeof(GameObject)) return Child(name, parent);
		if (typeof(Component).IsAssignableFrom(type))
		{
			GameObject child = Child(name, parent);
			if (type == typeof(Transform)) return child.transform;
			Component c = child.AddComponent(type);
			if (c is Animation) ((Animation)c).clip = new AnimationClip { name = name };
			if (c is MonoBehaviour && IsGameScript(type)) Fill((MonoBehaviour)c, inPrefab);
			return c;
		}
		if (type == typeof(UnityEngine.Object) || type.IsAbstract) return null;
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
		asset.name = name;
		return asset;
	}

	public static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go;
	}
}
