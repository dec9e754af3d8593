/*
 * Counts one combo when an enemy that is still alive falls more than one unit behind the player's
 * x. When the player touches the enemy, the combo resets, the enemy moves to layer 9 and a sound
 * plays.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {
	public int enemyDamage = 1;
	private PlayerBehaviour playerBehaviour;
	private HealthScript healthScript;
	private bool comboAdded;
	// Use this for initialization
	void Start () {
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
		if (gameObject.GetComponent<HealthScript> ()) {
			healthScript = gameObject.GetComponent<HealthScript> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The enemy needs a HealthScript, since isDead is read here. comboAdded stops the same
		// enemy from counting twice.
		if (gameObject.transform.position.x < (playerBehaviour.transform.position.x-1f) && healthScript.isDead==false && comboAdded ==false) {
			Sole.GameManager.AddCombo ();
			comboAdded = true;
			Debug.Log ("Combo:"+PlayerPrefs.GetInt ("GAME_COMBO"));
		}
	}

	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.tag == "Player")
		{
			Sole.GameManager.ResetGameCombo ();
			Sole.Useful.SetLayerRecursively (gameObject, 9);

			SoundController.PlaySound(soundsGame.collision);
		}
	}
}
