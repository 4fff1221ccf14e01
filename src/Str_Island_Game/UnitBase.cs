/*
 * Base for animated units. Awake caches the transform and an Animator, looking in the children
 * when the object itself has none, and DoHit does nothing unless a subclass overrides it.
 */
using UnityEngine;

namespace Str_Island_Game {
    public class UnitBase : MonoBehaviour {

        [HideInInspector]
		public Animator anim;
		[HideInInspector]
		public Transform myTransform;

		protected virtual void Awake()
		{
			myTransform = GetComponent<Transform> ();
			anim = GetComponent<Animator>();

			if (anim == null) {
				anim = GetComponentInChildren<Animator> ();
			}
		}

        public virtual void DoHit() { }
	}
}
