/*
 * Queues short messages and shows the oldest ones in the msgText slots. Each msgLifeTime the head
 * message is dequeued. The first slot fades out over the second half of that span.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MsgManager : MonoBehaviour {

	private static MsgManager _instance;
	public static MsgManager Instance { get { return _instance; } }

	private Queue<string> messages;
	private float timer = 0f;
	public float msgLifeTime = 3f;
	private float deleteTimer = 0f;

	public Text[] msgText;

	void Awake() {
		_instance = this;
		messages = new Queue<string> (5);
	}
	
	// Update is called once per frame
	void Update () {
		// timer paces the slot refresh, and deleteTimer ages the head message.
		timer += Time.deltaTime;

		if (messages.Count > 0) {
			FadeText ();
			deleteTimer += Time.deltaTime;

			if (deleteTimer > msgLifeTime) {
				deleteTimer = 0f;
				messages.Dequeue ();
			}
		}
		if (timer > msgLifeTime) {
			timer = 0f;
			if (messages.Count > 0) {
				UpdateMsgs ();
			} else {
				for (int i = 0; i < msgText.Length; i++) {
					msgText [i].text = string.Empty;
				}
			}
		}

		// DEBUG
		if (Input.GetKeyDown(KeyCode.Alpha3)) {
			Debug.Log ("Alpha3");
			AddMsg (Random.Range (100, 999).ToString());
		}
	}

	void FadeText() {
		// With msgLifeTime 3 and deleteTimer 2.1, a is 0.3 and the alpha is 0.6. Above a = 0.5 the
		// text stays opaque.
		float a = 1f - (deleteTimer / msgLifeTime);
		if (a < 0.5f) {
			msgText[0].color = new Color (1f, 1f, 1f, a*2);
		} else {
			msgText[0].color = new Color (1f, 1f, 1f, 1f);
		}
	}

	public void AddMsg(string msg) {
		messages.Enqueue (msg);
		// Setting timer to the lifetime makes the next Update redraw the slots, and resetting
		// deleteTimer gives the head message a fresh lifetime.
		timer = msgLifeTime;
		deleteTimer = 0f;
	}

	void UpdateMsgs() {
		int msgCounter = 0;
		foreach (string msg in messages) {

			if (msgCounter < msgText.Length) {
				msgText [msgCounter].text = msg;
				msgCounter++;

			} else {
				break;
			}
		}

		for (int i = msgCounter; i < msgText.Length; i++) {
			msgText [i].text = string.Empty;
		}
	}
}
