using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// The game scene's hub: the shared references the scripts read, and the panels and screens they
/// open.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public PlayerController playerController;
    public BotController botController;
    public GameObject botHealthBarPrefab;

    public Image btnAction;
    public Sprite btnCraft;

    public AudioSource sndFX;
    public AudioSource sndJump;
    public AudioSource sndHeartbeat;
    public AudioSource sndHit;
    public AudioSource sndGetCoins;
    public AudioSource sndCraft;
    public AudioSource sndEat;
    public AudioSource sndCutTree;
    public AudioSource sndMine;

    public GameObject waterPlaneReflective;
    public GameObject waterPlaneUnderWater;

    public GameObject panelSlots;
    public Image craftProgress;
    public GameObject panelPlayerInfo;
    public Canvas canvasGame;
    public Canvas canvasControllers;

    public Button useButton;
    public GameObject useButtonObject;

    public GameObject panelObjectInfo;
    public Text txtObjectInfo;
    public Image barObjectInfo;
    public ItemInfoPanel itemInfoPanel;
    public GameObject lvlUpScreen;
    public GameObject deathScreen;

    /// <summary>
    /// Set by the scene's pause button; the island player and animals pause while it is true.
    /// </summary>
    public bool IsPaused { get; set; }

    /// <summary>
    /// Fraction is the part of the object's uses left, 0 to 1.
    /// </summary>
    public void SetObjectInfoGUI(string name, float fraction)
    {
        panelObjectInfo.SetActive(true);
        txtObjectInfo.text = name;
        barObjectInfo.fillAmount = fraction;
    }

    public void HideObjectInfoGUI()
    {
        panelObjectInfo.SetActive(false);
    }

    public void ShowCraftProgress(bool isShow)
    {
        craftProgress.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Index is the item's place in playerItems; its amount is shown with the table's icon, name and
    /// description.
    /// </summary>
    public void ShowItemInfo(ResType resType, int index)
    {
        // NONE marks an empty cell, which has no item to show.
        if (resType == ResType.NONE)
        {
            return;
        }
        itemInfoPanel.ShowItemInfo(ResourceManager.Instance.GetResourceIcon(resType), ResourceManager.Instance.GetResourceName(resType),
            ResourceManager.Instance.GetResourceInfo(resType), InventoryController.Instance.playerItems[index].amount, index);
    }

    public void ShowLvlUpScreen()
    {
        lvlUpScreen.SetActive(true);
    }

    public void PlayerDie()
    {
        deathScreen.SetActive(true);
    }

    public void CameraShake()
    {
        StartCoroutine(Shake(Camera.main.transform));
    }

    /// <summary>
    /// Jolts the camera for 0.3 seconds, then puts it back where it was.
    /// </summary>
    IEnumerator Shake(Transform cam)
    {
        Vector3 startPos = cam.localPosition;
        float t = 0;
        while (t < 0.3f)
        {
            cam.localPosition = startPos + Random.insideUnitSphere * 0.1f;
            yield return null;
            t += Time.deltaTime;
        }
        cam.localPosition = startPos;
    }

    public static void ShowAD()
    {
        Advertisement.Show();
    }
}
