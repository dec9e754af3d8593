/*
 * Runs one character or ball tile. A tile is locked unless it is owned or marked defaultItem, and
 * highlighted when it matches the selection saved in PlayerPrefs under "SelectedCharacter" or
 * "SelectedBall". A click saves the selection, then makes every ItemSelect of the same type run
 * AutoCheckSelectItem, so only the chosen tile shows activeSprite and its SubItem child. The
 * selected tile then rebuilds the character (ChangeShirt) or restyles the ball (ChangeBall).
 * ItemToUse tiles get no listener and no lock setup in Start.
 */
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class ItemSelect : MonoBehaviour {
	public string IDNumber;
	private bool isSelected;
	public bool defaultItem;
	public enum ItemType{Character, ItemToUse, Ball };
	public ItemType itemType;
	private GameObject Btn;
	private GameObject Lock;
	public Sprite disapleSprite;
	public Sprite activeSprite;
	private GameObject SubItemWrapper;
	private bool hasSubItems = false;
	void Start () {
		// The SubItem child is optional. hasSubItems guards every later use of SubItemWrapper.
		if(transform.Find("SubItem") != null){
			SubItemWrapper = transform.Find ("SubItem").gameObject;
			hasSubItems = true;
		}
		Btn = this.gameObject;
		Lock = transform.Find ("Lock").gameObject;
		if (itemType == ItemType.Character) {

			Btn.GetComponent<Button> ().onClick.AddListener (delegate {
				SelectThisItem ();
			});
			if (StoreInventory.GetItemBalance (IDNumber) > 0 || defaultItem) {
				Lock.SetActive (false);
			} else {
				Lock.SetActive (true);
			}

			AutoCheckSelectItem ();

		} else if (itemType == ItemType.Ball) {
			Btn.GetComponent<Button> ().onClick.AddListener (delegate {
				SelectThisItem ();
			});
			if (StoreInventory.GetItemBalance (IDNumber) > 0 || defaultItem) {
				Lock.SetActive (false);
			} else {
				Lock.SetActive (true);
			}
			AutoCheckSelectItem ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SelectThisItem(){
		if ((StoreInventory.GetItemBalance (IDNumber) > 0) || defaultItem) {
			if (itemType == ItemType.Character) {
				PlayerPrefs.SetString ("SelectedCharacter", IDNumber);
			} else if (itemType == ItemType.Ball) {
				PlayerPrefs.SetString ("SelectedBall", IDNumber);
			}

			// Refreshes every tile of this type, including this one, so the old selection loses
			// its highlight.
			ItemSelect[] listItem = FindObjectsOfType (typeof(ItemSelect)) as ItemSelect[];
			foreach (ItemSelect itemSelect in listItem) {
				if (itemSelect.itemType == itemType) {
					itemSelect.AutoCheckSelectItem ();
				}		
			}		
		} else if(itemType == ItemType.Character)
        {
			Sole.GlobalCanvas.MessageBoxShow ("You have to buy this player in STORE");
		}
        else if (itemType == ItemType.Ball) {
			Sole.GlobalCanvas.MessageBoxShow ("You have to buy this item in STORE");
		}
	}
	public void AutoCheckSelectItem(){
		if (itemType == ItemType.Character) {

			// A character tile also counts as selected when the saved ID is its own ID plus "_B"
			// or "_C". The rebuild further down runs only on an exact match.
			if (PlayerPrefs.GetString ("SelectedCharacter") == (IDNumber) || 
				PlayerPrefs.GetString ("SelectedCharacter") == (IDNumber + "_B") || 
				PlayerPrefs.GetString ("SelectedCharacter") == (IDNumber + "_C")) {
				if (StoreInventory.GetItemBalance (IDNumber) > 0 || defaultItem) {
					this.gameObject.GetComponent<Image> ().sprite = activeSprite;
					if (hasSubItems) {
						SubItemWrapper.SetActive (true);
					}
				} else {
					// When the selected tile is neither owned nor default, the selection resets to
					// Character0 and this tile's sprite is left unchanged.
					PlayerPrefs.SetString ("SelectedCharacter", "Character0");
				}
			} else {
				this.gameObject.GetComponent<Image> ().sprite = disapleSprite;
				if (hasSubItems) {
					SubItemWrapper.SetActive (false);
				}
			}
				
			if (PlayerPrefs.GetString ("SelectedCharacter") == (IDNumber)) {
				if (StoreInventory.GetItemBalance (IDNumber) > 0 || defaultItem) {
					print ("Change Shirt to" + PlayerPrefs.GetString ("SelectedCharacter"));
					ChangeShirt ();
				}
			}
		} else if (itemType == ItemType.Ball) {
			if (PlayerPrefs.GetString ("SelectedBall") == (IDNumber)) {
				if (StoreInventory.GetItemBalance (IDNumber) > 0 || defaultItem) {
					this.gameObject.GetComponent<Image> ().sprite = activeSprite;
					if (hasSubItems) {
						SubItemWrapper.SetActive (true);
					}
				} else {
					PlayerPrefs.SetString ("SelectedBall", "Ball0");
				}
			} else {
				this.gameObject.GetComponent<Image> ().sprite = disapleSprite;
				if (hasSubItems) {
					SubItemWrapper.SetActive (false);
				}
			}
				
			if (PlayerPrefs.GetString ("SelectedBall") == (IDNumber)) {
				if (StoreInventory.GetItemBalance (IDNumber) > 0 || defaultItem) {
					print ("Change Appearence of ball to" + PlayerPrefs.GetString ("SelectedBall"));
					ChangeBall ();
				}
			}
		}
	}
	public void ChangeShirt(){
		// Destroys the current PlayerEquipment object, has SetupCharacter build the main character
		// and switch off its scripts, then reskins it.
		PlayerEquipment pe = FindObjectOfType (typeof(PlayerEquipment)) as PlayerEquipment;
		Destroy(pe.gameObject);
		print ("Da destroy Char");
		SetupCharacter sc = FindObjectOfType (typeof(SetupCharacter)) as SetupCharacter;
		sc.SetupMainCharacter();
		sc.turnOffScriptOnCharacter();
		print ("Da add Char moi");
		ReSkin ();
	}
	public void ReSkin(){
		PlayerEquipment pe = FindObjectOfType (typeof(PlayerEquipment)) as PlayerEquipment;
		pe.CharacterReSkin ();
		// Random.Range with ints leaves out the upper bound, so randValue is 0 or 1.
		int randValue = Random.Range(0, 2);
		pe.GetComponent<Animator> ().SetTrigger ("skillStart");
		pe.GetComponent<Animator> ().SetInteger ("isSkill", randValue);
		print ("Da reskin" + pe.name);
	}

	public void ChangeBall(){
		// Needs a scene object named "Ball" that has an AutoChangeItem component.
		GameObject ball = GameObject.Find ("Ball");
		AutoChangeItem aci = ball.GetComponent<AutoChangeItem> ();
		aci.ChangeBall ();
		print ("Da change ball");
	}
}
