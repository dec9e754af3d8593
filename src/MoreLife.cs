/*
 * Sets up one of two purchase popups, selected by moreHPType, the first time the popup object
 * starts. It reads the price of the MoreLife or MoreHP store item into a label and wires the Yes
 * button to PlayerBehaviour.BuyLife or BuyHP. The life popup also wires End to
 * GameController.GoToGameOver. When autoHide is set, the object hides itself after the wiring, so
 * the listeners are already in place when other code shows it later.
 */
using UnityEngine;
using UnityEngine.UI;
using Sole;
using Soomla.Store;

public class MoreLife : MonoBehaviour {
    public enum MoreHPType {
		isMoreLife =0,
		isMoreHP=1,
	}
	public MoreHPType moreHPType;
	public bool autoHide;
	public GameObject ObjectInherited;
	GameController gameController;
	PlayerBehaviour playerBehaviour;
	// Use this for initialization
	void Start () {
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
		if(moreHPType == MoreHPType.isMoreLife){


            VirtualGood realVirtualItem = (VirtualGood)StoreInfo.GetItemByItemId("MoreLife");
			// The cast requires the store item to be paid with a virtual item. Amount is the price
			// shown to the player.
			PurchaseWithVirtualItem purchaseType = (PurchaseWithVirtualItem)realVirtualItem.PurchaseType;
			int moreLifeCost = purchaseType.Amount;

			transform.Find("WoodPalate/LifeCost").GetComponent<Text>().text=moreLifeCost.ToString();




			Button yesBtn = transform.Find("WoodPalate/Yes").GetComponent<Button>();
			// The lambda reads playerBehaviour only when clicked, so it uses whatever the Start
			// lookup found.
			yesBtn.onClick.AddListener(() => {
				playerBehaviour.BuyLife();
			});

			Button endBtn = transform.Find("WoodPalate/End").GetComponent<Button>();
			endBtn.onClick.AddListener(() => {
				gameController.GoToGameOver();
			});
		}else if(moreHPType == MoreHPType.isMoreHP){
            VirtualGood realVirtualItem = (VirtualGood)StoreInfo.GetItemByItemId("MoreHP");
			PurchaseWithVirtualItem purchaseType = (PurchaseWithVirtualItem)realVirtualItem.PurchaseType;
			int moreHPCost = purchaseType.Amount;

			transform.Find("Group/Yes/HPCost").GetComponent<Text>().text=moreHPCost.ToString();
			Button yesBtn = transform.Find("Group/Yes").GetComponent<Button>();
			yesBtn.onClick.AddListener(() => {
				playerBehaviour.BuyHP();
			});
		}
		// Start runs once per object, so deactivating here after the listeners are added does not
		// make them register twice when the popup is re-enabled.
		if (autoHide) {
			gameObject.SetActive(false);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
