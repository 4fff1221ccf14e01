/*
 * Chases the animal's target. Each physics step sets the navigation agent's destination to the
 * target's current position, so the path follows a moving target, and a cleared target sends the
 * animal back to IdleState.
 */
using UnityEngine;

namespace Str_Island_Game
{
	public class AnimalHuntState : IBehaviourState
    {
        AnimalBase _animal;

        public AnimalHuntState(AnimalBase animal)
        {
            _animal = animal;
        }

        /// <summary>
        /// Sets the blend value used while chasing, when the animal has an animator; it is not reset
        /// on exit.
        /// </summary>
        public void OnEnterState(IBehaviourState previouseState)
        {
            if (_animal.anim != null)
            {
                _animal.anim.SetFloat("Speed", 0.5f);
            }
        }

        public void OnExitState(){}

        public void StateFixedUpdate()
        {
            if (_animal.target == null)
            {
                _animal.ChangeState(_animal.IdleState);
                // The return skips MoveToTarget, which would read the position of the missing
                // target.
                return;
            }
            MoveToTarget();
        }

        public void StateLateUpdate(){}

        public void StateUpdate(){}

        void MoveToTarget()
        {
            _animal.agent.destination = _animal.target.transform.position;
        }

        public virtual void DoAttack(){}

        public virtual void TakeDamage(float damage){}
	}
}
