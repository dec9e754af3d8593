/*
 * Shows the ball chosen under the PlayerPrefs key "SelectedBall" on this object when it starts.
 * For the Ball type it does this with a sprite loaded from Resources, and for BallDirection with a
 * uniform scale. The None type does nothing. ChangeBall is public, so it can be called again after
 * the selection changes.
 */
using UnityEngine;
using Soomla.Store;

public class AutoChangeItem : MonoBehaviour {
	public enum ItemType { None,Ball,BallDirection}
	public ItemType itemType;
	// Use this for initialization
	void Start () {
		ChangeBall ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ChangeBall()
	{
		if (itemType == ItemType.Ball) {
			string currentBall = PlayerPrefs.GetString ("SelectedBall");
			Debug.Log ("SelectBall=" + currentBall + "|" + StoreInventory.GetItemBalance (currentBall));
			// A balance of -1 or lower falls back to the Ball0 sprite. Otherwise the path is
			// "Avatar/" + id + "Pack", so Ball2 loads Avatar/Ball2Pack.
			if (StoreInventory.GetItemBalance (currentBall) > -1) {			
				Sprite currentBallImage = Resources.Load<Sprite> ("Avatar/" + currentBall + "Pack");
				gameObject.GetComponent<SpriteRenderer> ().sprite = currentBallImage;
				Debug.Log ("currentBallImage.GetComponent<SpriteRenderer> ().sprite" + gameObject.GetComponent<SpriteRenderer> ().sprite);
			} else {
				Sprite currentBallImage = Resources.Load<Sprite> ("Avatar/Ball0Pack");
				gameObject.GetComponent<SpriteRenderer> ().sprite = currentBallImage;
			}
		} else if (itemType == ItemType.BallDirection) {
			string currentBall = PlayerPrefs.GetString ("SelectedBall");
			if (StoreInventory.GetItemBalance (currentBall) > -1) {
				// Ball0 to Ball3 map to x and y scales of 1, 1.2, 1.5 and 2. Any other id leaves
				// the scale as it was, while a balance of -1 or lower resets it to 1.
				if (currentBall == "Ball0") {
					transform.localScale = new Vector3 (1, 1, 1);
				} else {
					if (currentBall == "Ball1") {
						transform.localScale = new Vector3 (1.2f, 1.2f, 1);
					} else {
						if (currentBall == "Ball2") {
							transform.localScale = new Vector3 (1.5f, 1.5f, 1);
						} else {
							if (currentBall == "Ball3") {
								transform.localScale = new Vector3 (2, 2, 1);
							}
						}
					}
				}
			} else {
				transform.localScale = new Vector3 (1, 1, 1);
			}
		}
	}
}
