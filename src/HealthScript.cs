/*
 * Tracks hit points for both the player (isEnemy false) and enemies. Damage subtracts hp, can save
 * it to PlayerPrefs, and at zero or below marks the object dead and stops its movement. It then
 * runs EnemyDead for enemies, or the hurt effect and PlayerDie for the player. Non-lethal damage
 * to the player starts a blinking safe mode in which enemy collisions do no harm. Collisions call
 * Damage: the player takes the enemy's enemyDamage, and an enemy takes the player's damage and can
 * be knocked back.
 */
using UnityEngine;
using System.Collections;


public class HealthScript : MonoBehaviour
{

    
    private PlayerBehaviour playerBehaviour;
    private CameraController cameraController;
    public int hp = 5;
    public bool isEnemy = true;
    public bool isDead;
    public GameObject RootParent;
    public GameObject RigiBodyObject;
    public bool changeAnimation;
    public Transform whichObjectChangeAnimation;
    public string paramAnimationName;
    public bool DieAnimIfPlayerPass = false;
    public float delayDieAnimIfPlayerPass = 2;
    /// <summary>
    /// PlayerPrefs key to which Damage (when saveHPToPlayerPref is set), ResetLife, AddHP and
    /// setupHP write hp.
    /// </summary>
    public string HPPlayerPrefName = "PLAYERHP";

    public int hpOriginal = 2;
	/// <summary>
	/// True while PlayerSafeMode runs; OnCollisionEnter2D ignores enemy hits while it is set.
	/// </summary>
	private bool safeMode = false;
	public bool PushBackIfColission = false;
	public bool deadExplosion = false;
	public bool saveHPToPlayerPref = false;
	private Vector2 ForceCollision = new Vector2 (100, 200);

    private GameObject HurtScreenEffect;
    private GameObject HurtParticle;



    // Use this for initialization
    void Start()
    {
        cameraController = FindObjectOfType(typeof(CameraController)) as CameraController;
        playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;

        if (RootParent == null) { RootParent = this.gameObject; } //If we didn't choose OBJ root, its current OBJ = root
        if (RigiBodyObject == null) { RigiBodyObject = this.gameObject; } //If we didn't choose OBJ Rigi, its current OBJ = this
        

        if (!isEnemy)
        {
            // Looked up only for the player, while still active, and then hidden. The player
            // branch of Damage and PlayerSafeMode show it.
            HurtScreenEffect = GameObject.Find("InGame/Game/Hurt");
            HurtScreenEffect.SetActive(false);
        }

        HurtParticle = (GameObject)Resources.Load("Prefaps/HurtParticle");

    }

    // Update is called once per frame
    void Update()
    {
        // Kills an enemy once the player has passed it by delayDieAnimIfPlayerPass units. With a
        // delay of 2 and the player at x 100, a living root below x 98 takes Damage(hp), which
        // brings hp to exactly 0.
        if (RootParent.transform.position.x < playerBehaviour.transform.position.x - delayDieAnimIfPlayerPass && DieAnimIfPlayerPass == true && isDead == false)
        {
            Damage(hp);
        }
    }


    /// <summary>
    /// Moves the root and all its children to layer 9 and pops the body up, unless the enemy died
    /// by being passed. It then sets the death animation flag. With deadExplosion set, it also
    /// shakes the camera, spawns an explosion and destroys the root.
    /// </summary>
    public void EnemyDead()
    {

		Sole.Useful.SetLayerRecursively (RootParent, 9); //Set all Object + child in the this.Parent, layer RigiBody
		if (RigiBodyObject.GetComponent<Rigidbody2D> () != null && DieAnimIfPlayerPass == false) {
			RigiBodyObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			RigiBodyObject.GetComponent<Rigidbody2D>().AddForce(Vector2.up*300f);
		} //Push enemy up

		if (changeAnimation && whichObjectChangeAnimation.GetComponent<Animator>()) {                                                                                                           
			whichObjectChangeAnimation.GetComponent<Animator>().SetBool (paramAnimationName, true);
		}
		if (deadExplosion) {
			cameraController.Shake (0.07f, 0.001f);
			Instantiate (Resources.Load ("Prefaps/Explosion"), transform.position, transform.localRotation);
			SoundController.PlaySound (soundsGame.boom);
			Destroy (RootParent);
		}
    }

    /// <summary>
    /// Toggles the Character child over 1.6 seconds (six 0.1 s waits, then five 0.2 s waits) and
    /// leaves it visible. It then hides the hurt overlay and ends safe mode.
    /// </summary>
    public IEnumerator PlayerSafeMode()
    {
        safeMode = true;
        HurtScreenEffect.SetActive(true);
        cameraController.Shake(0.04f, 0.04f);
		             
        GameObject Character = transform.Find("Character").gameObject;

        Character.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        Character.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Character.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        Character.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Character.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        Character.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Character.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        Character.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Character.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        Character.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        Character.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        Character.SetActive(true);

        HurtScreenEffect.SetActive(false);
        safeMode = false;
    }

    public void Damage(int damageCount)
    {
        // A negative damageCount adds hp and never starts safe mode.
        hp -= damageCount;
		if(saveHPToPlayerPref){
			PlayerPrefs.SetInt (HPPlayerPrefName, hp);
		}


		if (hp <= 0)
		{
			isDead = true;
			if (RootParent.GetComponent<MoveScript>()){ RootParent.GetComponent<MoveScript>().DeadSpeed();}
			else if (RootParent.GetComponent<ScrollingScript>()){ RootParent.GetComponent<ScrollingScript>().DeadSpeed();}
		

			if (isEnemy)
			{
				EnemyDead();
			}
			else
			{

				HurtScreenEffect.SetActive (true);
				cameraController.Shake (0.04f, 0.04f);

				GetComponent<PlayerBehaviour>().PlayerDie ();
			}
		}else
		{
			if (!isEnemy && damageCount > 0){
				StartSafeMode();
			}
		}


	}

    public void StartSafeMode()
    {
        StartCoroutine(PlayerSafeMode());

    }

    /// <summary>
    /// Restores hpOriginal, revives the object and saves hp. A run reset relies on this write to
    /// set the saved player HP.
    /// </summary>
    public void ResetLife()
    {
		Debug.Log ("hpOriginal=" + hpOriginal);
		hp = hpOriginal;
		isDead = false;

		PlayerPrefs.SetInt (HPPlayerPrefName, hp);
		Debug.Log ("ResetLife------ HP=" + PlayerPrefs.GetInt (HPPlayerPrefName));
    }

    public void AddHP(int moreHp)
    {
        hp += moreHp;
		PlayerPrefs.SetInt (HPPlayerPrefName, hp);
		Debug.Log (PlayerPrefs.GetInt (HPPlayerPrefName));

    }

	public void setupHP(int HowMuchHp){
		hp = HowMuchHp;
		PlayerPrefs.SetInt (HPPlayerPrefName, hp);
		Debug.Log (PlayerPrefs.GetInt (HPPlayerPrefName));
	}

	void OnTriggerEnter2D(Collider2D otherCollider)
	{
	}


    void OnCollisionEnter2D(Collision2D collision)
    {
        // Player - 
        if (!isEnemy)
        {
           
            if (collision.gameObject.tag == "Enemy" && safeMode == false)
            {
                int enemyDamage = collision.gameObject.GetComponent<EnemyScript>().enemyDamage;
                ContactPoint2D contact = collision.contacts[0];
                Vector3 pos = new Vector3(contact.point.x, contact.point.y, -5f);
                Instantiate(HurtParticle, pos, HurtParticle.transform.rotation);
                Damage(enemyDamage);
            }
            
        }
        // Enemy - 
        else
        {
            if (collision.gameObject.tag == "Player")
            {
                int playerDamage = collision.gameObject.GetComponent<PlayerBehaviour>().damage;
                Damage(playerDamage);

				// Knockback takes the body out of kinematic mode and unlocks its rotation. It then
				// rotates the object by -30 degrees on z and pushes it with a force of (100, 200).
				if (PushBackIfColission == true) { 
				
					Debug.Log ("1111111");
					Rigidbody2D rb = RigiBodyObject.GetComponent<Rigidbody2D> ();
					rb.isKinematic = false;
					rb.freezeRotation = false;
					this.transform.Rotate (0, 0, -30);
					rb.AddForce (ForceCollision);

				}
            }

           
        }

    }
}
