using UnityEngine;

/// <summary>
/// Pulses the scale of a UI element by up to 20% above and below its starting scale.
/// </summary>
public class ArrowScale : MonoBehaviour {

	Vector3 locSize;
	float offset;
	RectTransform rect;

	void Start () {
		rect = GetComponent<RectTransform> ();
		locSize = rect.localScale;
	}
	
	void Update () {
		// At 6 radians per second the sine wave repeats about every 1.05 seconds (2π/6).
		offset += Time.deltaTime * 6;
		rect.localScale = locSize * (1 + 0.2f * Mathf.Sin (offset));
	}
}
