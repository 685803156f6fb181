// Stand-in for the Everyplay SDK (game video recording): a recorder that keeps whether it is
// recording and logs what it is asked; no video is made.
using UnityEngine;

public static class Everyplay
{
	static bool recording;

	public static bool IsRecording() { return recording; }
	public static void StartRecording() { recording = true; Debug.Log("Everyplay.StartRecording"); }
	public static void StopRecording() { recording = false; Debug.Log("Everyplay.StopRecording"); }
	public static void SetMetadata(string key, object value) { Debug.Log("Everyplay.SetMetadata " + key + " " + value); }
	public static void PlayLastRecording() { Debug.Log("Everyplay.PlayLastRecording"); }
	public static void Show() { Debug.Log("Everyplay.Show"); }
}
