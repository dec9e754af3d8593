/*
 * Kills this enemy when it is hit by an Enemy-tagged object whose HealthScript is dead. On contact
 * with the player it plays a hurt sound and disables its Springs point.
 */
using UnityEngine;

public class Enemy_Boy : MonoBehaviour {
	private Springs springPoint;

	// Use this for initialization
	void Start () {
		// SpringsPoint is looked up first as a direct child, then under the character's head bone.
		if (transform.Find ("SpringsPoint")) {
			springPoint = transform.Find ("SpringsPoint").GetComponent<Springs> ();
		} else {
			springPoint = transform.Find ("Character/Body/UpperBody/Head/SpringsPoint").GetComponent<Springs> ();
		}
	}

	void Update()
	{
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		//die when hit
		if (collision.gameObject.tag == "Enemy" && collision.gameObject.GetComponent<HealthScript> () && collision.gameObject.GetComponent<HealthScript> ().isDead) {
			gameObject.GetComponent<Animator> ().SetBool ("isDie", true);
			gameObject.GetComponent<HealthScript> ().EnemyDead ();
		}
		if (collision.gameObject.tag == "Player") {
			SoundController.PlaySound(soundsGame.hurt);
			if (springPoint) {
				springPoint.Disable ();
			}
		}
	}

}
