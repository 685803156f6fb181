// Stand-in for the GameAnalytics SDK: an analytics service that records the events it is sent.
using System.Collections.Generic;

public static class GA_User
{
	public enum Gender { Unknown, Male, Female }
}

public static class GA
{
	public static readonly List<string> Events = new List<string>();

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName, float value) { Events.Add(eventName + "=" + value); }
		}
		public static class User
		{
			public static void NewUser(GA_User.Gender gender, int? birthYear, int? friendCount) { Events.Add("NewUser"); }
		}
	}

	public static class SettingsGA
	{
		public static string CustomUserID { get; private set; }
		public static void SetCustomUserID(string id) { CustomUserID = id; }
	}
}
