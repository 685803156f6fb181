// Stand-in for the Playhaven SDK (cross-promotion content): a service that records the content
// it is asked for and shows none.
using System;
using System.Collections.Generic;

public static class Playhaven
{
	public static readonly List<string> Requests = new List<string>();
	public static void init(string token, string secret, Action onInit) { Requests.Add("init"); }
	public static void requestAppOpen() { Requests.Add("requestAppOpen"); }
	public static void sendContentRequest(string placement, bool showsOverlayImmediately, bool isAnimated, Action onDismiss)
	{
		Requests.Add("content " + placement);
	}
}
