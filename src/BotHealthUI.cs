/*
 * Floating health bar for a bot. It reparents itself under the scene's Bot Canvas, tracks a world
 * anchor on screen, and hides itself lifeTime seconds after its last update or as soon as the
 * anchor is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotHealthUI : MonoBehaviour {

    public Image barProgress;
    public float lifeTime = 2;
    float curLifeTime;
    Transform selfPosition;
    public RectTransform myRTransform;

    void Awake() {
        // Overrides any inspector value with this object's own RectTransform.
        myRTransform = GetComponent<RectTransform>();
        // Requires an object named Bot Canvas in the scene. Passing false keeps the bar's local
        // layout values under the canvas.
        myRTransform.SetParent(GameObject.Find("Bot Canvas").GetComponent<RectTransform>(),false);
        // The bar starts hidden and first appears on a health update.
        gameObject.SetActive(false);
    }

    void FixedUpdate() {
    // FixedUpdate does not run while the object is inactive, so this timer is frozen while the bar
    // is hidden.
    curLifeTime += Time.deltaTime;
        
        if(selfPosition != null)
            myRTransform.position = Camera.main.WorldToScreenPoint(selfPosition.position);
        else
        {
            // A destroyed or unset anchor hides the bar and resets the timer, so ShowBar will not
            // bring it back.
            gameObject.SetActive(false);
            curLifeTime= 0;
            return;
        }
        
        // With lifeTime 2, the bar disappears 2 seconds after the most recent update.
        if(curLifeTime >= lifeTime){
            gameObject.SetActive(false);
            curLifeTime= 0;
        }
    }

    public void Initialize(Transform healthPoint) {
        selfPosition = healthPoint;
    }

	
	/// <summary>
	/// Needs an anchor set through Initialize or UpdateHealthBar, since the screen position is read
	/// from selfPosition.
	/// </summary>
	public void UpdateHealtNormalized (float progress) {
        if(!gameObject.activeSelf){
            gameObject.SetActive(true);
        }
        // Resetting the timer gives each update a full lifeTime of visibility.
        curLifeTime = 0;
        barProgress.fillAmount = progress;
        myRTransform.position = Camera.main.WorldToScreenPoint(selfPosition.position);
	}

    /// <summary>
    /// Keeps curLifeTime, so ShowBar can restore a bar that was hidden mid-display.
    /// </summary>
    public void HideBar () {
        gameObject.SetActive(false);
	}

    public void ShowBar () {
        // Only a bar hidden within its life time comes back; an expired or never shown one counts 0.
        if(curLifeTime > 0){
            gameObject.SetActive(true);
        }
	}

    public void DestroySelf(){
	    Destroy(gameObject);
    }

    /// <summary>
    /// Does the same as UpdateHealtNormalized and also replaces the anchor before placing the bar.
    /// </summary>
    public void UpdateHealthBar(float progress,Transform healthPoint)
    {
        if(!gameObject.activeSelf){
            gameObject.SetActive(true);
        }
        curLifeTime = 0;
        barProgress.fillAmount = progress;
        selfPosition = healthPoint;
        myRTransform.position = Camera.main.WorldToScreenPoint(selfPosition.position);
	}
}
