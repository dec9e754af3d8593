using UnityEngine;

/// <summary>
/// Keeps this object at FollowObject's position while it exists.
/// </summary>
public class FollowThisObject : MonoBehaviour {
	public GameObject FollowObject;

	void Update () {
		if (FollowObject != null) {
			transform.position = FollowObject.transform.position;
		}
	}
}
