using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>As at a fresh launch for each test: the game's and the stand-ins' statics as at launch,
/// a fresh engine and an empty storage folder.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string storage = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		EngineLoop.Reset();
		Relaunch();
		Directory.CreateDirectory(storage);
		Application.persistentDataPath = storage;
		Application.dataPath = storage;
	}

	static Dictionary<FieldInfo, object> launch;

	/// <summary>What a restart does to the game: every static of the game and the stand-ins back
	/// to its launch value (the storage folder stays).</summary>
	protected static void Relaunch()
	{
		string keep = Application.persistentDataPath, data = Application.dataPath;
		if (launch == null)
		{
			launch = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in Statics()) launch[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> p in launch)
		{
			if (!p.Key.IsInitOnly) p.Key.SetValue(null, Copy(p.Value));
			else if (p.Value is Array) Array.Copy((Array)p.Value, (Array)p.Key.GetValue(null), ((Array)p.Value).Length);
			else if (p.Value is IList)
			{
				IList live = (IList)p.Key.GetValue(null);
				live.Clear();
				foreach (object o in (IList)p.Value) live.Add(o);
			}
			else if (p.Value is IDictionary)
			{
				IDictionary live = (IDictionary)p.Key.GetValue(null);
				live.Clear();
				foreach (DictionaryEntry e in (IDictionary)p.Value) live[e.Key] = e.Value;
			}
		}
		Debug.Sink = Environment.GetEnvironmentVariable("GAME_TEST_LOG") != null ? (Action<string>)Console.WriteLine : null;
		Application.persistentDataPath = keep;
		Application.dataPath = data;
	}

	static IEnumerable<FieldInfo> Statics()
	{
		foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(EngineLoop).Assembly })
			foreach (Type t in a.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) yield return f;
	}

	static object Copy(object v)
	{
		if (v is Array) return ((Array)v).Clone();
		if ((v is IList || v is IDictionary) && v.GetType().IsGenericType)
		{
			object copy = Activator.CreateInstance(v.GetType());
			if (v is IList) foreach (object o in (IList)v) ((IList)copy).Add(o);
			else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)copy)[e.Key] = e.Value;
			return copy;
		}
		return v;
	}

	/// <summary>Runs frames until the condition holds; false when it never does.</summary>
	protected static bool RunUntil(Func<bool> done, int maxFrames = 900)
	{
		for (int i = 0; i < maxFrames && !done(); i++) EngineLoop.Frame();
		return done();
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(storage, true); } catch (IOException) { }
	}
}
