using UnityEngine.EventSystems;

namespace Str_Island_Game {
	/// <summary>
	/// What the player's view ray and swing reach through ExecuteEvents; kind is the weapon in hand.
	/// </summary>
	public interface IInteractableEntity : IEventSystemHandler {
		void ShowInfo();
		void HideInfo();
		void Collect(global::PlayerController.Weapon kind);
		void Fishing(global::PlayerController.Weapon kind);
	}
}
