/*
 * While this object is enabled, game time runs at a tenth of normal speed and the target object is
 * shown. Disabling restores normal time and hides the target.
 */
using UnityEngine;

public class OnEnableTrigger : MonoBehaviour {

	public GameObject targetObject;
	void OnEnable () {
		Time.timeScale = 0.1f;
		targetObject.SetActive (true);
	}

	void OnDisable () {
		Time.timeScale = 1f;
		targetObject.SetActive (false);
	}
}
