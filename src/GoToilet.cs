/*
 * Counts a timer down each physics step and shows the time left as an image fill. When the timer
 * runs out, a blink coroutine can start, and it starts only if isBlinking is false at that moment.
 * DoToilet acts only once the fill has reached zero: it stops blinking, restarts the countdown and
 * plays a random clip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GoToilet : MonoBehaviour
{
    public AudioClip[] clips;
    public AudioSource toiletAS;

    public Image fillImg;
    public Image blinkImg;

    public float time = 300;
    public float blinkTime = 1;

    float toiletTime;
    float curBlinkTime;

    bool isBlinking = true;

    void Awake()
    {
        toiletTime = 300;
    }

	void FixedUpdate ()
    {
        if (toiletTime > 0)
        {
            toiletTime -= Time.deltaTime;
            // The fill is the share of time left, so with time 300 and 150 left it is 0.5; the
            // clamp turns a step that overshoots below zero into exactly 0, which is what DoToilet
            // checks for.
            fillImg.fillAmount = Mathf.Clamp01(toiletTime/ time);
        }
        else
        {
            if (!isBlinking)
            {
                isBlinking = true;
                StartCoroutine(Blink());
            }
        }
	}

    IEnumerator Blink()
    {
        while (isBlinking)
        {
            yield return new WaitForSeconds(blinkTime);
            blinkImg.color = Color.clear;
            yield return new WaitForSeconds(0.25f);
            blinkImg.color = Color.white;
        }
    }

    public void DoToilet()
    {
        if (fillImg.fillAmount != 0)
        {
            return;
        }
        isBlinking = false;
        StopAllCoroutines();
        blinkImg.color = Color.white;
        toiletTime = time;
        int i = Random.Range(0, clips.Length);
        toiletAS.PlayOneShot(clips[i]);
    }
}
