/*
 * Each physics step it casts 0.5 units straight down. On the first Ground-tagged hit it shakes the
 * camera once and destroys its own object.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour {

	void FixedUpdate () {
		RaycastHit hit;

		if (Physics.Raycast (transform.position, Vector3.down, out hit, 0.5f)) {
			if (hit.collider.tag == "Ground") {
				GameManager.Instance.CameraShake ();
				Destroy (gameObject);
			}
		}
	}

}
