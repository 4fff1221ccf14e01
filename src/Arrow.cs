/*
 * Flies a spawned arrow along its negative forward axis, bending its pitch a little more each
 * frame, and stops it on the first collider a short ray meets.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	public float speed;
	public float gravity;
	public int damage = 7;

	void Start () {
		// Flips the arrow so that its flight direction, negative forward, points where its forward
		// pointed at spawn.
		transform.rotation = Quaternion.LookRotation (-transform.forward);

		RaycastHit hit;
		// If the camera's ray hits within 50 units, LookRotation of the arrow position minus the
		// hit point turns negative forward toward the hit point.
		if (Physics.Raycast (Camera.main.transform.position + Camera.main.transform.forward, Camera.main.transform.forward, out hit, 50)) {
			if (hit.collider != null)
				transform.rotation = Quaternion.LookRotation (-hit.point + transform.position); 
		}

		transform.Rotate (2, 0, 0);
	}

	void Update () {
		// Moves 1.75 times speed per second. For example, a speed of 10 gives 17.5 units per
		// second.
		transform.position += -transform.forward * speed * Time.deltaTime * 1.75f;
		// The pitch change grows with both gravity and speed, so a faster arrow turns its path
		// faster.
		transform.Rotate (-Time.deltaTime * gravity * speed / 3, 0, 0);

		RaycastHit hit;
		// A stopped arrow has speed 0 and does no more checks. The ray starts 1.5 units on the
		// +forward side and runs 1 unit along the flight direction.
		if (speed != 0 && Physics.Raycast (transform.position + transform.forward * 1.5f, -transform.forward, out hit, 1)) {
			
			// Only an object with a rigidbody gets the arrow parented to it. Any other hit freezes
			// the arrow where it is.
			if (hit.collider.attachedRigidbody != null) {
				if (hit.collider.tag == "Animal") {
					hit.collider.gameObject.SendMessage ("Damage", damage);
				}
				Stop (hit.collider.gameObject);
			} else {
				Stop (null);
			}
		}
	}

	void Stop(GameObject parent){

		// Zero speed marks the arrow as stopped, so a second call schedules no second destroy.
		if (speed != 0) {
			speed = 0;
			Invoke ("DestroyObject", 7);

			if (parent != null) {
				transform.parent = parent.transform;
				GetComponent<TrailRenderer> ().enabled = false;
			}
		}
	}

	void DestroyObject(){
		Destroy (gameObject);
	}
}
