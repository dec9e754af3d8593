// Stand-in for the Soomla core library: key-value storage, logging and the reset the host uses. Written from its callers, not Soomla's code.
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Soomla.Profile;

namespace Soomla {
	// Written through to the save folder on each change, read back on first use in a launch.
	public static class KeyValueStorage {
		static Dictionary<string, string> loaded;
		static Dictionary<string, string> values { get { return loaded ?? (loaded = SaveFolder.Read<string>("KeyValueStorage.json")); } }

		// null for a key never set
		public static string GetValue(string key) {
			string value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		public static void SetValue(string key, string value) {
			values[key] = value;
			SaveFolder.Write("KeyValueStorage.json", values);
		}

		internal static void Unload() { loaded = null; }
	}

	public static class SoomlaUtils {
		public static void LogDebug(string tag, string message) { Debug.Log(tag + " " + message); }
	}

	// Host.Reset calls this between runs: the next use reads the save folder Host.Reset names.
	internal static class SoomlaReset {
		internal static void All() {
			KeyValueStorage.Unload();
			StoreInventory.Unload();
			StoreInfo.items.Clear();
			StoreEvents.Clear();
			ProfileEvents.Clear();
			Billing.SetPaid(false);
		}
	}
}
