/*
 * Inventory slot that tells a tap from a long press. Releasing within one second uses the item,
 * while holding for one second opens the item's info panel instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryCell : MonoBehaviour,IPointerDownHandler,IPointerUpHandler  {

	public ResType resType;
	public int itemInventoryIndex;
	public GameObject cellGo;

	float pressTime;
	/// <summary>
	/// True means no press is waiting. OnPointerDown clears it, and either OnPointerUp or the
	/// long-press check sets it again.
	/// </summary>
	bool isWaitUse = true;
	float waitTime = 1f;

	public void OnPointerDown (PointerEventData eventData){
		isWaitUse = false;
		// Real time is used, so the one-second hold ignores the time scale.
		pressTime = Time.realtimeSinceStartup;
	}

	public void OnPointerUp (PointerEventData eventData){
		if(!isWaitUse)
			InventoryController.Instance.UseItem(itemInventoryIndex);
		isWaitUse = true;
	}
		
	public void FixedUpdate() {
		if (!isWaitUse && Time.realtimeSinceStartup - pressTime >= waitTime) {
			// Setting the flag here makes the later pointer-up skip using the item.
			isWaitUse = true;
			GameManager.Instance.ShowItemInfo (resType, itemInventoryIndex);
		}
	}
}
