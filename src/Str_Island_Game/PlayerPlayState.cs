/*
 * Handles the player's input and interaction during play. Each physics step, a ray from the camera
 * picks the resource or water object in reach, tells it to show its info and hides the one shown
 * before. Pressing Fire1 uses the weapon and triggers the Hit animation. DoAttack, reached through
 * PlayerController.DoHit, plays the weapon sound and sends Collect or Fishing to the object that
 * is currently shown.
 */
using Str_Island_Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace Str_Island_Game {
	public class PlayerPlayState : IBehaviourState
    {
        PlayerController _player;
        Ray _ray;
        RaycastHit _hit;
        GameObject _curInteractObject;

        public PlayerPlayState(PlayerController player)
		{
			_player = player;
		}

		public void OnEnterState(IBehaviourState previouseState)
		{
		}

		public void OnExitState()
		{
		}

		/// <summary>
		/// Interaction lookup runs at physics rate and needs a weapon, since reach comes from
		/// weapon data; without one it is skipped.
		/// </summary>
		public void StateFixedUpdate()
		{
			if (_player.weapon != null)
			{
				SearchResource();
			}
		}

	    private float _minDistance = 1.5f;
		private void SearchResource()
	    {
	        _ray = new Ray(_player.raycastTransform.position, _player.raycastTransform.forward);
            // Reach is the weapon's damageDistance plus _minDistance, for example 2 + 1.5 = 3.5
            // units. The layers come from the names Resource and Water, not from the player's
            // masks.
            if (Physics.Raycast(_ray, out _hit, _player.weapon.data.damage.damageDistance + _minDistance, LayerMask.GetMask( "Resource", "Water" ) ))
            {
                if (_curInteractObject == null)
                {
                    _curInteractObject = _hit.collider.gameObject;
                    // ExecuteEvents.Execute calls the handler on each component of the object that
                    // implements IInteractableEntity, so objects without one are skipped.
                    ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null, (x, y) => x.ShowInfo());
                }
                else if(_curInteractObject != _hit.collider.gameObject)
                {
                    ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null, (x, y) => x.HideInfo());
                    _curInteractObject = _hit.collider.gameObject;
                    ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null, (x, y) => x.ShowInfo());
                }
            }
            else
            {
                if (_curInteractObject != null)
                {
                    ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null, (x, y) => x.HideInfo());
                    _curInteractObject = null;
                }
            }
	    }

		public void StateLateUpdate()
		{
		}

        public virtual void DoAttack()
        {
	        _player.weapon.PlayWeaponSFX();
            CheckHit();
        }

	    private void CheckHit()
	    {
		    var colliders = new Collider[1];
            // The overlap only decides which action to send. It tests a 0.5 radius sphere at reach
            // distance against resourceMask first, and otherwise a radius of 1 against waterMask.
            // The event goes to _curInteractObject, not to the collider that was found.
            if (Physics.OverlapSphereNonAlloc(_player.raycastTransform.position + _player.raycastTransform.forward * _player.weapon.data.damage.damageDistance, 0.5f, colliders, _player.resourceMask) > 0)
            {
                ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null, (x, y) => x.Collect(_player.weapon.data.animationType));
		    }
            else if (Physics.OverlapSphereNonAlloc(_player.raycastTransform.position + _player.raycastTransform.forward * _player.weapon.data.damage.damageDistance, 1, colliders, _player.waterMask) > 0)
            {
                ExecuteEvents.Execute<IInteractableEntity>(_curInteractObject, null, (x, y) => x.Fishing(_player.weapon.data.animationType));
            }
	    }

		public void StateUpdate()
		{
            // The weapon check comes before CanUseWeapon is read, so a player without a weapon
            // ignores the button.
            if (CrossPlatformInputManager.GetButtonDown("Fire1") && _player.weapon != null && _player.weapon.CanUseWeapon)
            {
                _player.weapon.UseWeapon( Vector3.forward );
                _player.anim.SetTrigger("Hit");
            }
		}

		public virtual void TakeDamage(float damage)
		{
		}
	}
}
