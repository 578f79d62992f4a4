// Stand-in for the Everyplay recording and sharing service, not rebuilt here: it records whether it records and the metadata, and sharing "uploads" the last finished recording at once.
using System;
using System.Collections.Generic;

public static class Everyplay {
	public static event Action<int> UploadDidStart;
	public static event Action<int, float> UploadDidProgress;
	public static event Action<int> UploadDidComplete;
	internal static bool recording, recorded;
	internal static Dictionary<string, object> metadata = new Dictionary<string, object> ();
	static int videos;

	public static void StartRecording () {
		recording = true;
	}

	public static void StopRecording () {
		recorded |= recording;
		recording = false;
	}

	public static void SetMetadata (string key, object value) {
		metadata [key] = value;
	}

	public static void ShowSharingModal () {
		if (!recorded)
			return;
		int videoId = ++videos;
		UploadDidStart?.Invoke (videoId);
		UploadDidProgress?.Invoke (videoId, 1f);
		UploadDidComplete?.Invoke (videoId);
	}
}
