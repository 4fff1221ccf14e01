using UnityEngine;
using UnityEngine.UI;

namespace Str_Island_Game {
	/// <summary>
	/// One slot of InventoryContainerUI; setting Item shows its icon, name and count, null clears it.
	/// </summary>
	public class InventorySlotUI : MonoBehaviour {

		public Image icon;
		public Text itemName;
		public Text itemCount;

		private InventoryItem _item;

		public InventoryItem Item
		{
			get { return _item; }
			set
			{
				_item = value;
				icon.enabled = _item != null;
				icon.sprite = _item != null ? _item.Info.icon : null;
				itemName.text = _item != null ? _item.Info.name : string.Empty;
				itemCount.text = _item != null ? _item.Info.count.ToString() : string.Empty;
			}
		}
	}
}
