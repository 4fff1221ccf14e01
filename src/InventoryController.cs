/*
 * Keeps the player's item stacks in a list and mirrors them into a fixed row of UI cells. Start
 * either seeds a starting kit through AddItem or rebuilds the list from the PlayerPrefs amounts
 * written on quit. AddItem merges amounts into any existing stack of the same resource type. The
 * cells are refreshed only by InitInventory, which stamps each cell with its list index. UseItem
 * reads that index back to eat food, equip a weapon or enter build mode, so InitInventory has to
 * run again whenever the list order changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class InventoryController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it is null until an InventoryController has awoken, and the last one to
	/// awake replaces any earlier one.
	/// </summary>
	private static InventoryController _instance;
	public static InventoryController Instance { get { return _instance; } }

	/// <summary>
	/// InitInventory looks up children named Image, Text, Num and NumImg in each cell and reads its
	/// InventoryCell and Button components.
	/// </summary>
	public Image[] itemsGUI;
	/// <summary>
	/// AddItem merges matching resource types, so a list filled through it holds one stack per
	/// type.
	/// </summary>
	public List<Item> playerItems;

	public Image weaponImg;

	/// <summary>
	/// Cell i shows stack i while such a stack exists and is blanked otherwise; with 10 stacks and
	/// 8 cells, stacks 8 and 9 get no cell.
	/// </summary>
	public void InitInventory() {
		for (int i=0; i<itemsGUI.Length; i++) {
			if(i < playerItems.Count) {
				itemsGUI [i].transform.FindChild ("Image").gameObject.SetActive (true);
				itemsGUI [i].transform.FindChild ("Text").gameObject.SetActive (true);
				itemsGUI [i].transform.FindChild ("Num").gameObject.SetActive (true);
				itemsGUI [i].transform.FindChild ("NumImg").gameObject.SetActive (true);

				itemsGUI [i].transform.FindChild ("Image").GetComponent<Image> ().sprite = ResourceManager.Instance.GetResourceIcon(playerItems [i].resType);
				itemsGUI [i].transform.FindChild ("Text").GetComponent<Text> ().text = ResourceManager.Instance.GetResourceName(playerItems [i].resType);

				itemsGUI [i].transform.FindChild ("Num").GetComponent<Text> ().text = playerItems [i].amount.ToString();

				// The stored list index goes stale once playerItems is reordered or shrunk, until
				// this method runs again.
				InventoryCell cell = itemsGUI [i].GetComponent<InventoryCell> ();
				cell.itemInventoryIndex = i;
				cell.resType = playerItems[i].resType;
				cell.cellGo = itemsGUI [i].gameObject;
			} else {
				itemsGUI [i].transform.FindChild ("Image").gameObject.SetActive (false);
				itemsGUI [i].transform.FindChild ("Text").gameObject.SetActive (false);
				itemsGUI [i].transform.FindChild ("Num").gameObject.SetActive (false);
				itemsGUI [i].transform.FindChild ("NumImg").gameObject.SetActive (false);

				// Blanked cells get ResType.NONE, which UseItem(int) checks so that clicking an
				// empty cell does nothing.
				itemsGUI [i].GetComponent<Button> ().onClick.RemoveAllListeners ();
				itemsGUI [i].GetComponent<InventoryCell> ().resType = ResType.NONE;
			}
		}
	}

	/// <summary>
	/// Takes a cell index, not a list index; the cell supplies the list index that the private
	/// overload needs.
	/// </summary>
	public void UseItem(int index) {
		InventoryCell cell = itemsGUI [index].GetComponent<InventoryCell> ();
		if (cell.resType != ResType.NONE) {
			UseItem (cell.cellGo, cell.resType, cell.itemInventoryIndex);
		}
	}

	private void UseItem(GameObject btnObj, ResType resType, int inventoryId) {
		ResourceItem item = ResourceManager.Instance.GetResourceItem (resType);

		if (item.itemType == ItemType.FOOD) {
			Debug.LogWarning ("USE FOOD");

			Debug.Log ("Use food");
			// param is read as hundredths: a param of 25 adds 0.25 to both hp and food, and hp 0.9
			// becomes 1.15 and is clamped to 1 below.
			playerItems [inventoryId].amount--;
			GameManager.Instance.playerController.player.hp += item.param / 100f;
			GameManager.Instance.playerController.player.food += item.param / 100f;
			GameManager.Instance.sndEat.Play ();

			if (GameManager.Instance.playerController.player.hp > 1f)
				GameManager.Instance.playerController.player.hp = 1f;
			if (GameManager.Instance.playerController.player.food > 1f)
				GameManager.Instance.playerController.player.food = 1f;

			// RemoveAt shifts every later stack down one place, so InitInventory runs next to
			// renumber the cells.
			if (playerItems [inventoryId].amount <= 0) {
				playerItems.RemoveAt (inventoryId);
			}

			InitInventory ();

			GameManager.Instance.playerController.UpdatePlayerPanelStats ();
			return;

		} else if (item.itemType == ItemType.WEAPON) {

			// Resource types not listed in the switch make no SetWeapon call here.
			GameManager.Instance.playerController.resetBuild ();

			switch (item.resType) {
			case ResType.AXE_00:
				GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.AXE);
				break;
			case ResType.BOW_02:
				GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.BOW);
				break;
			case ResType.FISH_POD_10:
				GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.FISHPOLE);
				break;
			case ResType.KNIFE_16:
				GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.KNIFE);
				break;
			case ResType.PICK_21:
				GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.PICK);
				break;
			case ResType.SWORD_28:
				GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.SWORD);
				break;
			}
			// Returning here keeps the ARM reset at the end of the method from replacing the
			// weapon just chosen.
			return;
		} else if (item.itemType == ItemType.BUILDING) {
			Debug.Log ("Bild Item");
			GameManager.Instance.playerController.SetBuildMode (item);
			GameManager.Instance.panelPlayerInfo.SetActive (false);
			GameManager.Instance.canvasGame.enabled = false;
			GameManager.Instance.canvasControllers.enabled = true;

			GameManager.Instance.canvasGame.enabled = true;
		} 
		// Reached by building items and by any item type other than food or weapon.
		GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.ARM);
	}

	public void DelItem() {
		Item itemToDel = null;
		foreach (Item item in playerItems) {
			if (item.amount <= 0) {
				Debug.Log(item.resType);
				Debug.Log (item.amount);
				itemToDel = item;
			}
		}
	}

	private void Awake() {
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("additems");

		// "newgame" is 0 when the menu's Load started the game; anything else is a new game.
		if (PlayerPrefs.GetInt ("newgame", 1) == 0) {
			LoadInventory ();
			return;
		}

		// Each AddItem call also posts a "+ n name" message, so MsgManager.Instance must already
		// be set when Start runs.
		AddItem (ResType.AXE_00, 1);
		AddItem (ResType.BED_01, 3);
		AddItem (ResType.MEAT_18, 5);
		AddItem (ResType.HEALTH_POTION_15, 5);
		AddItem (ResType.BOW_02, 1);
		AddItem (ResType.CAMPFIRE_04, 3);
		AddItem (ResType.KNIFE_16, 1);
		AddItem (ResType.BOX_03, 20);
		AddItem (ResType.STONE_26, 10);
		AddItem (ResType.TIMBER_30, 12);
	}

	/// <summary>
	/// The save that LoadInventory reads: each resource's amount held (0 when none) under its idKey.
	/// </summary>
	private void OnApplicationQuit() {
		// Zeroing every known key first means a type the player no longer holds reads back as 0 on
		// load, not as an older amount.
		foreach (ResourceItem resourceItem in ResourceManager.Instance.resources) {
			PlayerPrefs.SetInt (resourceItem.idKey, 0);
		}
		foreach (Item item in playerItems) {
			PlayerPrefs.SetInt (ResourceManager.Instance.GetResourceIdKey (item.resType), item.amount);
		}
		// ManuManager checks this flag before it shows or acts on the Load button.
		PlayerPrefs.SetInt ("haveSave", 1);
		PlayerPrefs.Save ();
	}

	private void LoadInventory() {

		Debug.LogWarning ("Loading playerItems...");
		// Replaces any inspector-assigned list, and the stacks come back in
		// ResourceManager.resources order rather than their earlier order.
		playerItems = new List<Item> ();
		foreach (ResourceItem resourceItem in ResourceManager.Instance.resources) {
			int amount = PlayerPrefs.GetInt (resourceItem.idKey, 0);
			if (amount > 0) {
				AddItem (resourceItem.resType, amount);
			}
		}
	}

	/// <summary>
	/// num is added as given, and the pickup message is posted whether the stack is merged or new.
	/// </summary>
	public void AddItem(ResType resType, int num) {
		foreach (Item i in playerItems) {
			if (i.resType == resType) {
				i.amount += num;
				Debug.Log (i.ToString () + " was added");
				MsgManager.Instance.AddMsg ( "+ " + num.ToString() + " " + ResourceManager.Instance.GetResourceName(resType));
				return;
			}
		}
		// if there wasnt any item resType, create new item
		Item item = new Item (resType, num);
		playerItems.Add (item);
		MsgManager.Instance.AddMsg ( "+ " + num.ToString() + " " + ResourceManager.Instance.GetResourceName(resType));
	}

	/// <summary>
	/// A null item is ignored, and a new stack copies the type and amount, so later changes to the
	/// argument do not touch the stored stack.
	/// </summary>
	public void AddItem(Item item) {
		if (item != null) {
			foreach (Item i in playerItems) {
				if (i.resType == item.resType) {
					i.amount += item.amount;
					Debug.Log (i.ToString () + " was added");
					MsgManager.Instance.AddMsg ("+ " + item.amount.ToString () + " " + ResourceManager.Instance.GetResourceName (item.resType));
					return;
				}
			}

			// if there wasnt any item resType, create new item
			Item newItem = new Item (item.resType, item.amount);

			playerItems.Add (newItem);

			Debug.Log (newItem.ToString () + " was created and added");
			MsgManager.Instance.AddMsg ("+ " + item.amount.ToString () + " " + ResourceManager.Instance.GetResourceName (item.resType));
		}

	}

}
