// Stand-in for the Soomla store's item and price types: the shapes the game's catalog is built from. Written from its callers, not Soomla's code.
using System;

namespace Soomla.Store {
	public abstract class VirtualItem {
		public string Name;
		public string Description;
		public string ID;

		protected VirtualItem(string name, string description, string itemId) {
			Name = name;
			Description = description;
			ID = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {}
	}

	public abstract class PurchaseType {}

	// Paid with a balance of another item (a currency).
	public class PurchaseWithVirtualItem : PurchaseType {
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount) {
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}

	public class MarketItem {
		public string ProductId;
		public double Price;

		public MarketItem(string productId, double price) {
			ProductId = productId;
			Price = price;
		}
	}

	// Paid with real money through the app store (see Billing).
	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) { MarketItem = new MarketItem(productId, price); }
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {}
	}

	public class SingleUseVG : VirtualGood {
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {}
	}

	// Owned or not: the balance is at most 1.
	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {}
	}

	// Giving one pack gives CurrencyAmount of the currency CurrencyItemId.
	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualItemNotFoundException : Exception {
		public VirtualItemNotFoundException(string itemId) : base("No store item with id " + itemId) {}
	}

	public class InsufficientFundsException : Exception {
		public InsufficientFundsException(string itemId) : base("Not enough funds to buy " + itemId) {}
	}
}
