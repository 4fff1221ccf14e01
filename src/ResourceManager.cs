/*
 * Central resource catalogue and crafting controller. The resources array is the table every
 * GetResource* method scans by ResType, and Res reads names, icons and descriptions from it. Four
 * tab buttons pick a recipe list; InitRecepies fills the slot grid, a slot opens a two- or
 * three-ingredient panel, and its craft button runs StartCraftProgress, which takes ingredients
 * from InventoryController, adds the result and rebuilds the grid. currentRecipiesMenu is shared
 * state that every index lookup uses, so the grid, panel and craft must agree on it. GetResFromRay
 * and GetItemFromRay cast from the player camera to find and damage Res objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Ingredient list and produced Item; OpenRecipePanel lays out only lists of two or three entries.
/// </summary>
[System.Serializable]
public class Recipe
{
    public RecItem[] items;
    public Item result;
}

public class ResourceManager : MonoBehaviour
{
    public enum RecipiesType
    {
        TOOLS,
        WEAPONS,
        POTIONS,
        HOUSE
    }

    /// <summary>
    /// Set in Awake; Instance is null before that, and a later ResourceManager's Awake overwrites
    /// it.
    /// </summary>
    private static ResourceManager _instance;
    public static ResourceManager Instance { get { return _instance; } }

    /// <summary>
    /// Sprite given to slots beyond the current recipe count.
    /// </summary>
    public Sprite emptyCell;

    public Recipe[] recipiesTools;
    public Recipe[] recipiesWeapons;
    public Recipe[] recipiesPotions;
    public Recipe[] recipiesHouse;

    public Image btnTools;
    public Image btnWeapons;
    public Image btnPotions;
    public Image btnHouse;

    public RecipiesType currentRecipiesMenu;


    /// <summary>
    /// Lookups take the first entry per ResType; PutResourceInPoint uses every match.
    /// </summary>
    public ResourceItem [] resources; 
    /// <summary>
    /// The island part's player, set in the scene.
    /// </summary>
    public Str_Island_Game.PlayerController Player;
    /// <summary>
    /// Each slot needs a Button and children named Image and Text; recipes past slots.Length are
    /// not shown.
    /// </summary>
    public GameObject[] slots;

    [Header("REC 2 Panel")]
    public GameObject btn_r2_rec_0;
    public GameObject btn_r2_rec_1;
    public GameObject btn_r2_rec_res;
    public GameObject btn_r2_craft;
    public GameObject btn_r2_cancel;
    public GameObject r2_panel;

    [Header("REC 3 Panel")]
    public GameObject btn_r3_rec_0;
    public GameObject btn_r3_rec_1;
    public GameObject btn_r3_rec_2;
    public GameObject btn_r3_rec_res;
    public GameObject btn_r3_craft;
    public GameObject btn_r3_cancel;
    public GameObject r3_panel;


    /// <summary>
    /// Registers the singleton and wires the four tab buttons; each listener passes its own fixed
    /// tab to ShowRecBtn.
    /// </summary>
    void Awake()
    {
        _instance = this;
        Debug.LogWarning("ResourceManager init...");
        btnTools.GetComponent<Button>().onClick.AddListener(() => { ShowRecBtn(RecipiesType.TOOLS); });
        btnWeapons.GetComponent<Button>().onClick.AddListener(() => { ShowRecBtn(RecipiesType.WEAPONS); });
        btnPotions.GetComponent<Button>().onClick.AddListener(() => { ShowRecBtn(RecipiesType.POTIONS); });
        btnHouse.GetComponent<Button>().onClick.AddListener(() => { ShowRecBtn(RecipiesType.HOUSE); });
    }


    public void ShowRecBtn(RecipiesType recType)
    { 
        currentRecipiesMenu = recType;

        // Only the chosen tab's image gets alpha 1, the other three become fully transparent; the
        // grid is rebuilt afterwards to match the new tab.
        switch(recType)
        {
            case RecipiesType.TOOLS:
                btnTools.color = new Color(1, 1, 1, 1);
                btnWeapons.color = new Color(1, 1, 1, 0);
                btnPotions.color = new Color(1, 1, 1, 0);
                btnHouse.color = new Color(1, 1, 1, 0);
                break;

            case RecipiesType.WEAPONS:
                btnTools.color = new Color(1, 1, 1, 0);
                btnWeapons.color = new Color(1, 1, 1, 1);
                btnPotions.color = new Color(1, 1, 1, 0);
                btnHouse.color = new Color(1, 1, 1, 0);
                break;

            case RecipiesType.POTIONS:
                btnTools.color = new Color(1, 1, 1, 0);
                btnWeapons.color = new Color(1, 1, 1, 0);
                btnPotions.color = new Color(1, 1, 1, 1);
                btnHouse.color = new Color(1, 1, 1, 0);
                break;

            case RecipiesType.HOUSE:
                btnTools.color = new Color(1, 1, 1, 0);
                btnWeapons.color = new Color(1, 1, 1, 0);
                btnPotions.color = new Color(1, 1, 1, 0);
                btnHouse.color = new Color(1, 1, 1, 1);
                break;
        }

        InitRecepies();
    }


    /// <summary>
    /// Shows the slot grid, hides both recipe panels, then binds each slot to the recipe at the
    /// same index in the current tab's array; the recipiesTools default covers values outside the
    /// four cases.
    /// </summary>
    public void InitRecepies()
    {
        GameManager.Instance.panelSlots.SetActive(true);
        r2_panel.SetActive(false);
        r3_panel.SetActive(false);

        Recipe[] currentRecepies = recipiesTools;

        switch(currentRecipiesMenu)
        {
            case RecipiesType.TOOLS:
                currentRecepies = recipiesTools;
                break;

            case RecipiesType.WEAPONS:
                currentRecepies = recipiesWeapons;
                break;

            case RecipiesType.POTIONS:
                currentRecepies = recipiesPotions;
                break;

            case RecipiesType.HOUSE:
                currentRecepies = recipiesHouse;
                break;
        }

        for (int i = 0; i < slots.Length; i++) // slots - recipies panels
        {
            // Craftability is checked here against the inventory at call time, so the grid must be
            // rebuilt after the inventory changes.
            if(i < currentRecepies.Length)
            {
                slots[i].transform.FindChild("Image").GetComponent<Image>().enabled = true;
                slots[i].transform.FindChild("Image").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                slots[i].transform.FindChild("Image").GetComponent<Image>().sprite = GetResourceIcon(currentRecepies[i].result.resType);
                slots[i].transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(currentRecepies[i].result.resType);

                // Clearing first keeps repeated rebuilds from stacking handlers on the same
                // button.
                slots[i].GetComponent<Button>().onClick.RemoveAllListeners();
                // A for-loop variable is shared by every lambda made in the loop; the copy gives
                // each listener its own index, so slot 2 keeps 2 instead of the final loop value.
                int id = i;
                if(CanCraft(currentRecepies[i]))
                {
                    slots[i].GetComponent<Button>().onClick.AddListener(() => { BtnClicked(id, true); });
                }
                else
                {
                    slots[i].GetComponent<Button>().onClick.AddListener(() => { BtnClicked(id, false); });
                    // Uncraftable recipes still open their panel; the slot image is greyed to half
                    // alpha and the false flag leaves the craft button dead.
                    slots[i].transform.FindChild("Image").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                }
            }
            else
            {
                // Unused slots are blanked and lose their listeners, so clicking them does
                // nothing.
                slots[i].transform.FindChild("Image").GetComponent<Image>().enabled = false;
                slots[i].transform.FindChild("Image").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                slots[i].transform.FindChild("Image").GetComponent<Image>().sprite = emptyCell;
                slots[i].transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
                slots[i].GetComponent<Button>().onClick.RemoveAllListeners();
            }
        }
    }

    /// <summary>
    /// A recipe is craftable when every ingredient matches an inventory stack with enough amount.
    /// The count goes down once per ingredient, at the first stack that has enough.
    /// </summary>
    private bool CanCraft(Recipe recipe)
    {
        // num starts at the ingredient count; a two-item recipe with one match leaves num 1 and is
        // not craftable.
        int num = recipe.items.Length;

        foreach(var ritem in recipe.items)
        {
            foreach (var item in InventoryController.Instance.playerItems)
            {
                if (ritem.itemType == item.resType && ritem.itemNum <= item.amount)
                {
                    num -= 1;
                    break;
                }
            }
        }

        // A recipe with no items starts at 0 and counts as craftable.
        if(num == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void BtnClicked(int id, bool isCanCraft)
    {
        // Logs the slot index on the error log, then opens the panel with the craftability found
        // when the grid was built.
        Debug.LogError("BUTTON " + id.ToString());
        OpenRecipePanel(id, isCanCraft);
    }


    /// <summary>
    /// Hides the slot grid and fills the panel matching the ingredient count; a recipe with any
    /// other count shows neither panel.
    /// </summary>
    public void OpenRecipePanel(int id, bool isCanCraft)
    {
        GameManager.Instance.panelSlots.SetActive(false);

        var rec = GetRecipe(id, currentRecipiesMenu);

        // items
        if (rec.items.Length == 2)
        {
            r2_panel.SetActive(true);
            // Listeners are cleared each time so a craft handler from an earlier recipe never
            // lingers; when crafting is not allowed the button has none and is only dimmed.
            btn_r2_craft.GetComponent<Button>().onClick.RemoveAllListeners();

            if (isCanCraft)
            {
                // The recipe is looked up again by index in the menu current when crafting starts.
                btn_r2_craft.GetComponent<Button>().onClick.AddListener(() => { ShowCraftProgress(id); }); 
                btn_r2_craft.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                btn_r2_craft.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }

            btn_r2_cancel.GetComponent<Button>().onClick.RemoveAllListeners();
            // Cancel restores the grid without rebuilding it.
            btn_r2_cancel.GetComponent<Button>().onClick.AddListener(() => { ButtonCraftCancel(); });

            // images
            btn_r2_rec_0.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(rec.items[0].itemType);
            btn_r2_rec_1.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(rec.items[1].itemType);
            btn_r2_rec_res.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(rec.result.resType);

            btn_r2_rec_0.transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(rec.items[0].itemType);
            btn_r2_rec_1.transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(rec.items[1].itemType);
            btn_r2_rec_res.transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(rec.result.resType);

            // The first child of each cell's Image shows the required amount, or for the result
            // cell the produced amount.
            btn_r2_rec_0.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = rec.items[0].itemNum.ToString();
            btn_r2_rec_1.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = rec.items[1].itemNum.ToString();
            btn_r2_rec_res.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = rec.result.amount.ToString();

            // descriptions
            r2_panel.transform.FindChild("Info").GetComponent<Text>().text = GetResourceInfo(rec.result.resType);
        }

        // The three-item panel mirrors the two-item one with a third ingredient cell.
        if (rec.items.Length == 3)
        {
            r3_panel.SetActive(true);
            btn_r3_craft.GetComponent<Button>().onClick.RemoveAllListeners();

            if (isCanCraft)
            {
                btn_r3_craft.GetComponent<Button>().onClick.AddListener(() => { ShowCraftProgress(id); });
                btn_r3_craft.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                btn_r3_craft.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }

            btn_r3_cancel.GetComponent<Button>().onClick.RemoveAllListeners();
            btn_r3_cancel.GetComponent<Button>().onClick.AddListener(() => { ButtonCraftCancel(); });

            // images
            btn_r3_rec_0.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(rec.items[0].itemType);
            btn_r3_rec_1.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(rec.items[1].itemType);
            btn_r3_rec_2.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(rec.items[2].itemType);
            btn_r3_rec_res.transform.FindChild("resImg").GetComponent<Image>().sprite = GetResourceIcon(rec.result.resType);
            // text
            btn_r3_rec_0.transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(rec.items[0].itemType);
            btn_r3_rec_1.transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(rec.items[1].itemType);
            btn_r3_rec_2.transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(rec.items[2].itemType);
            btn_r3_rec_res.transform.FindChild("Text").GetComponent<Text>().text = GetResourceName(rec.result.resType);

            btn_r3_rec_0.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = rec.items[0].itemNum.ToString();
            btn_r3_rec_1.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = rec.items[1].itemNum.ToString();
            btn_r3_rec_2.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = rec.items[2].itemNum.ToString();
            btn_r3_rec_res.transform.FindChild("Image").GetChild(0).GetComponent<Text>().text = rec.result.amount.ToString();

            // descriptions
            r3_panel.transform.FindChild("Info").GetComponent<Text>().text = GetResourceInfo(rec.result.resType);
        }

    }

    /// <summary>
    /// Only toggles visibility; slot listeners and craftability from the last InitRecepies stay as
    /// they were.
    /// </summary>
    private void ButtonCraftCancel()
    {
        GameManager.Instance.panelSlots.SetActive(true);
        r2_panel.SetActive(false);
        r3_panel.SetActive(false);
    }

    /// <summary>
    /// Picks the tab's array, defaulting to tools, and indexes it directly; an id outside the array
    /// throws IndexOutOfRangeException.
    /// </summary>
    public Recipe GetRecipe(int id, RecipiesType recType)
    {
        Recipe[] currentRecepies = recipiesTools;

        switch (recType) // Get menu recipies
        {
            case RecipiesType.TOOLS:
                currentRecepies = recipiesTools;
                break;

            case RecipiesType.WEAPONS:
                currentRecepies = recipiesWeapons;
                break;

            case RecipiesType.POTIONS:
                currentRecepies = recipiesPotions;
                break;

            case RecipiesType.HOUSE:
                currentRecepies = recipiesHouse;
                break;
        }

        return currentRecepies[id];
    }

    void ShowCraftProgress(int recId)
    {
        // The string form of StartCoroutine passes recId as the single argument of
        // StartCraftProgress.
        StartCoroutine("StartCraftProgress", recId);
    }

    /// <summary>
    /// Hides the panels, shows an ad and the progress bar, animates the bar, then consumes
    /// ingredients, adds the result and refreshes the grid and player stats. Ingredients are taken
    /// from the inventory as it stands after the bar finishes.
    /// </summary>
    IEnumerator StartCraftProgress(int recId)
    {
        var rec = GetRecipe(recId, currentRecipiesMenu);
        r2_panel.SetActive(false);
        r3_panel.SetActive(false);
        GameManager.ShowAD();

        GameManager.Instance.ShowCraftProgress(true);
        GameManager.Instance.sndCraft.Play();
        float perc = 0f;

        // perc grows by five times the frame time, so the bar fills in about 0.2 s; at 60 fps each
        // step is about 0.083, roughly 12 frames.
        while (perc <= 1f)
        {
            GameManager.Instance.craftProgress.fillAmount = perc;
            yield return null;
            perc += Time.deltaTime * 5;
        }

        // Remove resourses
        foreach(var ritem in rec.items)
        {
            // The ingredient comes from the first stack with enough, as CanCraft counted it.
            // Removal happens after the inner loop, because changing playerItems while iterating it
            // would throw.
            Item itemToRemove = null;
            foreach (var item in InventoryController.Instance.playerItems)
            {
                if(ritem.itemType == item.resType && ritem.itemNum <= item.amount)
                {
                    // Takes the needed amount from that stack; a stack brought to zero is removed
                    // below.
                    item.amount -= ritem.itemNum;
                    if(item.amount <= 0)
                    {
                        itemToRemove = item;
                    }
                    break;
                }
            }

            if(itemToRemove != null)
            {
                InventoryController.Instance.playerItems.Remove(itemToRemove);
            }
        }

        // Craft

        InventoryController.Instance.AddItem(rec.result);
        GameManager.Instance.playerController.player.statCraftedItems++;
        GameManager.Instance.ShowCraftProgress(false);
        GameManager.Instance.panelSlots.SetActive(true);
        r2_panel.SetActive(false);
        r3_panel.SetActive(false);
        // Rebuilding rechecks craftability against the reduced inventory.
        InitRecepies();
        GameManager.Instance.playerController.UpdatePlayerPanelStats();
   }

    /// <summary>
    /// Instantiates the prefab of every resources entry with this type, so duplicate entries give
    /// several objects; returns true if at least one was placed, false when none match or all lack
    /// a prefab.
    /// </summary>
    public bool PutResourceInPoint(ResType resType, Vector3 position, Quaternion rotation)
    {
        bool sucess = false;

        foreach (ResourceItem r in resources)
        {
            if (r.resType == resType)
            {
                if (r.prefab != null)
                {
                    Instantiate(r.prefab, position, rotation);
                    sucess = true;
                }
                else
                {
                    Debug.LogError("Prefab" + r.resType.ToString() + " is not found");
                }
            }
        }

        return sucess;
    }

    /// <summary>
    /// Casts from the player camera along its forward axis up to distance; returns the Res only
    /// when the nearest hit collider is tagged Res and its enabled field is true, otherwise null.
    /// </summary>
    public Res GetResFromRay(float distance)
    {
        Ray r = new Ray(GameManager.Instance.playerController.playerCamera.transform.position, GameManager.Instance.playerController.playerCamera.transform.forward);
        RaycastHit hit;
        Res result = null;

        if (Physics.Raycast(r, out hit, distance))
        {
            if (hit.collider.tag == "Res")
            {
                Res item = hit.collider.GetComponent<Res>();
                if (item != null)
                {
                    if (item.enabled)
                    {
                        result = item;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Makes one harvest hit on the Res in front of the camera and returns an Item only on the hit
    /// that depletes it; every other case returns null. Objects tagged Boat are sent Use instead.
    /// </summary>
    public Item GetItemFromRay(float distance, int stoneDamage, int treeDamage, int force)
    {
        Ray r = new Ray(GameManager.Instance.playerController.playerCamera.transform.position, GameManager.Instance.playerController.playerCamera.transform.forward);
        RaycastHit hit;
        Item result = null;

        if (Physics.Raycast(r, out hit, distance))
        {
            if (hit.collider.tag == "Res")
            {
                Res item = hit.collider.GetComponent<Res>();
                if (item != null && item.enabled)
                {
					Debug.Log ("res enabl");
					if (item.resType == ResType.TIMBER_30)
					{
						GameManager.Instance.sndCutTree.Play ();
					}
					else if (item.resType == ResType.STONE_26 || item.resType == ResType.COAL_06 || item.resType == ResType.FLINT_11)
					{
						GameManager.Instance.sndMine.Play ();
					}
					else
					{					
						GameManager.Instance.sndCutTree.Play ();
					}

					// Non-usable resources take damage by kind, on the same counter Res.Collect
					// lowers by one; with useCountToDestroy 5 and stoneDamage 2, stone needs three
					// hits: 3, 1, -1.
					if (!item.canUsing) {
						if (item.resType == ResType.STONE_26 || item.resType == ResType.COAL_06 || item.resType == ResType.FLINT_11) {
							item.useCountToDestroy -= stoneDamage;
						} else if (item.resType == ResType.TREE || item.resType == ResType.TIMBER_30) {
							item.useCountToDestroy -= treeDamage;
						} else {
							item.useCountToDestroy -= force;
						}
						if (item.useCountToDestroy <= 0) {
							// Clearing enabled first keeps later rays from returning this resource
							// during the 0.1 s before Delete's ReplaceToPrefab runs.
							item.enabled = false;
							result = new Item (item.resType, item.Amount);
							if (item.resType == ResType.TIMBER_30) {
								// Integer Random.Range excludes 3, so fiber is 1 or 2 and goes
								// straight into the inventory, apart from the returned timber.
								int fiberRandom = Random.Range (1, 3);
								if (fiberRandom > 0) {
									InventoryController.Instance.AddItem (new Item (ResType.FIBER_08, fiberRandom));
								}
							}
							item.Delete ();
						}
					} else {
						// Usable resources are not damaged; SendMessage calls a Use method on the
						// hit object's components.
						item.SendMessage ("Use");
					}
                }
            }
            // Checked apart from the Res branch; a boat is sent Use and the method still returns
            // null.
            if (hit.collider.tag == "Boat")
            {
                hit.collider.gameObject.SendMessage("Use");
            }
        }

        return result;
    }

    /// <summary>
    /// Linear scan returning the first entry with this type, or null.
    /// </summary>
    public ResourceItem GetResourceItem(ResType resType)
    {
        foreach (ResourceItem r in resources)
        {
            if (r.resType == resType)
            {
                return r;
            }

        }
        return null;
    }

    /// <summary>
    /// Returns the first matching entry's description, or null when the type is absent from
    /// resources.
    /// </summary>
    public string GetResourceInfo(ResType resType)
    {
        foreach (ResourceItem r in resources)
        {
            if (r.resType == resType)
            {
                return r.description;
            }
        }
        return null;
    }

    public string GetResourceName(ResType resType)
    {
        foreach (ResourceItem r in resources)
        {
            if (r.resType == resType)
            {
                return r.name;
            }
        }
        return null;
    }

    public string GetResourceIdKey(ResType resType)
    {
        foreach (ResourceItem r in resources)
        {
            if (r.resType == resType)
            {
                return r.idKey;
            }
        }
        return null;
    }

	/// <summary>
	/// Falls back to ItemType.RESOURCE for unknown types, since an enum value cannot be null.
	/// </summary>
	public ItemType GetResourceItemType(ResType resType)
	{
		foreach (ResourceItem r in resources)
		{
			if (r.resType == resType)
			{
				return r.itemType;
			}
		}
		return ItemType.RESOURCE;
	}

	/// <summary>
	/// Unknown types give 0.
	/// </summary>
	public int GetResourceParam(ResType resType)
	{
		foreach (ResourceItem r in resources)
		{
			if (r.resType == resType)
			{
				return r.param;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns null for unknown types; InitRecepies and OpenRecipePanel then assign that null as
	/// the sprite.
	/// </summary>
	public Sprite GetResourceIcon(ResType resType)
    {
        foreach (ResourceItem r in resources)
        {
            if (r.resType == resType)
            {
                return r.icon;
            }

        }
        return null;
    }

}
