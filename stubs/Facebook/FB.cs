// Stand-in for the Facebook SDK (old FBResult API): a service with no signed-in user. It keeps
// what it is asked; init succeeds, while login, Graph API calls, requests and feed posts answer
// with an error, as the service does for nobody signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public FBResult(string text, string error) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get { return null; } }
}

public static class FB
{
	const string NotSignedIn = "{\"error\":{\"message\":\"An active access token must be used.\",\"type\":\"OAuthException\",\"code\":2500}}";
	public static readonly List<string> Requests = new List<string>();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return string.Empty; } }
	public static string AccessToken { get { return string.Empty; } }
	public static DateTime AccessTokenExpiresAt { get { return DateTime.MinValue; } }

	static void Answer(string request, FacebookDelegate callback)
	{
		Requests.Add(request);
		if (callback != null) callback(new FBResult(NotSignedIn, "not signed in"));
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		Requests.Add("Init");
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}
	/// <summary>
	/// Login never shows a dialog and always answers with the not-signed-in error, so IsLoggedIn
	/// stays false. The real SDK prompts the user and, on success, fills UserId and AccessToken.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback) { Answer("Login " + scope, callback); }
	public static void Logout() { Requests.Add("Logout"); }
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData) { Answer("API " + query, callback); }
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData) { Answer("API " + query, callback); }
	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, string data, string title, FacebookDelegate callback)
	{
		Answer("AppRequest " + message, callback);
	}
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Answer("Feed " + link, callback);
	}
}
