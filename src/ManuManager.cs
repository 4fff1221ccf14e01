/*
 * Main menu that spawns the island backdrop and loads the "game" scene with the PlayerPrefs flag
 * "newgame" set to 0 for Load or 1 for New Game. InventoryController reads that flag at start.
 * Load acts only when "haveSave" is 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManuManager : MonoBehaviour {

	public GameObject island;
	public GameObject loadingText;
	public GameObject loadButton;

	void Awake() {
		Instantiate (island);
	}

	void Start () {
		SetCameraLayerCullDistances ();
	}

	public void LoadGame() {
		if (PlayerPrefs.GetInt("haveSave") == 1) {
			PlayerPrefs.SetInt ("newgame", 0);
			PlayerPrefs.Save ();
			loadingText.SetActive (true);
			SceneManager.LoadScene ("game");
			Debug.Log ("Load");
		}
	}

	public void SurvivalButton() {
		if (PlayerPrefs.GetInt("haveSave") == 1) {
			loadButton.SetActive (true);
		} else {
			loadButton.SetActive (false);
		}
	}

	public void NewGame() {
		PlayerPrefs.SetInt ("newgame", 1);
		PlayerPrefs.Save ();
		loadingText.SetActive (true);
		SceneManager.LoadScene ("game");
	}

	private void ClearSaves() {
	}

	public string feedbacklink;

	public void FeedBack() {
		Application.OpenURL (feedbacklink);
	}


	void SetCameraLayerCullDistances() {
		// In Unity a zero entry keeps the camera's far plane, so only layers 8 and 9 are culled
		// early, at 150 and 350 units.
		float[] dists = new float[32];
		dists[8] = 150;
		dists[9] = 350;
		Camera.main.layerCullDistances = dists;
	}
}
