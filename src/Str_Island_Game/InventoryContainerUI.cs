/*
 * Keeps a grid of slot objects in step with the player's inventory, which is read fresh from the
 * ResourceManager singleton on each access. Awake creates slotsMinCount empty slots and fills
 * them. UpdateContainerUI adds slots in blocks of slotsAddAmount when items outnumber slots and
 * trims back to the minimum when slots outnumber items; slot i then shows item i. Without an
 * inventory, the slots are trimmed and emptied.
 */
using System.Collections.Generic;
using UnityEngine;
using Str_Island_Game;

namespace Str_Island_Game {
	public class InventoryContainerUI : MonoBehaviour {

	    public InventoryContainer inventory {
	        get {
                return Singleton<ResourceManager>.Instance.Player.inventory;
            }
        }

        public List<InventorySlotUI> uiSlots;
        public RectTransform myRTransform;

        public GameObject itemSlotPrefab;
        private GameObject tmpGO;

        public int slotsMinCount = 12;
        public int slotsAddAmount = 3;

	    void Awake()
	    {
	        myRTransform = GetComponent<RectTransform>();
            uiSlots = new List<InventorySlotUI>();

	        for (int i = 0; i < slotsMinCount; i++)
	        {
                uiSlots.Add(CreateEmptySlot());
	        }

	        UpdateContainerUI();
	    }

        public void UpdateContainerUI()
        {
            if (inventory != null)
            {
                CheckInventoryCapacity();
            }
            else
            {
                CheckSlotsCapacity();
                ClearSlots();
            }
        }

        private void CheckInventoryCapacity()
        {
            // Shrinking cuts back to slotsMinCount, then grows again to fit the items.
            if (uiSlots.Count > inventory.Items.Count)
            {
                CheckSlotsCapacity();
            }
            if (uiSlots.Count < inventory.Items.Count)
            {
                int delta = inventory.Items.Count - uiSlots.Count;
                // Slots are added in whole blocks, rounding up: with 12 slots, 17 items and blocks
                // of 3, a delta of 5 gives 2 blocks, so 6 new slots and 18 in all. slotsAddAmount
                // must be above zero for this division.
                int mod = delta%slotsAddAmount;

                if (mod > 0)
                {
                    mod = (delta/slotsAddAmount)+1;
                }
                else
                {
                    mod = delta/slotsAddAmount;
                }

                mod = mod*slotsAddAmount;

                for (int i = 0; i < mod; i++)
                {
                    uiSlots.Add(CreateEmptySlot());
                }
            }

	        // Items fill the slots in list order; any extra slots are cleared.
	        for (int i = 0; i < uiSlots.Count; i++)
	        {
                uiSlots[i].Item = i < inventory.Items.Count ? inventory.Items[i] : null;
            }
        }

        private void CheckSlotsCapacity()
        {
            if (uiSlots.Count > slotsMinCount)
            {
                for (int i = slotsMinCount; i < uiSlots.Count; i++)
                {
                    // The slot component sits on a child, so its parent, the instantiated prefab
                    // root, is destroyed. The range is removed from the list after the loop so
                    // that indices stay valid while the loop runs.
                    Destroy(uiSlots[i].transform.parent.gameObject);
                }
                uiSlots.RemoveRange(slotsMinCount, uiSlots.Count - slotsMinCount);
            }
        }

	    private void ClearSlots()
	    {
	        for (int i = 0; i < uiSlots.Count; i++)
	        {
                // Unity treats destroyed objects as equal to null, so such entries are replaced
                // with fresh slots.
                if (uiSlots[i] == null)
                {
                    uiSlots[i] = CreateEmptySlot();
                }
                else
                {
                    uiSlots[i].Item = null;
                }
            }
	    }

		private InventorySlotUI CreateEmptySlot()
		{
		    tmpGO = (GameObject) Instantiate(itemSlotPrefab);
		    var ret = tmpGO.GetComponentInChildren<InventorySlotUI>();
            // InventorySlotUI must sit below the prefab root so that its parent exists. Passing
            // false keeps the parent's local layout values under this container.
            ret.GetComponent<RectTransform>().parent.SetParent(myRTransform,false);

            ret.Item = null;
		    return ret;
		}
	}
}
