// Stand-in for Unity Ads (not here): always ready; a shown ad ends on a later frame with ShowResult.Finished.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool isSupported { get { return true; } }
		public static bool isShowing { get; private set; }

		// Test hook: nothing showing (a fresh world).
		public static void ResetForTest() {
			isShowing = false;
		}

		public static void Initialize(string gameId, bool testMode) {
		}

		public static bool IsReady() {
			return true;
		}

		public static bool IsReady(string placementId) {
			return true;
		}

		public static void Show(string placementId, ShowOptions options) {
			isShowing = true;
			Engine.Later(() => {
				isShowing = false;
				if (options != null && options.resultCallback != null)
					options.resultCallback(ShowResult.Finished);
			});
		}
	}
}
