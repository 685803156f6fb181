using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine and a fresh storage folder for each test.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string storage = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		EngineLoop.Reset();
		Debug.Sink = null;
		Directory.CreateDirectory(storage);
		Application.persistentDataPath = storage;
		Application.dataPath = storage;
	}

	public virtual void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(storage, true); } catch (IOException) { }
	}
}
