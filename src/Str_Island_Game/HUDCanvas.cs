using UnityEngine;
using UnityEngine.UI;

namespace Str_Island_Game {
	/// <summary>
	/// Sits on the object named "HUD Canvas"; each bar shows the current value over the profile's.
	/// </summary>
	public class HUDCanvas : MonoBehaviour {

		public Image healthBar;
		public Image energyBar;
		public Image foodBar;

		public void UpdateHUD(VitalParams profile, VitalParams current)
		{
			healthBar.fillAmount = current.Health / profile.Health;
			energyBar.fillAmount = current.Energy / profile.Energy;
			foodBar.fillAmount = current.Food / profile.Food;
		}
	}
}
