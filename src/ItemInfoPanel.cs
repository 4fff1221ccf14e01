/*
 * Detail panel for one inventory slot, shown in place of the inventory panel. It displays an
 * item's icon, title, description and amount, uses or removes the item at the stored index, and on
 * close rebuilds the inventory and shows its panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoPanel : MonoBehaviour {

    public GameObject inventoryPanel;
	public Image itemIcon;
	public Text itemTitle;
	public Text itemAmount;
	public Text itemDescription;

	public int indexInInventory;

	public void ShowItemInfo(Sprite icon, string title, string description, int amount, int index){
		itemIcon.sprite = icon;
		itemTitle.text = title;
		itemAmount.text = amount.ToString ();
		itemDescription.text = description;
		// The index is used later by the use and remove buttons, so it refers to the list as it
		// was when the panel opened.
		indexInInventory = index;
        inventoryPanel.SetActive(false);

        gameObject.SetActive (true);
	}

	public void UseCurentItem(){
		Item item = InventoryController.Instance.playerItems[indexInInventory];
		InventoryController.Instance.UseItem (indexInInventory);
        
        // The stack is read through the reference taken before the use, since spending its last unit
        // removes it from the list.
        if (item.amount <= 1)
        {
            // Reaching this branch with one unit left means the stack is now used up, so the panel
            // closes.
            itemAmount.text = item.amount.ToString();
            CloseItemInfoPanel();
        }
        else
        {
            // The label shows the amount as it is after the use.
            itemAmount.text = item.amount.ToString();
        }
    }

	public void RemoveCurentItem(){

        // The item type is read before removal, because it comes from the entry about to be
        // removed.
        ItemType type = ResourceManager.Instance.GetResourceItemType (InventoryController.Instance.playerItems [indexInInventory].resType);
		if (type == ItemType.WEAPON) {
			// Discarding a weapon switches the player back to bare hands.
			GameManager.Instance.playerController.SetWeapon (PlayerController.Weapon.ARM);
		}
			
		// Removes the whole stack at once, whatever its amount.
		InventoryController.Instance.playerItems.RemoveAt (indexInInventory);
			
		CloseItemInfoPanel();
	}

	public void CloseItemInfoPanel(){
		// The inventory is rebuilt so that each cell's index matches the list after any removal.
		InventoryController.Instance.InitInventory ();
	    inventoryPanel.SetActive(true);
        gameObject.SetActive (false);
	}

}
