// Stand-in for the Unity engine (UnityEngine): Time, Application, Screen, Debug, PlayerPrefs,
// Resources, SystemInfo, Handheld and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Unity smooths this value over several frames; here it is the current frame's deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			// This advances by the simulated step rather than the wall clock Unity uses, so it
			// counts frames' dt even when nothing waits.
			realtimeSinceStartup += dt;
		}
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		static readonly List<string> levels = new List<string>();
		/// <summary>The device stand-in: an Android phone on a local network, in the language the
		/// SYSTEM_LANGUAGE variable names (English when unset).</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE") ?? "English", true);
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }

		/// <summary>Storage for saves; the PERSISTENT_DATA_PATH variable or a caller moves it.</summary>
		public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(AppContext.BaseDirectory, "persistent");
		/// <summary>The game's data folder (its Resources are read from here first); DATA_PATH moves it.</summary>
		public static string dataPath = Environment.GetEnvironmentVariable("DATA_PATH") ?? AppContext.BaseDirectory.TrimEnd('/');

		internal static int LevelIndex(string name)
		{
			// Indices follow the order in which names are first asked for, not a build list as in
			// Unity; the first name gets 0.
			if (!levels.Contains(name)) levels.Add(name);
			return levels.IndexOf(name);
		}

		public static void LoadLevel(string name) { EngineLoop.pendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			EngineLoop.pendingScene = name;
			EngineLoop.pendingLoad = new AsyncOperation();
			return EngineLoop.pendingLoad;
		}
		public static void Quit() { EngineLoop.QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				// The value comes from a hash of the machine name, so every run on one host gets
				// the same identifier.
				byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
	}

	public static class Debug
	{
		/// <summary>Where log lines go: standard output unless the host or a test says otherwise.</summary>
		public static Action<string> Sink = Console.WriteLine;
		public static void Log(object message) { Write(message); }
		/// <summary>
		/// Warnings and errors reach the same sink as plain logs with no marker, unlike Unity,
		/// which tags each level.
		/// </summary>
		public static void LogWarning(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		static void Write(object message) { if (Sink != null) Sink(message == null ? "Null" : message.ToString()); }
	}

	/// <summary>Keeps values in a file under persistentDataPath, as the device keeps them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, string>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return values;
			}
		}
		/// <summary>
		/// Every set writes the whole file at once; Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, string v) { Values[key] = v; Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
		public static void SetInt(string key, int v) { Set(key, v.ToString()); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { int v; string s; return Values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : def; }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".xml", ".csv", ".bytes", ".json", ".pzd", ".pzx" };

		static string FindFile(string path)
		{
			foreach (string root in new[] { Path.Combine(Application.dataPath, "Resources"), Path.Combine(AppContext.BaseDirectory, "Resources") })
			{
				string dir = Path.GetDirectoryName(Path.Combine(root, path));
				if (!Directory.Exists(dir)) continue;
				string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
				if (file != null) return file;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type type)
		{
			string file = FindFile(path);
			if (file != null && textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()) && (type == null || type == typeof(TextAsset) || type == typeof(Object)))
			{
				TextAsset t = new TextAsset(File.ReadAllBytes(file));
				t.name = Path.GetFileName(path);
				return t;
			}
			// Missing art, sound, fonts and prefabs are blank placeholders named by their path.
			if (type == null || type == typeof(TextAsset) || type == typeof(Object)) return null;
			if (type == typeof(GameObject)) return EngineLoop.Asset(() => new GameObject(path));
			// Unity returns null for a missing asset; this stub instead makes a blank instance of
			// the asked type.
			Object blank = (Object)Activator.CreateInstance(type);
			blank.name = path;
			return blank;
		}
		/// <summary>
		/// Nothing is unloaded; the operation is returned already finished.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Decode(data); } }

		/// <summary>UTF-8 text without its byte order mark, as Unity reads text.</summary>
		internal static string Decode(byte[] data)
		{
			int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, bom, data.Length - bom);
		}
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			// No movie is played; the call only logs and reports success.
			return true;
		}
	}
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// This attribute does nothing here: AddComponent never adds the required components, unlike
	/// Unity.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
