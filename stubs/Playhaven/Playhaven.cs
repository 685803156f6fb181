// Stand-in for the Playhaven SDK (cross-promotion content): a service that records the content
// it is asked for, logs it and shows none.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Playhaven
{
	public static readonly List<string> Requests = new List<string>();
	static void Ask(string what) { Requests.Add(what); Debug.Log("Playhaven." + what); }
	public static void init(string token, string secret, Action onInit) { Ask("init"); }
	public static void requestAppOpen() { Ask("requestAppOpen"); }
	public static void sendContentRequest(string placement, bool showsOverlayImmediately, bool isAnimated, Action onDismiss)
	{
		Ask("content " + placement);
	}
}
