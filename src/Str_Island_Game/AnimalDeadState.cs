/*
 * A state in which every callback, attack and damage handler is empty and there is no transition
 * out, so the animal's state machine does nothing more until another ChangeState call.
 */
using UnityEngine;

namespace Str_Island_Game
{
	public class AnimalDeadState : IBehaviourState
    {
        AnimalBase _animal;

        public AnimalDeadState(AnimalBase animal)
        {
            _animal = animal;
        }

        public void OnEnterState(IBehaviourState previouseState){}

        public void OnExitState(){}

        public void StateFixedUpdate(){}

        public void StateLateUpdate(){}

        public void StateUpdate(){}

        public virtual void DoAttack(){}

        public virtual void TakeDamage(float damage){}
	}
}
