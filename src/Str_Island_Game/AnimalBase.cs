/*
 * Drives an animal through a state machine: each Unity update callback goes to the current
 * IBehaviourState, and states switch by calling ChangeState on the animal. Awake builds one
 * instance of every state, and then Initialize takes the profile's vital values and enters
 * IdleState. Whenever the game is paused, Update switches to PauseState first, and PauseState
 * later restores the state it interrupted.
 */
using UnityEngine;

namespace Str_Island_Game {
    [RequireComponent(typeof(NavMeshAgent))]
    public class AnimalBase : UnitBase {

        public IBehaviourState PauseState { get; protected set; }
        public IBehaviourState IdleState { get; protected set; }
        public IBehaviourState WalkAroundState { get; protected set; }
        public IBehaviourState RunAwayState { get; protected set; }
        public IBehaviourState DeadState { get; protected set; }
        public IBehaviourState HuntState { get; protected set; }

        public Transform target;
        public NavMeshAgent agent;

        [SerializeField]
        protected AnimalProfile profile;
        [SerializeField]
        protected AnimalVitalParams curVitalParams;

        IBehaviourState currentState;

        protected override void Awake()
        {
            base.Awake();      
            agent = GetComponent<NavMeshAgent>();
            PauseState = new AnimalPauseState(this);
            IdleState = new AnimalIdleState(this);
            WalkAroundState = new AnimalWalkAroundState(this);
            RunAwayState = new AnimalRunAwayState(this);
            DeadState = new AnimalDeadState(this);
            HuntState = new AnimalHuntState(this);
            // The states must exist before this call, because Initialize enters IdleState through
            // ChangeState.
            Initialize();
        }

        void Update()
        {
            // Checking currentState stops PauseState from being entered again each frame, which
            // would overwrite the state it returns to.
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
            if(profile!= null)
            {
                // AnimalVitalParams is a class, so this shares the profile asset's object. Without
                // a profile, the serialized values stay as they are.
                curVitalParams = profile.vitalParams;
            }
            ChangeState(IdleState);
        }

        public void ChangeState(IBehaviourState nextState)
        {
            // The old state exits before the new one enters, and the new one receives the old one
            // so PauseState can return to it. The first call passes null.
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
