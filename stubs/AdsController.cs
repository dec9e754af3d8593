// Stand-in for the ads controller (banner and interstitial networks), not its code: requests are written to the log,
// nothing is shown.
using UnityEngine;

namespace Sole {
	public static class AdsController {
		public enum Provider { AdMod, ChartBoost }

		public static void ShowSmallBanner(Provider provider) { Debug.Log("[ads] banner " + provider); }

		public static void HideSmallBanner() { Debug.Log("[ads] banner hidden"); }

		public static void ShowInterstitial(Provider provider, float delay, bool flag) { Debug.Log("[ads] interstitial " + provider + " after " + delay + "s"); }
	}
}
