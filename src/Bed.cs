/*
 * Shows the shared use button while the player is inside the bed's trigger and wires the button to
 * Sleep, which skips time and shows an ad.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bed : MonoBehaviour {

	void OnTriggerEnter(Collider coll){
		if (coll.tag == "Player") {
			ShowUseButton ();
		}
	}

	void OnTriggerExit(Collider coll){
		if (coll.tag == "Player") {
			HideUseButton ();
		}
	}

	void ShowUseButton(){
		// The listener is added on enter and removed on exit, so the button calls Sleep only while
		// the player is in range.
		GameManager.Instance.useButton.onClick.AddListener (Sleep);
		GameManager.Instance.useButtonObject.SetActive (true);
	}

	void HideUseButton(){
		GameManager.Instance.useButton.onClick.RemoveListener (Sleep);
		GameManager.Instance.useButtonObject.SetActive (false);
	}

	/// <summary>
	/// Called by the use button wired in ShowUseButton.
	/// </summary>
	public void Sleep(){
		GameManager.Instance.playerController.weatherController.SkipTime();
		GameManager.ShowAD ();
	}
}
