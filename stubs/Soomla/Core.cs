// Stand-in for the Soomla core library: key-value storage, logging and the reset the host uses. Written from its callers, not Soomla's code.
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Soomla.Profile;

namespace Soomla {
	public static class KeyValueStorage {
		static Dictionary<string, string> values = new Dictionary<string, string>();

		// null for a key never set
		public static string GetValue(string key) {
			string value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		public static void SetValue(string key, string value) { values[key] = value; }

		internal static void Clear() { values.Clear(); }
	}

	public static class SoomlaUtils {
		public static void LogDebug(string tag, string message) { Debug.Log(tag + " " + message); }
	}

	// Host.Reset calls this between runs.
	internal static class SoomlaReset {
		internal static void All() {
			KeyValueStorage.Clear();
			StoreInventory.balances.Clear();
			StoreInfo.items.Clear();
			StoreEvents.Clear();
			ProfileEvents.Clear();
			Billing.SetPaid(false);
		}
	}
}
