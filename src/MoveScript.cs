/*
 * Moves a level object along a fixed direction once it has come into camera view, and removes it
 * later. Children start hidden and are switched on the first time the player comes within 16 units
 * on x. After the object's sprite is first seen, the object moves speed times direction per second
 * each frame. It is destroyed when it leaves the view after spawning, when it falls more than 10
 * units behind the player, or when its particle system finishes. Nothing runs unless the game
 * state is INGAME.
 */
using UnityEngine;
using Sole;

public class MoveScript : MonoBehaviour
{
    /// <summary>
    /// Speed gives the size of the motion on each axis and direction gives its sign. They are
    /// multiplied component by component in Update.
    /// </summary>
    public Vector2 speed = new Vector2(10, 10);
    public Vector2 direction = new Vector2(-1, 0);
    public bool randomPositionX;
    public bool randomPositionY;
    public float randomXDistance = 2;
    public float randomYDistance = 2;
    private Vector2 movement;
    public Transform spriteObject;
    public bool AutoHideObject=true;
    bool hasActive;
    bool hasSpawn;
    public bool isStatic = true;
    public bool isRelativeGroundSpeed = true;
    bool isParticles;
    ParticleSystem ps;
    GameController gameController;
    PlayerBehaviour playerBehaviour;
    public bool randomSpeed;

    void Awake()
    {

        gameController = FindObjectOfType(typeof(GameController)) as GameController;
        hasSpawn = false;
        if (spriteObject == null)
        {
            spriteObject = gameObject.transform;
        }
        Vector2 groundSpeed = Vector2.zero;

        // isStatic defaults to true, so an object stays still unless this is turned off in the
        // inspector.
        if (isStatic)
        {
            speed = Vector2.zero;

        }
        else if (isRelativeGroundSpeed)
        {
            speed = speed - groundSpeed + groundSpeed;
        }
        if (gameObject.GetComponent<ParticleSystem>())
        {
            Debug.Log("This is a particle system");
            isParticles = true;
            ps = gameObject.GetComponent<ParticleSystem>();
        }
        if (randomPositionX)
        {
            // X is randomised by up to randomXDistance either way, while Y uses half of
            // randomYDistance. For example, y=3 with randomYDistance=2 lands in the range 2 to 4.
            float randomPosition = Random.Range(transform.position.x - randomXDistance, transform.position.x + randomXDistance);
            this.transform.position = new Vector3(randomPosition, transform.position.y, transform.position.z);

        }

        if (randomPositionY)
        {
            float randomPosition = Random.Range(transform.position.y - randomYDistance / 2, transform.position.y + randomYDistance / 2);
            this.transform.position = new Vector3(transform.position.x, randomPosition, transform.position.z);

        }
        hasActive = false;
    }

    void Start()
    {
        playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;
        if (AutoHideObject)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
        }
        
    }
    void Update()
    {
        // Outside INGAME the object neither moves nor runs any of the destroy checks below.
        if (gameController.GetCurrentState() != GameStates.INGAME)
        {
            return;
        }

        // An object with a particle system is destroyed once that system has stopped emitting and
        // has no live particles left.
        if (isParticles && !ps.IsAlive())
        {
            Debug.Log("this particle system is done");
            Destroy(gameObject);
        }



        if (hasSpawn == false)
        {
			// The x difference is not taken as an absolute value, so objects already behind the
			// player also pass the 16-unit test. hasActive makes the children switch on only once.
			if(hasActive==false)
            if (this.transform.position.x - playerBehaviour.transform.position.x < 16)
            {
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                }
                hasActive = true;
            }

            // Spawning only sets the flag. Movement starts on the next INGAME frame.
            if (spriteObject != null && spriteObject.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
                Spawn();
        }
        else
        {
            movement = new Vector2(

              speed.x * direction.x,
              speed.y * direction.y);
            // Scaling by deltaTime makes speed units per second. For example, speed (10,10) with
            // direction (-1,0) moves 10 units left per second.
            movement *= Time.deltaTime;
            transform.Translate(movement);

            // Once spawned, the first frame the sprite is not visible from the main camera
            // destroys the object.
            if (!spriteObject.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
            {
                Destroy(gameObject);
            }
        }

        // This check runs whether or not the object has spawned.
        if (transform.position.x<playerBehaviour.transform.position.x-10)
        {
            Destroy(gameObject);
        }

    }

    void FixedUpdate()
    {

    }


    void Spawn()
    {
        hasSpawn = true;
    }
    /// <summary>
    /// This stays true after the first sighting, even if the object later leaves the view.
    /// </summary>
    public bool IsInScreenView()
    {
        return this.hasSpawn;
    }
    /// <summary>
    /// Only the motion stops. The visibility and distance destroy checks keep running.
    /// </summary>
    public void DeadSpeed()
    {
        speed = Vector2.zero;

            
    }
}
