/*
 * At Start, shows the market price of the currency pack named by ItemID on "BuyBtnUSD/Text" in
 * dollars with two decimals, for example 1.5 becomes "$ 1.50". The item must be a
 * VirtualCurrencyPack sold through the market.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class ItemMarket : MonoBehaviour {
	public string ItemID;
	GameObject PriceText;
	// Use this for initialization
	void Start () {
		PriceText = transform.Find ("BuyBtnUSD/Text").gameObject;
		VirtualCurrencyPack vcp = (VirtualCurrencyPack)StoreInfo.GetItemByItemId (ItemID);
		PurchaseWithMarket pwm = (PurchaseWithMarket)vcp.PurchaseType;
		double priceOfMarket = pwm.MarketItem.Price;
		PriceText.GetComponent<Text> ().text = "$ " + priceOfMarket.ToString ("F2");
	}
	// Update is called once per frame
	void Update () {
	}
}
