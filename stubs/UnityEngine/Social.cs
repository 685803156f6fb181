// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms):
// a game service with no signed-in user. It records and logs what it is asked; sign-in is refused
// unless a test's own call allows it, and nobody signed in is shown no board.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore { long value { get; } string leaderboardID { get; } }
	public interface IAchievement { string id { get; } double percentCompleted { get; } }

	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return authenticated ? "player" : string.Empty; } }
			public string id { get { return authenticated ? "0" : string.Empty; } }
			public void Authenticate(Action<bool> callback)
			{
				SignInRequests++;
				authenticated = AllowSignIn;
				if (callback != null) callback(authenticated);
			}
		}

		static readonly LocalUser user = new LocalUser();
		/// <summary>Only a test's own call sets this; the service refuses sign-in otherwise.</summary>
		public static bool AllowSignIn;
		public static int SignInRequests;
		public static readonly List<string> Shown = new List<string>();
		public static readonly List<KeyValuePair<string, double>> ReportedProgress = new List<KeyValuePair<string, double>>();
		public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

		public static ILocalUser localUser { get { return user; } }
		public static void ShowAchievementsUI() { Show("achievements"); }
		public static void ShowLeaderboardUI() { Show("leaderboard"); }
		static void Show(string board)
		{
			Debug.Log("Social.Show " + board + (user.authenticated ? "" : ": nobody signed in, none shown"));
			if (user.authenticated) Shown.Add(board);
		}
		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (user.authenticated) ReportedProgress.Add(new KeyValuePair<string, double>(id, progress));
			if (callback != null) callback(user.authenticated);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) ReportedScores.Add(new KeyValuePair<string, long>(board, score));
			if (callback != null) callback(user.authenticated);
		}
	}

	/// <summary>The Android plugin bridge: records and logs each call with its arguments; a call
	/// with a result answers the type's default, as a plugin that is not there would leave it.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> Calls = new List<string>();
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Record("<init>", args); }
		void Record(string method, object[] args)
		{
			Calls.Add(className + "." + method + "(" + string.Join(", ", args) + ")");
			Debug.Log("AndroidJavaObject " + Calls[Calls.Count - 1]);
		}
		public void Call(string method, params object[] args) { Record(method, args); }
		public T Call<T>(string method, params object[] args) { Record(method, args); return default(T); }
		public void CallStatic(string method, params object[] args) { Record(method, args); }
		public T CallStatic<T>(string method, params object[] args) { Record(method, args); return default(T); }
		public void Dispose() { }
	}
}
