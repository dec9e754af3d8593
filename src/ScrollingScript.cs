using UnityEngine;

/// <summary>
/// Moves its object at a constant speed. The player runs by it, which makes the distance score
/// grow.
/// </summary>
public class ScrollingScript : MonoBehaviour {
	public Vector2 speed = new Vector2 (10, 0);
	public Vector2 direction = new Vector2 (1, 0);
	private Vector2 startSpeed;

	// Kept in Awake so SpeedPercent works before this object's Start.
	void Awake () {
		startSpeed = speed;
	}

	void Update () {
		Vector2 movement = new Vector2 (speed.x * direction.x, speed.y * direction.y) * Time.deltaTime;
		transform.Translate (movement);
	}

	// A percent of the speed set in the scene, so 130 is 1.3 times as fast.
	public void SpeedPercent (float percent) {
		speed = startSpeed * percent / 100f;
	}

	public void DeadSpeed () {
		speed = Vector2.zero;
	}
}
