/*
 * Runs the intro cutscene as a timed coroutine sequence. It spawns the island, shows and hides
 * labels between fades, switches lighting, camera and boat mode under a black screen for a second
 * shot, then loads the game scene. SkipIntro loads the game scene immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Water;

public class IntroManger : MonoBehaviour {

	public GameObject island;
	public IntroBoat boat;
	public Image blackScreen;
	public GameObject label1;
	public GameObject label2;
	public GameObject label3;

	public Color ambColor;
	public Light sun;
	public Water water;

	public Transform pos1;
	public Transform pos2;
	public Transform boatPos;

	void Awake () {
		GameObject.Instantiate (island);
	}

	void SetCameraLayerCullDistances()
	{
		// Holds one entry per layer. A zero entry leaves that layer at the camera's far clip
		// plane, while layers 8 and 9 are culled at 150 and 220 units.
		float[] distances = new float[32];
		distances[8] = 150;
		distances[9] = 220;
		Camera.main.layerCullDistances = distances;
	}

	void Start () {
		// The waits and fades run on scaled time, so the time scale is reset to 1 before they
		// start.
		Time.timeScale = 1;
		SetCameraLayerCullDistances ();
		StartCoroutine ("Main");
	}

	public void SkipIntro(){
		// Stops the running sequence so it cannot also load the scene a second time.
		StopAllCoroutines ();
		SceneManager.LoadSceneAsync ("game");
	}

	/// <summary>
	/// Fades in from black over 2 s, shows label1 from 2 s to 7 s, and fades to black at 10 s. At
	/// 12 s it swaps to the second shot and fades back in. Label2 hides at 20 s, the screen fades
	/// to black with label3 at 24 s, and the scene loads at 25 s.
	/// </summary>
	IEnumerator Main(){
		StartCoroutine ("FadeOut");

		yield return new WaitForSeconds (2);

		label1.SetActive (true);

		yield return new WaitForSeconds (5);
		label1.SetActive (false);
		yield return new WaitForSeconds (3);

		StartCoroutine ("FadeIn");

		yield return new WaitForSeconds (2);
		label2.SetActive (true);

		// These lighting, fog and water changes happen at 12 s, when the screen has just turned
		// fully black.
		sun.intensity = 0.35f;
		sun.color = ambColor;
		sun.transform.rotation = Quaternion.Euler (340, 45, 0);

		RenderSettings.ambientIntensity = 0.5f;
		RenderSettings.ambientLight = ambColor;
		RenderSettings.fog = true;
		RenderSettings.fogStartDistance = 0;
		RenderSettings.fogEndDistance = 250;
		RenderSettings.fogColor = ambColor;
		water.waterMode = Water.WaterMode.Simple;
		Camera.main.transform.GetComponent <UnityStandardAssets.Utility.AutoMoveAndRotate> ().enabled = false;

		Camera.main.transform.position = pos1.position;
		Camera.main.transform.rotation = pos1.rotation;

		// The fade starts from full black, and the camera glide starts at the same moment.
		StartCoroutine ("FadeOut");
		StartCoroutine ("CamMove");
		boat.turn = false;
		boat.turn2 = true;
		boat.transform.position = boatPos.position;

		yield return new WaitForSeconds (8);
		label2.SetActive (false);

		yield return new WaitForSeconds (4);
		StartCoroutine ("FadeIn");
		label3.SetActive (true);

		yield return new WaitForSeconds (1);
		SceneManager.LoadSceneAsync ("game");
	}

	IEnumerator CamMove(){
		float t = 0;

		while (t <= 1) {
			// Moves one unit per second along the pos1-to-pos2 direction. The distance between the
			// two points is not used, and the loop stops once t passes 1, after about 15 seconds.
			Camera.main.transform.position += (pos2.position - pos1.position).normalized * Time.deltaTime;

			yield return null;

			t += Time.deltaTime / 15;
		}
	}

	IEnumerator FadeIn(){
		blackScreen.enabled = true;

		float t = 0;

		while (t < 1) {
			blackScreen.color = new Color (0, 0, 0, t);

			yield return null;

			// Alpha rises by 0.5 per second, so the fade to black takes about 2 seconds.
			t += Time.deltaTime / 2;
		}
	}

	IEnumerator FadeOut(){
		blackScreen.enabled = true;
		blackScreen.color = new Color (0, 0, 0, 1);

		float t = 0;

		while (t < 1) {
			blackScreen.color = new Color (0, 0, 0, 1 - t);

			yield return null;

			t += Time.deltaTime / 2f;
		}

		// The image is turned off once it is clear.
		blackScreen.enabled = false;
	}
}
