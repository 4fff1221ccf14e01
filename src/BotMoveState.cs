using UnityEngine;

/// <summary>
/// Empty MonoBehaviour whose Start and Update do nothing.
/// </summary>
public class BotMoveState : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
