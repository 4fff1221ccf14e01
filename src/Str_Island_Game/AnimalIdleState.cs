/*
 * Waits a short time and then sends the animal walking around; a target that has been set cuts the
 * wait short and starts the hunt instead.
 */
using System;
using UnityEngine;

namespace Str_Island_Game
{
	public class AnimalIdleState : IBehaviourState
    {
        AnimalBase _animal;

        private float time;

        public AnimalIdleState(AnimalBase animal)
        {
            _animal = animal;
        }

        public void OnEnterState(IBehaviourState previouseState)
        {
            // Both bounds are 1, so every wait lasts one second.
            time = UnityEngine.Random.Range(1f,1f);
        } 

        public void OnExitState(){} 

        public void StateFixedUpdate()
        {
            if (_animal.target != null)
            {
                _animal.ChangeState(_animal.HuntState);
                return;
            }

            // The wait is counted in physics steps: at 0.02 s per step it ends after about 50
            // steps.
            time -= Time.deltaTime;

            if (time < 0)
            {
                _animal.ChangeState(_animal.WalkAroundState);
            }
        } 

        public void StateLateUpdate(){} 

        public void StateUpdate(){} 

        public virtual void DoAttack(){} 

        public virtual void TakeDamage(float damage){}
	}
}
