/*
 * Sends the animal to a random point chosen once on entry, and StateUpdate keeps that point as the
 * navigation agent's destination.
 */
using System;
using UnityEngine;

namespace Str_Island_Game
{
	public class AnimalWalkAroundState : IBehaviourState
    {
        private AnimalBase _animal;

        private NavMeshPath path;

        private Vector3 targetPos = Vector3.zero;

        public AnimalWalkAroundState(AnimalBase animal)
        {
            _animal = animal;
        }

        public void OnEnterState(IBehaviourState previouseState)
        {
            path = new NavMeshPath();
            BuildPath();
        } 

        public void OnExitState()
        {
        } 

        public void StateFixedUpdate()
        {
        } 

        public void StateLateUpdate()
        {
        } 

        /// <summary>
        /// Moves toward targetPos every frame.
        /// </summary>
        public void StateUpdate()
        {
            MoveToTarget();
        } 

        public virtual void DoAttack(){}

        public virtual void TakeDamage(float damage){}

        void MoveToTarget() {
            _animal.agent.destination = targetPos;
        }

        void BuildPath() {
            // insideUnitCircle*5 lies within 5 units of zero. Its y becomes the world z and the
            // height is fixed at 0.25, so (1, -3) gives (1, 0.25, -3), measured from the world
            // origin and not from the animal.
            targetPos = UnityEngine.Random.insideUnitCircle*5;
            targetPos.z = targetPos.y;
            targetPos.y = 0.25f;
            _animal.agent.CalculatePath(targetPos, path);
        }
	}
}
