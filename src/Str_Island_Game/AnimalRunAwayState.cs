/*
 * A state in which every callback, attack and damage handler is empty, so while it is current the
 * animal's state machine does nothing until another ChangeState call.
 */
using UnityEngine;

namespace Str_Island_Game
{
	public class AnimalRunAwayState : IBehaviourState
    {
        AnimalBase _animal;

        public AnimalRunAwayState(AnimalBase animal)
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
