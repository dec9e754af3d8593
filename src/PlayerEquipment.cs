using UnityEngine;

/// <summary>
/// On the character's root beside its Animator. Dresses the character in the selected skin.
/// </summary>
public class PlayerEquipment : MonoBehaviour {

	// Each sprite comes from "Skins/" + skin + "/" + the renderer's name; a missing one keeps the
	// current sprite.
	public void CharacterReSkin () {
		string skin = PlayerPrefs.GetString ("SelectedCharacter");
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer> (true)) {
			Sprite sprite = Resources.Load<Sprite> ("Skins/" + skin + "/" + sr.name);
			if (sprite != null) {
				sr.sprite = sprite;
			}
		}
	}
}
