using UnityEngine;

/// <summary>
/// Holds SpringPart on a spring joint (its body kinematic while held) until Disable lets it go.
/// </summary>
public class Springs : MonoBehaviour {
	public GameObject SpringPart;

	// Releases the part as AutoDrop does, so gravity takes over.
	public void Disable () {
		SpringPart.GetComponent<SpringJoint2D> ().enabled = false;
		SpringPart.GetComponent<Rigidbody2D> ().isKinematic = false;
	}
}
