/*
 * Sets the fill of a health bar image to a given fraction, and on start caches the Bot found on
 * the parent transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlignToplayer : MonoBehaviour {

	Bot bot;
	Quaternion q;
	public Image bar;

	void Start(){
		bot = transform.parent.GetComponent <Bot>();
	}

	void FixedUpdate () {
	}

	public void UpdateHealthBar(float progress){
		bar.fillAmount = progress;
	}
}
