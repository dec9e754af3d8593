/*
 * Runs the penalty-shot bonus section. Start caches the child objects and the ball prefab, hides
 * the result text and moves the goal to a random x. StartGoalGame spawns the ball and swings the
 * camera between the shot banner and the goal. ResultGoalGame shows goal or miss and hands control
 * back to the player through FinishGoalGame.
 */
using UnityEngine;

public class GoalGame : MonoBehaviour {

	private CameraController cameraController;
	private PlayerBehaviour playerBehaviour;
	private GameObject ShotBanner;
	private GameObject GoalGroup;
	private GameObject TargetForCamera;
	private GameObject BallGoalGame;
	private GameObject GoalResult_Goal;
	private GameObject GoalResult_Miss;
	private GameObject GoalResult;


	// Use this for initialization
	void Start () {
		cameraController = FindObjectOfType(typeof(CameraController)) as CameraController;
		playerBehaviour = FindObjectOfType(typeof(PlayerBehaviour)) as PlayerBehaviour;

		ShotBanner = transform.Find ("ShotBanner").gameObject;
		GoalGroup = transform.Find ("GoalGroup").gameObject;
		TargetForCamera = transform.Find ("TargetForCamera").gameObject;
		BallGoalGame = (GameObject)Resources.Load ("Prefaps/BallGoalGame");

		// The result texts are found while still active and only then hidden, because
		// GameObject.Find skips inactive objects.
		GoalResult = GameObject.Find ("GoalGameGroup/GoalResult");
		GoalResult_Goal = GameObject.Find ("GoalGameGroup/GoalResult/GoalText");
		GoalResult_Miss = GameObject.Find ("GoalGameGroup/GoalResult/MissText");

		if (GoalResult) {
			GoalResult.SetActive (false);
		}
			
		RandomArrange();
	}

	// Update is called once per frame
	void Update () {
	}


	public void StartGoalGame(Vector3 ballPosition)
	{
		Debug.Log("ballPosition:"+ballPosition);

		Instantiate(BallGoalGame, ballPosition, this.transform.localRotation);
		SoundController.PlaySound(soundsGame.shot);


		// The camera aims at the midpoint between the banner and the goal, at a fixed height of 8
		// and z 0, then zooms.
		Vector3 nextTargetForCamera = Vector3.Lerp (ShotBanner.transform.position, GoalGroup.transform.position, 0.5f);

		Debug.Log(nextTargetForCamera);
		TargetForCamera.transform.position = new Vector3(nextTargetForCamera.x, 8f, 0f);
		cameraController.ChangeTarget(TargetForCamera, true, true, Vector2.zero);
		cameraController.Zoom(11, 10);
	}

	private void RandomArrange()
	{
		// The goal moves anywhere from 10 units back to 5 units forward; for example, from x 50 it
		// lands between 40 and 55.
		float RandomNumber = Random.Range (GoalGroup.transform.position.x-10, GoalGroup.transform.position.x+5 );
		GoalGroup.transform.position = new Vector2 (RandomNumber, GoalGroup.transform.position.y);


	}

	public void ResultGoalGame(string result)
    {
        // A result other than "miss" or "goal" shows no text, but the goal game still ends.
        if (result == "miss")
        {
            GoalResult.SetActive(true);
            GoalResult_Goal.SetActive(false);
            GoalResult_Miss.SetActive(true);
			SoundController.PlaySound(soundsGame.miss);
        }
        else if (result == "goal")
        {
            GoalResult.SetActive(true);
            GoalResult_Goal.SetActive(true);
            GoalResult_Miss.SetActive(false);
			SoundController.PlaySound(soundsGame.goal);
        }

		if (playerBehaviour != null )
		{
			playerBehaviour.FinishGoalGame();
		}

	}
}
