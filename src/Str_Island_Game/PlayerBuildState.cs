/*
 * A player state in which every callback, attack and damage handler is empty; while it is current,
 * the forwarded updates and DoHit have no effect.
 */
using UnityEngine;

namespace Str_Island_Game {
    public class PlayerBuildState : IBehaviourState {

        PlayerController _player;

        public PlayerBuildState(PlayerController player) {
            _player = player;
        }

        public void OnEnterState(IBehaviourState previouseState) {


        }

        public void OnExitState() {


        }

        public void StateFixedUpdate() {


        }

        public void StateLateUpdate() {


        }

        public void StateUpdate() {


        }

        public virtual void DoAttack() {


        }

        public virtual void TakeDamage(float damage) {


        }
    }
}
