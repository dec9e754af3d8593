using UnityEngine;

public class Keeper : MonoBehaviour {
    protected Animator anim;
    // Use this for initialization
    void Start () {
        anim = gameObject.GetComponent<Animator>();
        // The integer range excludes 2, so one of two idle animations, 0 or 1, is picked.
        anim.SetInteger("IdleIndex", Random.Range(0, 2));
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        // isSave is set on contact with a Ball-tagged object and is never reset here.
        if (collision.gameObject.tag == "Ball")
            anim.SetBool("isSave", true);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {        
    }
}
