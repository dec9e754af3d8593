/*
 * When autoDrop is set, releases held physics objects on the first frame this object's MoveScript
 * reports it in the screen view. Each listed object, or this object if the list is empty, becomes
 * non-kinematic and has any HingeJoint2D disabled.
 */
using UnityEngine;

public class AutoDrop : MonoBehaviour {
	public bool autoDrop ;
	private bool isDone;
	private MoveScript moveScript;
	public GameObject[] WhichObjectsDrop;
	// Use this for initialization
	void Start () {
		moveScript = GetComponent<MoveScript> ();
	}
	
	// Update is called once per frame
	void Update () {
		// isDone makes the release happen once. The MoveScript is only queried while autoDrop is
		// on and the drop is not yet done.
		if (autoDrop && !isDone && moveScript.IsInScreenView()) {						
			if (WhichObjectsDrop.Length > 0) {
				for (int i = 0; i < WhichObjectsDrop.Length; i++) {
					Debug.Log (i);
					WhichObjectsDrop [i].GetComponent<Rigidbody2D> ().isKinematic = false;
					if (WhichObjectsDrop [i].GetComponent<HingeJoint2D> ()) {
						WhichObjectsDrop [i].GetComponent<HingeJoint2D>().enabled =false;
					}

				}
				isDone = true;
			} else {
				gameObject.GetComponent<Rigidbody2D> ().isKinematic = false;
				if (gameObject.GetComponent<HingeJoint2D> ()) {
					gameObject.GetComponent<HingeJoint2D>().enabled =false;
				}
				isDone = true;
			}
		}
	}
}
