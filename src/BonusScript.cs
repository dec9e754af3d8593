/*
 * Pays out a bonus pickup as soon as it spawns. It plays the Effect, kicks itself upward with a
 * random force of 200 to 300, adds value to currency or to the default player's HP, plays a sound,
 * and destroys itself after five seconds.
 */
using UnityEngine;

public class BonusScript : MonoBehaviour {
	public bool isCoinBonus =true;
	public bool isHeartBonus;
	public int value=1;
	public GameObject Effect;
	// Use this for initialization
	void Start () {
		if (isCoinBonus) {
			Instantiate (Effect, transform.position, Effect.transform.localRotation);
			Vector2 force = new Vector2 (Random.Range (-10, 10), Random.Range (200, 300));
			GetComponent<Rigidbody2D> ().AddForce (force);
			Sole.Useful.AddCurrency (value);
			Destroy (gameObject, 5);
			SoundController.PlaySound(soundsGame.coin);
		}
		// The two flags are checked separately, so an object with both set pays both rewards and
		// spawns two effects.
		if (isHeartBonus) {
			Instantiate (Effect, transform.position, Effect.transform.localRotation);
			Vector2 force = new Vector2 (Random.Range (-10, 10), Random.Range (200, 300));
			GetComponent<Rigidbody2D> ().AddForce (force);
			Sole.Useful.AddHP (Sole.Useful.PlayerDefault(), value);
			Destroy (gameObject, 5);
			SoundController.PlaySound(soundsGame.getlife);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
