/*
 * Spawns a smoke effect where a dead enemy lands on the ground.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<EnemyScript>())
        {
            // Smoke appears only for objects with EnemyScript and HealthScript that are tagged
            // "Enemy" and already dead. It is placed at the first contact point with z set to -5
            // so it draws in front.
            if (collision.gameObject.GetComponent<HealthScript>() && collision.gameObject.tag == "Enemy" && collision.gameObject.GetComponent<HealthScript>().isDead == true)
            {
                ContactPoint2D contact = collision.contacts[0];
                Vector3 pos = new Vector3(contact.point.x, contact.point.y, -5f);

                Instantiate(Resources.Load("Prefaps/Smoke"), pos, this.transform.localRotation);
            }


        }
    }


	
	

}
