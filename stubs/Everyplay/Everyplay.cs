// Stand-in for the Everyplay SDK (game video recording): a recorder that keeps whether it is
// recording, the metadata set, and what it was asked to show; no video is made.
using System.Collections.Generic;

public static class Everyplay
{
	static bool recording;
	public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();
	public static readonly List<string> Requests = new List<string>();

	public static bool IsRecording() { return recording; }
	public static void StartRecording() { recording = true; Metadata.Clear(); Requests.Add("StartRecording"); }
	public static void StopRecording() { recording = false; Requests.Add("StopRecording"); }
	public static void SetMetadata(string key, object value) { Metadata[key] = value; }
	public static void PlayLastRecording() { Requests.Add("PlayLastRecording"); }
	public static void Show() { Requests.Add("Show"); }
}
