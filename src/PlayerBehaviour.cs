/*
 * Controls the runner: input, jumping and sliding, death and revival purchases, and the goal
 * sequence that ends a level. Pointer down on ButtonControlPlayer calls PointerDown, which jumps,
 * slides, or drops the ball during the goal game. Pointer up calls JumpCancel. The flags canJump,
 * isJumpingCanceled, canSlide and isForceJumping form a jump cycle that ResetJump restores when
 * the player touches ground while running. Touching ShotBanner starts ShotAction, which hands off
 * to GoalGame. FinishGoalGame then leads through FinishLevel to the next level, while
 * AutoChangeGearSpeed sets the scroll speed on every INGAME frame.
 */
using UnityEngine;
using System.Collections;
using Sole;
using UnityEngine.EventSystems;
using Soomla;
using Soomla.Store;

public class PlayerBehaviour : MonoBehaviour 
{
	// Use this for initialization
	protected Animator anim;
	GameController gameController;
	CameraController cameraController;
	Vector3 StartPosition;

	/// <summary>
	/// This is the upward force added once per jump. AddJumpForce always rebuilds it from
	/// startJumpForce, so additions never stack.
	/// </summary>
	Vector2 JumpForce = new Vector2(0, 1000);
	Vector2 startJumpForce;
	float startGravity;
	bool isJumpingCanceled;
	bool isForceJumping;
	private HealthScript healthScript;
	private ScrollingScript scrollingScript;
	bool moreLifeMode;
	bool canJump = true;
	bool canSlide = true;
	
	public int damage = 1;
	private bool canBuyLife = true;
    int gear;
	bool isGoalGame;
	private bool inRunningGame = false;
	bool isDead;
	bool isFinishLevel;
	/// <summary>
	/// The slide countdown only runs once timeSlide drops below defaultTimeSlide. The TypeControl1
	/// slide does this by subtracting one frame's time.
	/// </summary>
	public float timeSlide=2;
	private float defaultTimeSlide;
	/// <summary>
	/// These flags select the slide variant. They are checked in the order 0, 1, 2 and the first
	/// true one wins. If none is set, a slide only turns the smoke on and canSlide stays true.
	/// </summary>
	public bool TypeControl0;
	public bool TypeControl1;
	public bool TypeControl2;

	GameObject FireObject;
	GameObject DatParticle,KhoiParticle,KhoiParticleObject,HurtParticle;
	ParticleSystem KhoiParticleSystem;
	ParticleSystem.EmissionModule KhoiEmissionModule;
	void Awake ()
	{
		// The listeners are added in Awake through the button's EventTrigger. If the button is not
		// in the scene, the player gets no pointer input from it.
		if (GameObject.Find("ButtonControlPlayer")!=null) {
			EventTrigger trigger =GameObject.Find("ButtonControlPlayer").GetComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerDown;
			entry.callback.AddListener((eventData) => { PointerDown(); });
			trigger.triggers.Add(entry);
			
			EventTrigger.Entry entry1 = new EventTrigger.Entry();
			entry1.eventID = EventTriggerType.PointerUp;
			entry1.callback.AddListener((eventData) => {JumpCancel(); });
			trigger.triggers.Add(entry1);
		}
	}
	void Start () {
		anim = gameObject.GetComponent<Animator>();
		anim.SetBool ("isIdle",true);
		gameController = FindObjectOfType(typeof(GameController)) as GameController;
		cameraController=FindObjectOfType(typeof(CameraController)) as CameraController;


		healthScript = gameObject.GetComponent<HealthScript>();
		
		startGravity = gameObject.GetComponent<Rigidbody2D> ().gravityScale;
		StartPosition = transform.position;

		scrollingScript = gameObject.GetComponent<ScrollingScript>();


		DatParticle = (GameObject)Resources.Load("Prefaps/DatParticle");
		KhoiParticle = (GameObject)Resources.Load("Prefaps/KhoiParticle");

		
		// The smoke copy follows the player. Its emission is set to 0 normally and to 3 while
		// sliding.
		KhoiParticleObject = Instantiate(KhoiParticle, gameObject.transform.position, gameObject.transform.rotation);
		KhoiParticleObject.GetComponent<FollowThisObject>().FollowObject= gameObject;
		KhoiParticleSystem = KhoiParticleObject.GetComponent<ParticleSystem>();
		KhoiEmissionModule = KhoiParticleSystem.emission;

		// The fire object is optional. When present, it shrinks with the slide countdown.
		if(transform.Find("Character/Body/UpperBody/Equip/Fire/FireImg"))
		FireObject = transform.Find("Character/Body/UpperBody/Equip/Fire/FireImg").gameObject;

		defaultTimeSlide = timeSlide; 
		startJumpForce = JumpForce;
	}
	
	// Update is called once per frame
	void Update () 
	{

		if (gameController.GetCurrentState() == GameStates.TAPTOPLAY)
		{
		}
		else if (gameController.GetCurrentState() == GameStates.INGAME)
		{
			AutoChangeGearSpeed();
			
			// For example, with defaultTimeSlide 2, one second into the slide timeSlide is about
			// 1, so the fire scales to 0.5. Below 0, JumpCancel ends the slide and the timer is
			// reset.
			if(timeSlide<defaultTimeSlide)
			{
				timeSlide-=Time.deltaTime;
				if(FireObject!=null)
				{
					FireObject.transform.localScale=new Vector3(timeSlide/(defaultTimeSlide),timeSlide/(defaultTimeSlide),FireObject.transform.localScale.z);
				}
				if(timeSlide<0)
				{
	
					JumpCancel();
					timeSlide=defaultTimeSlide;
				}
			}

		}

		
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		
		// Landing only resets the jump while the player is alive, the state is INGAME and
		// inRunningGame is set. StartRun sets that flag, and ShotAction and FinishLevel clear it.
		if (collision.gameObject.tag == "Ground" && healthScript.isDead == false)
		{
			if (gameController.GetCurrentState() != GameStates.INGAME)
			{
				return;
			}

			if (inRunningGame)
			{
				ResetJump ();
				
				
			}
		}
	}

	
	void OnTriggerEnter2D(Collider2D collider)
	{
		// isGoalGame and the disabled collider together make the banner start the goal sequence
		// only once.
		if (collider.gameObject.tag == "ShotBanner" && !isGoalGame)
				{

                    isGoalGame = true;
					isFinishLevel = true;
				collider.GetComponent<BoxCollider2D>().enabled= false;
				StartCoroutine (ShotAction ());
			
                }
	}

	public void resetPlayerPosition()
	{
		transform.position = StartPosition;
		canBuyLife=true;
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Every death ends in GoToGameOver, unless the player can afford MoreLife and CANBUYLIFETIMES
	/// is still positive, in which case the buy-life box is shown.
	/// </summary>
	public void PlayerDie (){
        isDead = true;

		Useful.AnimState (anim, "isDie");
		gameController.goToWaiting ();
		gear = 0;
		
		VirtualGood realVirtualItem = (VirtualGood)StoreInfo.GetItemByItemId ("MoreLife");
		PurchaseWithVirtualItem purchaseType = (PurchaseWithVirtualItem)realVirtualItem.PurchaseType;
		int moreLifeCost = purchaseType.Amount;
		
		
		// CANBUYLIFETIMES is stored as text, and int.Parse throws if it is missing or not a
		// number. The count is used up here even when the player cannot afford the life.
		int canBuyLifeTimes = int.Parse (KeyValueStorage.GetValue("CANBUYLIFETIMES"));
		if (canBuyLifeTimes > 0) {
						canBuyLifeTimes--;
						KeyValueStorage.SetValue("CANBUYLIFETIMES",canBuyLifeTimes.ToString());
			
			if (StoreInventory.CanAfford ("MoreLife")) {
				
				gameController.goToWaiting ();
				
				gameController.ShowBuyLifeBox ();
				
				
				
			} else {
				GlobalCanvas.Toast ("Seems you don't enough " + moreLifeCost + " gold to buy more life");
				gameController.GoToGameOver ();
			}
		} else {
			
			gameController.GoToGameOver ();
			
			
		}

	
	}

	/// <summary>
	/// BuyItem runs first inside the try, so if it throws, the player is not revived and the error
	/// code 104 is shown instead.
	/// </summary>
	public void BuyLife ()
	{
		if (StoreInventory.CanAfford ("MoreLife")) {
			try {
				StoreInventory.BuyItem ("MoreLife");

				// Revival turns on safe mode, refills life, restores INGAME with 100% scroll and a
				// fresh jump cycle, then clears isDead so input works again.
				gameObject.GetComponent<HealthScript>().StartSafeMode();
				gameObject.GetComponent<HealthScript>().ResetLife();
				Useful.AnimState (anim, "isRun");
				
				GlobalCanvas.CloseBox ();
				
				canBuyLife = false;
				gameController.goToInGame();
				gameObject.GetComponent<ScrollingScript>().SpeedPercent (100);
				ResetJump ();

				
				isDead = false;

				SoundController.PlaySound (soundsGame.hoisinh);
			
			} catch (System.Exception e) {
				Debug.Log("SOOMLA/UNITY" + e.Message);
				GlobalCanvas.MessageBoxShow("104:" + e.Message);
			}
		} else {
			
			Debug.Log("ban ko du coin, vui long mua");
			GlobalCanvas.Toast ("Not enought gold");
		}
	}
	
	public void BuyHP ()
	{
		if (StoreInventory.CanAfford ("MoreHP")) {
			try {
				
				StoreInventory.BuyItem ("MoreHP");

				// A successful MoreHP purchase adds exactly one HP and closes the ready popup. A
				// failure reports code 103.
				gameObject.GetComponent<HealthScript>().AddHP(1);
				gameController.HideReadyPopUp();


				SoundController.PlaySound (soundsGame.getlife);
				
			
			} catch (System.Exception e) {
				Debug.Log("SOOMLA/UNITY" + e.Message);
				GlobalCanvas.MessageBoxShow("103:" + e.Message);
			}
		} else {
			
			Debug.Log("Not enought gold");
			GlobalCanvas.Toast ("Not enought gold");
		}
	}

	public void CloseLifeBox()
	{
		
		GlobalCanvas.CloseBox ();
		canBuyLife = false;
			// Declining runs the death path again, so another offer appears while CANBUYLIFETIMES
			// stays positive and the player can still afford it.
			PlayerDie();
	}

	public void PointerDown()
	{
		if (isDead)
			return;
		if (!isGoalGame) 
		{
			// On the first press, Jump clears isJumpingCanceled, so JumpSlide does nothing. A
			// press after a release, once JumpCancel has set that flag, fails Jump because canJump
			// is false, so it slides instead.
			Jump ();
			JumpSlide ();
		}
		else
			GoalGameButton();
	}
	


	public void Jump()
	{
		if (canJump)
		{
			Useful.AnimState (anim, "isJump");
			gameObject.GetComponent<Rigidbody2D> ().gravityScale = startGravity;
			gameObject.GetComponent<Rigidbody2D> ().AddForce(JumpForce);
			canJump = false;
			isJumpingCanceled = false;

			Instantiate(DatParticle, gameObject.transform.position, DatParticle.transform.rotation);

			SoundController.PlaySound (soundsGame.jump);
		} 
	}



	public void JumpCancel ()
	{
		if (healthScript.isDead)
			return;
		// This acts only in the middle of a normal jump. Upward velocity is zeroed, but a fall
		// already under way keeps its speed.
		if (!(canJump) && !(isForceJumping))
		{ 
			// Stop the jump by setting the velocity to zero
			if (gameObject.GetComponent<Rigidbody2D> ().velocity.y > 0)
			{
				gameObject.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			}
			// Increase gravity for a faster fall
			gameObject.GetComponent<Rigidbody2D> ().gravityScale = startGravity + 1;
			isJumpingCanceled = true;
			Useful.AnimState (anim, "isJump");
			KhoiEmissionModule.rate = new ParticleSystem.MinMaxCurve(0);


		} 
	
	
	}
	


	public void JumpSlide ()
	{
		// Only perform this if the player has canceled their jump first. 
		// This means you can't slide in mid-air after your initial jump
		if (isJumpingCanceled && canSlide)
		{
			KhoiEmissionModule.rate = new ParticleSystem.MinMaxCurve(3);


			if(TypeControl0)
			{


				// TypeControl0 glides: motion stops and gravity drops to a quarter until the next
				// landing.
				gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				gameObject.GetComponent<Rigidbody2D>().gravityScale= startGravity/4 ;
				Useful.AnimState (anim, "isSlide");
				
				canSlide = false;
                

			}

			else if(TypeControl1)
			{

				gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				// TypeControl1 pushes forward under near-zero gravity. The decrement starts the
				// Update countdown, which ends the slide through JumpCancel.
				gameObject.GetComponent<Rigidbody2D>().gravityScale = 0.1f ;
				Vector2 SlideForce = new Vector2 (60,0);
				gameObject.GetComponent<Rigidbody2D>().AddForce(SlideForce);
				timeSlide-=Time.deltaTime;
				Useful.AnimState (anim, "isSlide");
				
				canSlide = false;

			}

			else if(TypeControl2)
			{
				gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				gameObject.GetComponent<Rigidbody2D>().gravityScale = startGravity ;
				Useful.AnimState (anim, "isSlide");
				// TypeControl2 gives a second jump with 200 less upward force, for example 1000
				// becomes 800.
				Vector2 jumpUp = JumpForce - new Vector2(0,200);
				gameObject.GetComponent<Rigidbody2D> ().AddForce (jumpUp);
				
				canSlide = false;

			}
		
		} 
	}

	/// <summary>
	/// This restores the full jump cycle. It is called on landing, from StartRun and after BuyLife.
	/// </summary>
	void ResetJump()
	{
		gameObject.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		gameObject.GetComponent<Rigidbody2D>().gravityScale = startGravity ;
		isJumpingCanceled = false;
		canJump = true;
		canSlide = true;
		isForceJumping = false;
        Useful.AnimState(anim, "isRun");
		timeSlide=defaultTimeSlide;

		KhoiEmissionModule.rate = new ParticleSystem.MinMaxCurve(0);
	}

	/// <summary>
	/// This sets state only and applies no force. isForceJumping makes JumpCancel ignore the
	/// release, and neither jump nor slide works until ResetJump runs.
	/// </summary>
	public void ForcePlayerJump()
	{
		gameObject.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		gameObject.GetComponent<Rigidbody2D>().gravityScale = startGravity + 1;
        Useful.AnimState(anim, "isJump");
		
		isJumpingCanceled = true;
		canJump = false;
		canSlide = false;
		isForceJumping = true;
	}

	

	public void GoalGameButton()
	{
		// The ball is looked up on every press. If there is none, the press does nothing.
		Ball ball = FindObjectOfType(typeof(Ball)) as Ball;
		if (ball != null)
		{
			ball.BallDown();
		}
	}

	public void FinishGoalGame()
	{   //used when GoalGame Finished
		
		isGoalGame = false;
		
		Useful.AnimState (anim, "isRunEndLevel");
		StartCoroutine(FinishLevel());
	}
	
	
	public void StartRun ()
	{
		inRunningGame = true;
		ResetJump ();
	}

	IEnumerator FinishLevel()
	{
		// WaitForSeconds uses scaled time, so this is three game seconds.
		yield return new WaitForSeconds(3);
		inRunningGame = false;
		Debug.Log("xong");
		gameController.goToNextLevel ();
	}
	
	IEnumerator ShotAction ()
	{
			// The ball position is read before the shot animation starts. The physics body becomes
			// kinematic so it does not move during the slowdown.
			Vector3 PlayerBallPos = transform.Find("Ball").position;
			Useful.AnimState (anim, "isShot");
			inRunningGame = false;
			gameObject.GetComponent<Rigidbody2D>().isKinematic=true;
			Time.timeScale = 0.5f;
			cameraController.Zoom(3,4);
			GameObject[] backgrounds = GameObject.FindGameObjectsWithTag ("Background");
			foreach (var background in backgrounds) {
				background.GetComponent<ScrollingScript>().SpeedPercent (0);
			}
			// At timeScale 0.5 this wait lasts about one real second.
			yield return new WaitForSeconds (0.5f);
			cameraController.Shake (0.07f, 0.06f);
			Time.timeScale = 1.0f;
			yield return new WaitForSeconds (0.1f);
			gameObject.GetComponent<Rigidbody2D>().isKinematic=false;
			// GoalGame must exist in the scene at this point, because the result is used without a
			// null check.
			GoalGame goalGame = FindObjectOfType(typeof(GoalGame)) as GoalGame;
			goalGame.StartGoalGame(PlayerBallPos);
	}
	
	/// <summary>
	/// The gear only climbs while running, one step per frame. With a combo under 20, gear 0 goes
	/// to 1 at 100%. At 20 or more, it goes through 2, 3 and 4 (103%, 106%, 110%) on consecutive
	/// frames, and at 50 or more it goes to 5 at 113%. A falling combo never lowers the gear. Only
	/// PlayerDie and the goal game reset it to 0.
	/// </summary>
	void AutoChangeGearSpeed ()
	{
		if (isGoalGame) {
			scrollingScript.SpeedPercent (0);
			gear = 0;
		} else if (inRunningGame) {

			if (PlayerPrefs.GetInt ("GAME_COMBO") < 20 && gear < 1) {
				scrollingScript.SpeedPercent (100);
				gear = 1;
				Debug.Log ("GEAR=" + gear);
			} else if (PlayerPrefs.GetInt ("GAME_COMBO") >= 20 && gear < 2) {

				scrollingScript.SpeedPercent (103);
				gear = 2;
				Debug.Log ("GEAR=" + gear);
			} else if (PlayerPrefs.GetInt ("GAME_COMBO") >= 20 && gear < 3) 
			{

				scrollingScript.SpeedPercent (106);
				gear = 3;
				Debug.Log ("GEAR=" + gear);
			} else if (PlayerPrefs.GetInt ("GAME_COMBO") >= 20 && gear < 4) 
			{

				scrollingScript.SpeedPercent (110);
				gear = 4;
				Debug.Log ("GEAR=" + gear);
			} else if (PlayerPrefs.GetInt ("GAME_COMBO") >= 50 && gear < 5) {

				scrollingScript.SpeedPercent (113);
				gear = 5;
				Debug.Log ("GEAR=" + gear);
			}
		} else if (isFinishLevel) {
			// After ShotAction clears inRunningGame and FinishGoalGame clears isGoalGame, this
			// branch scrolls at 200% until the level changes.
			scrollingScript.SpeedPercent (200);
		}
	}

	public void AddJumpForce(int forceAdd)
	{
		// For example, with a start force of (0,1000), calling with 200 and then 300 gives
		// (0,1300), not (0,1500).
		JumpForce = startJumpForce + new Vector2 (0, forceAdd);
	}
}
