/*
 * Drives a rideable boat. Touching it seats the player and hands it the steering axes, Jump drops
 * the player off, and the hull bobs on a sine wave the whole time.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Boat : MonoBehaviour {

	public AudioClip sitOnBoatSound;
	public AudioSource sound;

	public float speed;
	public float rSpeed;
	public bool isUsing;

	float maxSpeed = 2;
	float speedUp = 1;

	public GameObject blockers;

	Transform player;
	float seed;
	float dx;
	float ry;

	/// <summary>
	/// Parents the player to the boat at a fixed seat 1.25 units up, flags the controller as in the
	/// boat and turns the blockers off.
	/// </summary>
	void Use(){
		sound.PlayOneShot (sitOnBoatSound);

		player = GameManager.Instance.playerController.transform;
		player.parent = transform;
		player.localPosition = new Vector3 (0, 1.25f, 0);
		player.GetComponent <UnityStandardAssets.Characters.FirstPerson.RigidbodyFirstPersonController> ().in_boat = true;
		blockers.SetActive (false);

		isUsing = true;
	}

	/// <summary>
	/// The caller clears isUsing before this runs, so the speeds decay toward zero after the player
	/// leaves.
	/// </summary>
	void Exit(){
		player.parent = null;
		player.GetComponent <UnityStandardAssets.Characters.FirstPerson.RigidbodyFirstPersonController> ().in_boat = false;

		blockers.SetActive (true);
	}

	void Start () {
		
	}

	void LateUpdate () {
		// This clock drives the bobbing in FixedUpdate, ridden or not.
		seed += Time.deltaTime;

		if (isUsing) {
			dx = CrossPlatformInputManager.GetAxis ("Horizontal");
			ry = CrossPlatformInputManager.GetAxis ("Vertical");

			// Pins the player to the seat every frame so the ride cannot move them off it.
			player.localPosition = new Vector3 (0, 1.25f, 0);

			// Cubing keeps the sign but softens small input. For example, an axis of 0.5 becomes
			// 0.125.
			dx *= dx * dx;
			ry *= ry * ry;

			if (CrossPlatformInputManager.GetButtonDown ("Jump")) {
				isUsing = false;
				Exit ();
			}

		} else {
			dx = 0;
			ry = 0;
		}

		// Input below 0.25 lets the turn rate decay by 2.5% per frame. Cubed input only reaches
		// 0.25 at about 0.63 raw axis.
		if (Mathf.Abs (dx) < 0.25f)
			rSpeed *= 0.975f;
		
		if (Mathf.Abs (ry) < 0.25f)
			speed *= 0.975f;
		
		// The turn rate is in degrees per second, clamped to ±45.
		rSpeed += Time.deltaTime * dx * 45;
		rSpeed = Mathf.Clamp (rSpeed, -45, 45);

		// At full input the speed gains maxSpeed per second, then it is clamped to ±2.
		speed += Time.deltaTime * ry * maxSpeed;
		speed = Mathf.Clamp (speed, -maxSpeed, maxSpeed);

		transform.position += transform.forward * speed * Time.deltaTime;
		transform.Rotate (0, rSpeed * Time.deltaTime, 0);
	}

	void OnTriggerEnter(Collider coll){
		// Boarding only happens while no one is riding.
		if (coll.tag == "Player" && !isUsing)
			Use ();
	}

	void FixedUpdate(){
		// Height stays between -0.35 and -0.15, from 0.1·sin(2.5·seed) − 0.25, so the boat ignores
		// any vertical motion.
		transform.position = new Vector3(transform.position.x, Mathf.Sin(seed * 2.5f) * 0.1f - 0.25f, transform.position.z);
	}
}
