/*
 * Passes the AnimationInteract animation event on to the unit's DoHit.
 */
using UnityEngine;

namespace Str_Island_Game {
	public class AnimationEventHandler : MonoBehaviour {
		public UnitBase unit;

		public void AnimationInteract() {
			unit.DoHit();
		}
	} 
}
