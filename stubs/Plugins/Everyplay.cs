// Stand-in for Everyplay (the screen recording service): recording state and metadata are kept, and
// a replay prints the last recording.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	static bool recording;
	static float startedAt, lastLength = -1f;
	static Dictionary<string, object> metadata = new Dictionary<string, object> ();

	internal static void Reset ()
	{
		recording = false;
		lastLength = -1f;
		metadata.Clear ();
	}

	/// <summary>This stand-in records on any machine.</summary>
	public static bool IsSupported () { return true; }
	public static bool IsRecordingSupported () { return true; }
	public static void SetLowMemoryDevice (bool state) { }
	public static bool IsRecording () { return recording; }

	public static void StartRecording ()
	{
		recording = true;
		startedAt = Time.time;
		metadata.Clear ();
	}

	public static void StopRecording ()
	{
		if (!recording) return;
		recording = false;
		lastLength = Time.time - startedAt;
	}

	/// <summary>Kept with the recording.</summary>
	public static void SetMetadata (string key, object value) { metadata[key] = value; }

	public static void PlayLastRecording ()
	{
		if (lastLength < 0f) return;
		List<string> pairs = new List<string> ();
		foreach (KeyValuePair<string, object> kv in metadata) pairs.Add (kv.Key + "=" + kv.Value);
		Console.WriteLine ("Everyplay: replaying " + lastLength.ToString ("F1") + " s recording (" + string.Join (", ", pairs) + ")");
	}
}
