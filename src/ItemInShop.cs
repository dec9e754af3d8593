/*
 * Runs one shop entry. On Start it looks up the Soomla item named by IDNumber, fills in the
 * entry's name, price text and price icon, and wires the button by how the item is paid for. Items
 * paid in virtual currency open a detail popup (DetailBoxShow), whose buy button calls BuyItem.
 * Items paid through the market call BuyGemPack directly. Start sets name, description, priceOfVG
 * and iconPurchaseType once, and the popup, BuyItem and the shortage message read them later.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.Analytics;
public class ItemInShop : MonoBehaviour {
	/// <summary>
	/// Picks the price icon child to show: Gold shows "Currency", Gem shows "Gem", and None hides
	/// both.
	/// </summary>
	private enum IconPurchaseType{None, Gold, Gem};
	/// <summary>
	/// Set in the inspector. Start casts the store item to VirtualGood or VirtualCurrencyPack
	/// according to this value, so it must match the item's real class.
	/// </summary>
	public enum ItemType{VirtualCurrencyPack, SingleUseVG, SingleUsePackVG, LifeTimeVG};
	public ItemType itemType = ItemType.LifeTimeVG;

	private string name;
	private IconPurchaseType iconPurchaseType;

	public PurchasableVirtualItem purchaseType; // Soomla
	public string IDNumber = "Item ID";
	private string description;

	private int Gold;
	private int priceOfVG;
	/// <summary>
	/// BuyItem reads this only when requireOtherItem is true, and then refuses the purchase until
	/// this item's balance is at least 1.
	/// </summary>
	public string needToBuyID = string.Empty;

	private GameObject BuyBtn;
	private GameObject PriceText;
	private GameObject NameText;
	private GameObject PriceIcon;
	private GameObject Selected;

	public bool requireOtherItem = false;

	void Start () {
		// Start expects this object to have a Button and the children "Price/Text", "Price/Icon"
		// and "Name".
		BuyBtn = this.gameObject;
		PriceText = transform.Find ("Price/Text").gameObject;
		PriceIcon = transform.Find ("Price/Icon").gameObject;
		NameText = transform.Find ("Name").gameObject;

		// Grants Character0 when its balance is 0 and sets its PlayerPrefs flag. Every entry runs
		// this check, but once the balance is 1 it is skipped.
		if (StoreInventory.GetItemBalance ("Character0") == 0)
		{
			PlayerPrefs.SetString ("Character0", "true");
			StoreInventory.GiveItem ("Character0", 1);

		}


		// The branch depends on the exact runtime type of PurchaseType, compared with GetType. A
		// subclass of either purchase type matches neither branch and leaves name, price and icon
		// type at their defaults.
		purchaseType = (PurchasableVirtualItem)StoreInfo.GetItemByItemId (IDNumber);
		if (purchaseType.PurchaseType.GetType () == typeof(PurchaseWithVirtualItem)) {
			if (itemType == ItemType.LifeTimeVG || itemType == ItemType.SingleUseVG || itemType == ItemType.SingleUsePackVG) {
				VirtualGood vg = (VirtualGood)StoreInfo.GetItemByItemId (IDNumber);
				PurchaseWithVirtualItem pwvi = (PurchaseWithVirtualItem)vg.PurchaseType;
				priceOfVG = pwvi.Amount;
				PriceText.GetComponent<Text> ().text = priceOfVG.ToString ();
				name = vg.Name;
				// The target currency ID decides the icon. Any currency other than these two
				// leaves the icon hidden.
				if (pwvi.TargetItemId == "game_currency_id") {
					iconPurchaseType = IconPurchaseType.Gold;
				} else if (pwvi.TargetItemId == "game_gem_id") {
					iconPurchaseType = IconPurchaseType.Gem;
				} else {
					iconPurchaseType = IconPurchaseType.None;
				}
				
				description = vg.Description;
				// A lifetime good that is already owned goes straight to the Bought state and gets
				// no popup listener.
				if (itemType == ItemType.LifeTimeVG && StoreInventory.GetItemBalance (IDNumber) > 0) {
					ChangeStatus ();
				} else {
					BuyBtn.GetComponent<Button> ().onClick.AddListener (delegate {
						DetailBoxShow ();
					});
				}
			} else if (itemType == ItemType.VirtualCurrencyPack) { //là gói vật phẩm
				VirtualCurrencyPack vcp = (VirtualCurrencyPack)StoreInfo.GetItemByItemId (IDNumber);
				PurchaseWithVirtualItem pwvi = (PurchaseWithVirtualItem)vcp.PurchaseType;
				priceOfVG = pwvi.Amount;
				name = vcp.Name;
				PriceText.GetComponent<Text> ().text = priceOfVG.ToString ();
				description = vcp.Description;	
				BuyBtn.GetComponent<Button> ().onClick.AddListener (delegate {
					DetailBoxShow ();
				});
				if (pwvi.TargetItemId == "game_currency_id") {
					iconPurchaseType = IconPurchaseType.Gold;
				} else if (pwvi.TargetItemId == "game_gem_id") {
					iconPurchaseType = IconPurchaseType.Gem;
				} else {
					iconPurchaseType = IconPurchaseType.None;
				}
			}
        }
		else if(purchaseType.PurchaseType.GetType () == typeof(PurchaseWithMarket))
		{
			// Market-paid items are cast as currency packs. The price shows in dollars with two
			// decimals, for example 0.99 becomes "$ 0.99".
			VirtualCurrencyPack vcp = (VirtualCurrencyPack)StoreInfo.GetItemByItemId (IDNumber);
			PurchaseWithMarket pwm = (PurchaseWithMarket)vcp.PurchaseType;
			double priceOfMarket = pwm.MarketItem.Price;
			PriceText.GetComponent<Text> ().text = "$ " + priceOfMarket.ToString ("F2");
			BuyBtn.GetComponent<Button> ().onClick.AddListener (delegate {
				BuyGemPack ();
			});
			name = vcp.Name;
			description = vcp.Description;	
			// Market prices have no icon, so the text is centred and its left offset set to 0 to
			// take the icon's space.
			PriceText.GetComponent<Text> ().alignment= TextAnchor.MiddleCenter;
			PriceText.GetComponent<RectTransform>().offsetMin = new Vector2(0,PriceText.GetComponent<RectTransform>().offsetMin.y);
			iconPurchaseType = IconPurchaseType.None;
		}
		NameText.GetComponent<Text> ().text = name;//Nếu dòng này bi lổi thì tức là không find được trong Store Game Definition
		if (iconPurchaseType == IconPurchaseType.Gold) {
			PriceIcon.transform.Find ("Currency").gameObject.SetActive (true);
			PriceIcon.transform.Find ("Gem").gameObject.SetActive (false);
		} else if (iconPurchaseType == IconPurchaseType.Gem) {
			PriceIcon.transform.Find ("Currency").gameObject.SetActive (false);
			PriceIcon.transform.Find ("Gem").gameObject.SetActive (true);
		} else {
			PriceIcon.transform.Find ("Currency").gameObject.SetActive (false);
			PriceIcon.transform.Find ("Gem").gameObject.SetActive (false);
		}
    }

	// Update is called once per frame
	void Update () {
	}

	private static UnityAction ub;
	private void DetailBoxShow(){
		// Each call creates a new popup from the Resources prefab under "CanvasShop". Passing
		// false to SetParent keeps the prefab's local layout.
		GameObject iconItemDetail = (GameObject)Resources.Load("Prefaps/DetailItemPopUp");
		GameObject canvasShop = GameObject.Find ("CanvasShop");
		GameObject newDetailBox = GameObject.Instantiate(iconItemDetail, iconItemDetail.transform.position, iconItemDetail.transform.rotation);
		newDetailBox.transform.SetParent(canvasShop.transform, false);

		// The popup's buy button calls back into this entry's BuyItem.
		newDetailBox.transform.Find("Box/BuyBtn").GetComponent<Button>().onClick.AddListener(delegate {
			BuyItem();	
		});

		// The avatar sprite is loaded from Resources by the item ID, so the sprite must be named
		// after the ID.
		Sprite sprt = Resources.Load<Sprite>("Avatar/"+IDNumber);
		GameObject itemAvatar = newDetailBox.transform.Find("Box/Avatar").gameObject;
		itemAvatar.GetComponent<Image>().sprite = sprt;

		// The name comes from the entry's own Name label, which Start filled from the store item.
		string itemAvatarName = gameObject.transform.Find ("Name").GetComponent<Text> ().text;
		Text txtItemAvaName = newDetailBox.transform.Find("Box/Info/Name").GetComponent<Text>();
		txtItemAvaName.text = itemAvatarName;

		Text txtItemAvaDes = newDetailBox.transform.Find("Box/Info/Des").GetComponent<Text>();
		txtItemAvaDes.text = description;

		Text txtItemPriceText = newDetailBox.transform.Find("Box/Price/Text").GetComponent<Text>();
		txtItemPriceText.text = priceOfVG.ToString();
		if (iconPurchaseType == IconPurchaseType.Gold) {
			newDetailBox.transform.Find ("Box/Price/Icon/Currency").gameObject.SetActive(true);
			newDetailBox.transform.Find ("Box/Price/Icon/Gem").gameObject.SetActive(false);
		} else if (iconPurchaseType == IconPurchaseType.Gem) {
			newDetailBox.transform.Find ("Box/Price/Icon/Currency").gameObject.SetActive(false);
			newDetailBox.transform.Find ("Box/Price/Icon/Gem").gameObject.SetActive(true);
		} else {
			newDetailBox.transform.Find ("Box/Price/Icon/Currency").gameObject.SetActive(false);
			newDetailBox.transform.Find ("Box/Price/Icon/Gem").gameObject.SetActive(false);
		}
	}
	public void BuyItem(){
        if (requireOtherItem && StoreInventory.GetItemBalance(needToBuyID) < 1)
        {
            VirtualGood vg = (VirtualGood)StoreInfo.GetItemByItemId(needToBuyID);
            Sole.GlobalCanvas.MessageBoxShow("You need to buy [" + vg.Name + "] first");
            return;
        }
		// When the item cannot be afforded, DontEnoughToPurchase reports which currency is short.
		if (StoreInventory.CanAfford (IDNumber)) {
			try {
				// An exception from the purchase is caught and shown in a message box. The flag,
				// status change and analytics below run only after BuyItem returns normally.
				StoreInventory.BuyItem (IDNumber, name);
				Debug.Log ("==============================================" + StoreInventory.GetItemBalance ("SpringItem") + "+++" );
				PlayerPrefs.SetString (IDNumber, "true");
				// Only lifetime goods switch to Bought and close the box. Single-use goods and
				// packs stay buyable.
				if (itemType == ItemType.LifeTimeVG) {
					ChangeStatus ();
					Sole.GlobalCanvas.CloseBox ();
				}
				PlayerPrefs.Save ();
				if (GoogleAnalytics.instance) {
					GoogleAnalytics.instance.LogScreen ("user buy item in shop:" + name);
				}
				Analytics.CustomEvent("UserBuyItemInShop", new Dictionary<string, object>
				{
					{"UserBuyItemInShop-t","user buy item in shop:" + name },
				});
			} catch (System.Exception message) {
				Debug.Log ("SOOMLA/UNITY" + message.Message);
				Sole.GlobalCanvas.MessageBoxShow ("SOOMLA/UNITY" + message.Message);
			}
		} else {
			DontEnoughToPurchase ();
		}
	}
	/// <summary>
	/// Hides the icon, shows "Bought", and replaces every click listener with a message, so the
	/// popup can no longer be opened from this entry.
	/// </summary>
	private void ChangeStatus(){
		PriceIcon.SetActive (false);
		PriceText.GetComponent<Text> ().text = "Bought";
		PriceText.GetComponent<Text> ().alignment= TextAnchor.MiddleCenter;
		PriceText.GetComponent<RectTransform>().offsetMin = new Vector2(0,PriceText.GetComponent<RectTransform>().offsetMin.y);
		BuyBtn.GetComponent<Button> ().onClick.RemoveAllListeners ();
		BuyBtn.GetComponent<Button> ().onClick.AddListener (delegate {
			Sole.GlobalCanvas.MessageBoxShow ("You have bought this Item already");
		});
	}
	private void DontEnoughToPurchase(){
		// An item of type None gets no message.
		if (iconPurchaseType == IconPurchaseType.Gold) {
			Sole.GlobalCanvas.MessageBoxShow ("You dont' have enough Gold");
		} else if (iconPurchaseType == IconPurchaseType.Gem) {
			Sole.GlobalCanvas.MessageBoxShow ("You dont' have enough Gem");
		}
	}

	public void FreeItem()
	{
	}

	public void FreeItemByLikeFaceBook()
	{

	}

	public void SelectItem(){
		// Only a balance of exactly 1 counts. A balance of 0 or of 2 or more prints the not-bought
		// message.
		if (StoreInventory.GetItemBalance (IDNumber) == 1) {
			PlayerPrefs.SetString ("SelectedItem", IDNumber);
			print ("SelectedItem in STORE :"+ PlayerPrefs.GetString("SelectedItem"));
		} else {
			print ("You have NOT bought this Item, Please Buy");
		}
	}
	public void BuyGemPack(){
		// When CanAfford is false this does nothing. An exception shows a connection message.
		if(StoreInventory.CanAfford (IDNumber)){
			try{
				StoreInventory.BuyItem (IDNumber, name);
			}	catch (System.Exception message){
				Debug.Log ("SOOMLA/UNITY" + message.Message);
				Sole.GlobalCanvas.MessageBoxShow ("Please check connection and try again");
			}
		}
	}
}
