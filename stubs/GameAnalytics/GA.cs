// Stand-in for the GameAnalytics SDK: an analytics service that logs the events it is sent.
using UnityEngine;

public static class GA_User
{
	public enum Gender { Unknown, Male, Female }
}

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName, float value) { Debug.Log("GA.NewEvent " + eventName + " " + value); }
		}
		public static class User
		{
			public static void NewUser(GA_User.Gender gender, int? birthYear, int? friendCount) { Debug.Log("GA.NewUser"); }
		}
	}

	public static class SettingsGA
	{
		public static string CustomUserID { get; private set; }
		public static void SetCustomUserID(string id) { CustomUserID = id; }
	}
}
