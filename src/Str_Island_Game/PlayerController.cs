/*
 * Runs the player through a state machine much like the animals' one: each Unity update callback
 * goes to the current state, and a pause forces PauseState until it ends. Awake caches the
 * animator and transform in the base class, builds the play, pause and build states, and finds the
 * HUD and the child camera. It then calls Initialize, which sets vitals and inventory, refreshes
 * the HUD, equips the default weapon and enters PlayState. The camera's transform gives the origin
 * and direction for the play state's interaction checks.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Str_Island_Game {
	public class PlayerController : UnitBase {

		public Camera PlayerCamera { get { return _myCamera; } }

		public VitalParams profile;

		public bool inWater;

		[HideInInspector]
		public InventoryContainer inventory;
		public Weapon defayltWeapon;

		// NON-publick variables
		private Camera _myCamera;
		[SerializeField]
		private InventoryContainer _defaultInventory;
		[SerializeField]
		private VitalParams curVitalParams;

		public LayerMask resourceMask;
		public LayerMask waterMask;

        [HideInInspector]
		public Weapon weapon;

		[HideInInspector]
		public Transform raycastTransform;

		private Transform rightArmSlot;

	    private HUDCanvas _hud;

        #region States

        public IBehaviourState PauseState { get; protected set; }
        public IBehaviourState PlayState { get; protected set; }
        public IBehaviourState BuildState { get; protected set; }

        #endregion

        IBehaviourState currentState;

        protected override void Awake()
		{
			base.Awake ();
            // Init state machine
            PauseState = new PlayerPauseState(this);
            PlayState = new PlayerPlayState(this);
            BuildState = new PlayerBuildState(this);
			// The scene must contain an object named HUD Canvas with a HUDCanvas component,
			// because Initialize uses _hud.
			_hud = GameObject.Find( "HUD Canvas" ).GetComponent<HUDCanvas>();

            // Init camera
            if (_myCamera == null) {
				_myCamera = myTransform.FindChild ("Camera").GetComponent<Camera> ();
            }
            raycastTransform = _myCamera.GetComponent<Transform>();

            Initialize();
        }

        /// <summary>
        /// As in the animal, the state check keeps a paused player from re-entering PauseState each
        /// frame, which would overwrite the state it returns to with PauseState itself.
        /// </summary>
        void Update()
        {
            if (GameManager.Instance.IsPaused && currentState != PauseState)
            {
                ChangeState(PauseState);
            }
            currentState.StateUpdate();
        }

        void FixedUpdate()
        {
            currentState.StateFixedUpdate();
        }

        void LateUpdate()
        {
            currentState.StateLateUpdate();
        }

		#region Methods

		public virtual void Initialize()
		{
		    if (profile!= null)
		    {
		        // VitalParams is a class, so when profile is set, both HUD arguments below are the
		        // same object.
		        curVitalParams = profile;
		    }

		    if (inventory == null)
		    {
                // The fallback refers to the serialized asset itself, so changes to inventory are
                // changes to that asset object.
                inventory = _defaultInventory;
		    }

			_hud.UpdateHUD( profile, curVitalParams );

            SetWeapon(defayltWeapon);
            ChangeState(PlayState);
		}

		public override void DoHit()
		{
			// Called through AnimationEventHandler. Of the player's states only PlayState's
			// DoAttack does anything, so hits outside play have no effect.
			currentState.DoAttack();
		}

        public void SetWeapon(Weapon newWeapon)
        {
            DeactivateWeapon();

            weapon = newWeapon;

            ActivateWeapon();
        }

        public void ActivateWeapon()
        {
            weapon.SetActive(true);
            // Turns on the animator layer named after the weapon's animationType, and
            // DeactivateWeapon sets it back to 0; weapon must not be null here.
            anim.SetLayerWeight(anim.GetLayerIndex(weapon.data.animationType.ToString()), 1);
        }

	    public void DeactivateWeapon()
	    {
            if (weapon == null)
            {
                return;
            }
	        anim.SetLayerWeight(anim.GetLayerIndex(weapon.data.animationType.ToString()), 0);
	        weapon.SetActive( false );
	    }

		public void ChangeState(IBehaviourState nextState)
		{
			if (currentState != null)
			{
				currentState.OnExitState();
				nextState.OnEnterState(currentState);
			}
			else
			{
				nextState.OnEnterState(null);
			}
			currentState = nextState;
		}

		#endregion
    }
}
