/*
 * Handles an animation event for the player by clearing the Hit trigger and gathering a resource,
 * then casting a damage ray when the current weapon spawns no projectile.
 */
using UnityEngine;

public class AnimationEventSender : MonoBehaviour {

	public PlayerController pControl;

	public void AnimationInterect(AnimationEvent evt){
		pControl.anim.ResetTrigger ("Hit");
		pControl.GetResource ();

		if(!pControl.GetCurrentWeaponObject().SpawnProjectile())
			pControl.WeaponDamageRayHit();
	}
}
