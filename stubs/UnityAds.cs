// Stand-in for Unity Ads (UnityEngine.Advertisements), a service not rebuilt here: always initialized and ready, and as no ad is watched, Show answers Skipped.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// Only a test's own call sets another result.
		internal static ShowResult result = ShowResult.Skipped;

		public static bool isInitialized { get { return true; } }

		public static bool IsReady (string placementId) { return true; }

		public static void Show (string placementId, ShowOptions options) {
			options.resultCallback?.Invoke (result);
		}
	}
}
