// Stand-in for the Heyzap ad service's SDK, with no ad network: a fetch reports "available" a
// frame later, as the SDK's callback does, and show prints that a blank ad was shown.
using UnityEngine;

namespace Heyzap {
	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options) {
		}
	}

	public static class HZInterstitialAd {
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;

		public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void fetch() {
			Engine.Later(() => Report("available"));
		}

		public static void show() {
			Debug.Log("ad: a blank interstitial was shown");
			Report("show");
			Report("hide");
		}

		static void Report(string adState) {
			if(listener != null)
				listener(adState, "");
		}
	}

	public static class HZIncentivizedAd {
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;

		public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void fetch() {
			Engine.Later(() => {
				if(listener != null)
					listener("available", "");
			});
		}
	}
}
