// Stand-in for the Soomla store: catalog, balances, purchases and store events. Written from its callers, not Soomla's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	// The catalog the game hands to SoomlaStore.Initialize.
	public interface IStoreAssets {
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public static class SoomlaStore {
		public static void Initialize(IStoreAssets storeAssets) {
			StoreInfo.Load(storeAssets);
			StoreEvents.OnSoomlaStoreInitialized();
		}
	}

	public static class StoreInfo {
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		internal static void Load(IStoreAssets storeAssets) {
			items.Clear();
			foreach (VirtualItem item in storeAssets.GetCurrencies()) items[item.ID] = item;
			foreach (VirtualItem item in storeAssets.GetGoods()) items[item.ID] = item;
			foreach (VirtualItem item in storeAssets.GetCurrencyPacks()) items[item.ID] = item;
		}

		public static VirtualItem GetItemByItemId(string itemId) {
			VirtualItem item;
			if (itemId == null || !items.TryGetValue(itemId, out item)) throw new VirtualItemNotFoundException(itemId);
			return item;
		}
	}

	// The balances are written through to the save folder on each change, read back on first use in a launch.
	public static class StoreInventory {
		static Dictionary<string, int> loaded;
		static Dictionary<string, int> balances { get { return loaded ?? (loaded = SaveFolder.Read<int>("balances.json")); } }

		internal static void Unload() { loaded = null; }

		public static int GetItemBalance(string itemId) {
			StoreInfo.GetItemByItemId(itemId);
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		public static void GiveItem(string itemId, int amount) { Change(StoreInfo.GetItemByItemId(itemId), amount); }

		// A market price is always affordable here: the app store decides at BuyItem.
		public static bool CanAfford(string itemId) {
			PurchaseWithVirtualItem price = ((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId)).PurchaseType as PurchaseWithVirtualItem;
			return price == null || GetItemBalance(price.TargetItemId) >= price.Amount;
		}

		public static void BuyItem(string itemId) { BuyItem(itemId, ""); }

		/// <summary>
		/// Billing.Purchase answers at once here, and an unpaid market purchase throws; the real
		/// Soomla store completes a market purchase asynchronously and reports it through its store
		/// events.
		/// </summary>
		public static void BuyItem(string itemId, string payload) {
			PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			PurchaseWithVirtualItem price = item.PurchaseType as PurchaseWithVirtualItem;
			if (price != null) {
				if (GetItemBalance(price.TargetItemId) < price.Amount) throw new InsufficientFundsException(itemId);
				Change(StoreInfo.GetItemByItemId(price.TargetItemId), -price.Amount);
			} else if (!Billing.Purchase(((PurchaseWithMarket)item.PurchaseType).MarketItem)) {
				throw new Exception("The purchase of " + itemId + " was not paid");
			}
			Change(item, 1);
			StoreEvents.OnItemPurchased(item, payload);
		}

		// A pack gives its currency; a lifetime good stays at most 1; goods raise OnGoodBalanceChanged.
		static void Change(VirtualItem item, int amount) {
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) {
				Change(StoreInfo.GetItemByItemId(pack.CurrencyItemId), pack.CurrencyAmount * amount);
				return;
			}
			int old = GetItemBalance(item.ID);
			int balance = old + amount;
			if (item is LifetimeVG && balance > 1) balance = 1;
			balances[item.ID] = balance;
			SaveFolder.Write("balances.json", balances);
			if (item is VirtualGood) StoreEvents.OnGoodBalanceChanged((VirtualGood)item, balance, balance - old);
		}
	}

	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized = delegate {};
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate {};
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate {};
		public static Action OnRestoreTransactionsStarted = delegate {};
		public static Action<bool> OnRestoreTransactionsFinished = delegate {};

		internal static void Clear() {
			OnSoomlaStoreInitialized = delegate {};
			OnGoodBalanceChanged = delegate {};
			OnItemPurchased = delegate {};
			OnRestoreTransactionsStarted = delegate {};
			OnRestoreTransactionsFinished = delegate {};
		}
	}
}
