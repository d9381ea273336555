// Ad stand-in for Unity Ads (UnityEngine.Advertisements): no ad is fetched or shown. An ad is
// ready and a shown ad ends Finished; tests may set readiness and the result.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool ready = true;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady (string placementId = null) { return ready; }

		public static void Show (string placementId = null, ShowOptions showOptions = null) {
			Debug.Log ("Ad " + placementId + ": " + result);
			if (showOptions != null) {
				showOptions.resultCallback (result);
			}
		}
	}
}
