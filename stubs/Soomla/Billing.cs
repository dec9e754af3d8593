// Stand-in for the app store's billing (Google Play / App Store), not any vendor's code. There is no store on this
// machine: every purchase answers unpaid, unless a test's own call to SetPaid(true) makes it pay.
using UnityEngine;

namespace Soomla.Store {
	public static class Billing {
		static bool paid;

		public static void SetPaid(bool value) { paid = value; }

		internal static bool Purchase(MarketItem marketItem) {
			Debug.Log("[billing] " + marketItem.ProductId + " $" + marketItem.Price.ToString("F2") + (paid ? ": paid" : ": not paid"));
			return paid;
		}
	}
}
