/*
 * Freezes an animal while the game is paused by stopping its animator and its navigation agent,
 * and returns it to the interrupted state once the pause ends.
 */
using UnityEngine;

namespace Str_Island_Game
{
	public class AnimalPauseState : IBehaviourState
    {
        AnimalBase _animal;

        IBehaviourState _previouseState;

        public AnimalPauseState(AnimalBase animal)
        {
            _animal = animal;
        }

        public void OnEnterState(IBehaviourState previouseState)
        {
            Debug.Log("STATE -> Pause");
            _previouseState = previouseState;

            if (_animal.anim != null)
            {
                _animal.anim.speed = 0f;
            }

            _animal.agent.Stop();
        }

        public void OnExitState()
        {
            Debug.Log("STATE <- Pause");
            if (_animal.anim != null)
            {
                // Speed is set back to 1, not to whatever value it had before the pause.
                _animal.anim.speed = 1f;
            }

            _animal.agent.Resume();
        }

        public void StateFixedUpdate(){}

        public void StateLateUpdate(){}

        public void StateUpdate()
        {
            if (!GameManager.Instance.IsPaused)
            {
                // ChangeState runs the earlier state's OnEnterState again, so IdleState restarts
                // its timer and WalkAroundState picks a new point.
                _animal.ChangeState(_previouseState);
            }
        }

        public virtual void DoAttack(){}

        public virtual void TakeDamage(float damage){}


	}
}
