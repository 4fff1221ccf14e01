/*
 * Moves the intro boat along its negative right axis while rocking its pitch, in one of two modes.
 * When both flags are set, turn wins.
 */
using UnityEngine;

public class IntroBoat : MonoBehaviour {

	public bool turn;
	public bool turn2;
	float dir = 1;
	float seed;

	void Update () {
		if (turn) {
			// The lerp eases seed toward ±23, and the direction flips once seed passes 22, so the
			// sway slows near each end.
			seed = Mathf.Lerp (seed, 23 * dir, Time.deltaTime / 2);

			if (Mathf.Abs (seed) > 22)
				dir *= -1;
			
			transform.position += -transform.right * Time.deltaTime;
			transform.localRotation = Quaternion.Euler (seed * 0.5f, 80, 0);
		}

		else if (turn2) {
			// Seed changes linearly at 40 per second between about ±22. Halving it gives roughly
			// ±11 degrees of pitch.
			seed += 40 * dir * Time.deltaTime;

			if (Mathf.Abs (seed) > 22)
				dir *= -1;
			
			// This mode also moves a quarter faster than the first.
			transform.position += -transform.right * Time.deltaTime * 1.25f;
			transform.localRotation = Quaternion.Euler (seed * 0.5f, 80, 0);
		}
	}
}
