/*
 * Runs a kick-at-goal ball. Until BallDown it flies along a randomly tilted StartDirection child,
 * and after the tap it flies faster along a UserDirection child until its first collision. Results
 * go to GoalGame through EndGoalGame. A ScoreField trigger is a goal with coin and possibly heart
 * bonuses. Passing the GoalGroup untapped is a miss, and so is the two-second timer started by the
 * tap running out without a score. The camera moves to the goal on the tap and shakes on a score.
 */
using UnityEngine;
using UnityEngine.UI;
using Sole;

public class Ball : MonoBehaviour {

	private float speed = 7.5f;
	private CameraController cameraController;
	private Transform StartDirection;
	private Transform UserDirection;
	private bool isTapped;
	private bool isCollided;
	private bool isFinishGoalGame;
	private bool isScored;
	private Rigidbody2D rigi;
	private float timeEndGame = 2;
	private GoalGame goalGame;
	private GameObject Goal;
	private bool startCountTime;
	// Use this for initialization
	void Start () {
		goalGame = FindObjectOfType (typeof(GoalGame)) as GoalGame;
		cameraController = FindObjectOfType (typeof(CameraController)) as CameraController;
		StartDirection = transform.Find ("StartDirection");
		UserDirection = transform.Find ("UserDirection");
		// The two child directions get opposite-signed random z rotations: 30 to 70 degrees for
		// the start course and -20 to -50 for the player's course.
		StartDirection.transform.Rotate (0, 0, UnityEngine.Random.Range (30, 70));
		UserDirection.transform.Rotate (0, 0, UnityEngine.Random.Range (-20, -50));
		rigi = gameObject.GetComponent<Rigidbody2D> ();
		Goal = GameObject.Find ("GoalGroup");
	}

	void Update()
	{
		if (startCountTime) {
			// The timer only runs after BallDown. When it runs out and isScored is still false, a
			// miss is reported.
			if (timeEndGame > 0) {
				timeEndGame -= Time.deltaTime;
			} else {
				startCountTime = false;
				if (!isScored) {
					EndGoalGame ("miss");
				}
			}
		}
		if (!isTapped) {
			// Velocity is reassigned every frame, so bounces have no lasting effect before the
			// tap. Clearing isCollided here means a collision before the tap does not stop the
			// steered flight after it.
			rigi.velocity = StartDirection.transform.right * speed;
			isCollided = false;
			// Passing the goal's x position without a tap counts as a miss, once, unless it scored.
			if (!isFinishGoalGame && transform.position.x > Goal.transform.position.x) {
				EndGoalGame ("miss");
			}
		} else {
			// After the tap the ball keeps its set course only until its first collision. After
			// that the physics engine moves it freely.
			if (!isCollided) {
				rigi.velocity = UserDirection.transform.right * speed;
			}
		}
	}

	/// <summary>
	/// Called on the player's tap. It raises speed from 7.5 to 20, hides the direction arrow,
	/// points the camera at the goal with zero offset, and eases back to the default zoom at speed
	/// 3.
	/// </summary>
	public void BallDown()
	{
		startCountTime = true;
		isTapped = true;
		UserDirection.transform.Find ("Direction").GetComponent<SpriteRenderer> ().enabled = false;
		speed = 20f;
		cameraController.ChangeTarget (Goal, true, true, Vector2.zero);
		cameraController.Zoom (0, 3);
		SoundController.PlaySound (soundsGame.ballfly);
	}

	/// <summary>
	/// Every call marks the goal game finished. A goal pays Random.Range(7, 12) coins, which is 7
	/// to 11. When PLAYERHP is below 3 it also adds a heart if Random.Range(0, 10) gives 4 to 9, a
	/// 6 in 10 chance.
	/// </summary>
	private void EndGoalGame(string result)
	{
		if (result == "miss") {
			isScored = false;
			goalGame.ResultGoalGame ("miss");
		} else {
			if (result == "goal") {
				isScored = true;
				goalGame.ResultGoalGame ("goal");
				GameObject coinBonus = (GameObject)Resources.Load ("Prefaps/Coins/CoinBonus");
				int coins = Random.Range (7, 12);
				if (coinBonus != null) {
					GameManager.BonusItem (coinBonus, gameObject.transform.position, coins);
				}
				if (PlayerPrefs.GetInt ("PLAYERHP") < 3) {
					GameObject heartBonus = (GameObject)Resources.Load ("Prefaps/HeartBonus");
					int n = Random.Range (0, 10);
					if (n > 3) {
						if (heartBonus != null) {
							GameManager.BonusItem (heartBonus, gameObject.transform.position, 1);
						}
					}
				}
			}
		}
		isFinishGoalGame = true;
	}

	void OnCollisionEnter2D(Collision2D collision){
		isCollided = true;

		// Once the result is in, touching the player moves the ball and its children to layer 9.
		if (collision.gameObject.tag == "Player") {
			if (isFinishGoalGame) {
				Useful.SetLayerRecursively (gameObject, 9);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "ScoreField") {
			// isFinishGoalGame, set with every result, keeps a second trigger from paying the goal
			// twice and a miss already reported from turning into a goal.
			if (!isFinishGoalGame) {
				cameraController.Shake (0.07f, 0.001f);
				isScored = true;
				isFinishGoalGame = true;
				EndGoalGame ("goal");
			}
		}
	}
}
