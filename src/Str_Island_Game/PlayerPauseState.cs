/*
 * Freezes the player's animator during a pause and, when the pause ends, switches back to the
 * state that was active before it.
 */
using UnityEngine;

namespace Str_Island_Game {
	public class PlayerPauseState : IBehaviourState {

		PlayerController _player;

		IBehaviourState _previouseState;

		public PlayerPauseState(PlayerController player) {
			_player = player;
		}

		public void OnEnterState(IBehaviourState previouseState) {
		    _previouseState = previouseState;

		    if (_player.anim != null)
		    {
                _player.anim.speed = 0f;
		    }

		}

		public void OnExitState() {

		    if (_player.anim != null)
		    {
		        // Speed returns to 1 whatever it was before the pause. Unlike AnimalPauseState, no
		        // movement component is stopped or resumed.
		        _player.anim.speed = 1f;
		    }

		}

		public void StateFixedUpdate() {


		}

		public void StateLateUpdate() {


		}

		public void StateUpdate() {
		    if (!GameManager.Instance.IsPaused)
		    {
                _player.ChangeState( _previouseState );
            }

		}

		public virtual void DoAttack() {


		}

		public virtual void TakeDamage(float damage) {


		}
	}
}
