using UnityEngine;

namespace Str_Island_Game {
	/// <summary>
	/// Sits on a weapon's model; after a use the weapon reloads for data.reloadTime seconds.
	/// </summary>
	public class Weapon : MonoBehaviour {

		public WeaponData data;
		public AudioSource sound;

		private float _readyTime;

		public bool CanUseWeapon { get { return Time.time >= _readyTime; } }

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public void PlayWeaponSFX()
		{
			if (sound != null)
			{
				sound.Play();
			}
		}

		public void UseWeapon(Vector3 direction)
		{
			_readyTime = Time.time + data.reloadTime;
		}
	}
}
