using UnityEngine;

/// <summary>
/// Makes the selected character at this object's position. In a level it makes the player in
/// Awake, before other scripts look for it; in the store it shows the character with its scripts
/// off.
/// </summary>
public class SetupCharacter : MonoBehaviour {
	public bool turnOffScripts;
	private GameObject character;

	void Awake () {
		SetupMainCharacter ();
		if (turnOffScripts) {
			turnOffScriptOnCharacter ();
		}
	}

	// A variant id like "Character1_B" uses the "Character1" prefab.
	public void SetupMainCharacter () {
		string baseId = PlayerPrefs.GetString ("SelectedCharacter");
		if (baseId.EndsWith ("_B") || baseId.EndsWith ("_C")) {
			baseId = baseId.Substring (0, baseId.Length - 2);
		}
		character = (GameObject)Instantiate (Resources.Load ("Characters/" + baseId), transform.position, transform.rotation);
		PlayerPrefs.SetString ("BASEDCHARACTER", baseId);
	}

	// Leaves the character standing still, for a picker.
	public void turnOffScriptOnCharacter () {
		character.GetComponent<PlayerBehaviour> ().enabled = false;
		character.GetComponent<HealthScript> ().enabled = false;
		character.GetComponent<ScrollingScript> ().enabled = false;
		Rigidbody2D rb = character.GetComponent<Rigidbody2D> ();
		rb.isKinematic = true;
		rb.velocity = Vector2.zero;
	}
}
