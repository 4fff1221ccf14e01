using System;
using UnityEngine;

namespace Str_Island_Game {
	[Serializable]
	public class WeaponDamage
	{
		public float damageDistance = 2;
	}

	/// <summary>
	/// A weapon's asset; animationType is the weapon's kind, and also the name of its animator layer.
	/// </summary>
	public class WeaponData : GameEntity {
		public global::PlayerController.Weapon animationType;
		public WeaponDamage damage;
		public float reloadTime = 1;
	}
}
