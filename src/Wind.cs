/*
 * Fades a wind sound in or out at random times. Every half to full timeDelay seconds, a
 * one-in-four roll toggles the audio source with a ten-second volume ramp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wind : MonoBehaviour {

	public float timeDelay;
	float time;

	AudioSource snd;

	float maxVolume = 0.5f;

	void Start () {
		snd = GetComponent<AudioSource> ();
	}

	void Update () {
		// The time starts at 0, so the first roll happens on the first frame.
		time -= Time.deltaTime;

		if (time < 0) {
			time = Random.Range (timeDelay / 2, timeDelay);

			// The integer Random.Range gives 0 to 3, so the value 1 comes up one time in four.
			int rnd = Random.Range (0, 4);
			if (rnd == 1) {

				if (snd.enabled) StartCoroutine ("SndOff");
				else StartCoroutine ("SndOn");
			}
		}
	}

	IEnumerator SndOn(){
		snd.enabled = true;

		float t = 0;

		while (t < 1) {
			yield return null;
			// The volume is written only on every fifth frame, so it rises in small steps.
			if(Time.frameCount % 5 == 0) snd.volume = t * maxVolume;
			// Dividing by 10 makes the ramp last about ten seconds.
			t += Time.deltaTime / 10;
		}

		// The volume is set exactly to maxVolume, since the loop exits just short of it.
		snd.volume = maxVolume;
	}

	IEnumerator SndOff(){
		float t = 1;

		while (t > 0) {
			yield return null;
			if(Time.frameCount % 5 == 0) snd.volume = t * maxVolume;
			t -= Time.deltaTime / 10;
		}

		// The source is silenced before it is disabled, so the next fade-in starts from zero.
		snd.volume = 0;
		snd.enabled = false;
	}

}
