/*
 * Drives a bot through swappable IBehaviourState objects. Awake builds the idle, hunt, walk-around
 * and death states around this component and creates a health bar, then Initialize loads health
 * from defaultProfile and enters IdleState. Update, FixedUpdate and Damage all forward to
 * whichever state is current, and states receive this component so they can use its public
 * movement, distance, angle and ChangeState members. TakeDamage lowers health, and at zero it
 * switches to DeadState while Die pays out gold and profile items and hands the object to the bot
 * controller. The Attack properties read defaultProfile.botParams on every access.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BotSM : MonoBehaviour
{
    [Tooltip("Один из дочерник GameObject должен быть с именем '[slot] Health Point'")]
    public Transform healthPoint;

    [Tooltip("Один из дочерник GameObject должен быть с именем '[slot] Attack Point'")]
    public Transform attackPoint;

    public BotProfile defaultProfile;

    [SerializeField]
    private BotParams _curParams;

    private float _curHealth;
    private AudioSource _audioSource;
    private Rigidbody _rigidbody;
    private BotHealthUI _healthBar;
    private Vector3 _moveDirection;

    [HideInInspector]
    public Animator anim;

    [HideInInspector]
    public Transform selfTransform;

    public Transform target;

    private IBehaviourState _currentState;

    private Quaternion targetRotation;

    private Vector3 lastPos;

    public float HealthNormalized
    {
        get
        {
            // For example, 30 of 100 gives 0.3, and health driven below zero clamps to 0.
            return Mathf.Clamp01(_curHealth / defaultProfile.botParams.healt);
        }
    }

    public float AttackDistance
    {
        get
        {
            return defaultProfile.botParams.attackDistance;
        }
    }

    public float AttackDelayTime
    {
        get
        {
            return defaultProfile.botParams.attackDelayTime;
        }
    }

    public LayerMask AttackLayer
    {
        get
        {
            return defaultProfile.botParams.attackLayers;
        }
    }

    public float AttackDamage
    {
        get
        {
            // A new value between minDamage and maxDamage is rolled on every read.
            return Random.Range(defaultProfile.botParams.minDamage, defaultProfile.botParams.maxDamage);
        }
    }

    public IBehaviourState PauseState { get; protected set; }

    public IBehaviourState IdleState { get; protected set; }

    public IBehaviourState WalkAroundState { get; protected set; }

    public IBehaviourState RunAwayState { get; protected set; }

    public IBehaviourState DeadState { get; protected set; }

    public IBehaviourState HuntState { get; protected set; }

    private void Awake()
    {
        selfTransform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody>();

        _audioSource = GetComponent<AudioSource>();

        //В режиме игры, выбирается первый AnimatorComponent не отключенный
        if(anim == null)
        {
            anim = GetComponentInChildren<Animator>();
        }

        // The states are built before Initialize because entering IdleState needs them, and each
        // one holds this component.
        IdleState = new BotIdleState(this);
        HuntState = new BotAttackState(this);
        WalkAroundState = new BotWalkAroundState(this);
        // There is no run-away state for BotSM, so a passive animal that is hit walks off instead.
        RunAwayState = WalkAroundState;
        DeadState = new BotDeathState(this);

        if(healthPoint == null)
        {
            // When not assigned in the inspector, the point is found by its child name; the health
            // bar below anchors to it.
            healthPoint = selfTransform.FindChild("[slot] Health Point");
        }

        if (attackPoint == null)
        {
            attackPoint = selfTransform.FindChild("[slot] Attack Point");
        }

        // Each bot gets its own bar, made from the prefab held by GameManager.
        _healthBar = ((GameObject)Instantiate(GameManager.Instance.botHealthBarPrefab)).GetComponent<BotHealthUI>();
        _healthBar.Initialize(healthPoint);

        Initialize();
    }

    private void Update()
    {
        // Needs a current state, which Initialize sets during Awake.
        _currentState.StateUpdate();
    }

    private void FixedUpdate()
    {
        _currentState.StateFixedUpdate();
    }

    public void OnBecameInvisible()
    {
        if(_healthBar != null)
        {
            _healthBar.HideBar();
        }
    }

    public void OnBecameVisible()
    {
        if(_healthBar != null)
        {
            _healthBar.ShowBar();
        }
    }

    /// <summary>
    /// Can also reset the bot: it restores full profile health and re-enters IdleState, exiting any
    /// current state first.
    /// </summary>
    public void Initialize()
    {
        _curHealth = defaultProfile.botParams.healt;

        lastPos = selfTransform.position;

        ChangeState(IdleState);
    }

    public void Damage(int damage)
    {
        // Hits pass through the current state rather than going straight to TakeDamage.
        _currentState.TakeDamage(damage);
    }

    public void MoveTo(Vector3 pos)
    {
        // Moves along the bot's own forward axis at moveSpeed units per second; the heading comes
        // from TurnTo.
        selfTransform.Translate(Vector3.forward * Time.deltaTime * defaultProfile.botParams.moveSpeed);
    }

    public void TurnTo(Vector3 pos)
    {
        //Поворачиваем только по Y, без X, Z 
        targetRotation = Quaternion.LookRotation(pos - selfTransform.position);
        targetRotation = Quaternion.Euler(0.0f, targetRotation.eulerAngles.y, 0.0f);

        // Each frame closes deltaTime × turnSpeed of the remaining angle, for example 0.02 × 5 =
        // 10%, so the turn slows as it nears the target.
        selfTransform.rotation = Quaternion.Slerp(selfTransform.rotation, targetRotation, Time.deltaTime * defaultProfile.botParams.turnSpeed);
    }

    public bool TargerNearPosition(Vector3 pos)
    {
        // True only strictly inside AttackDistance.
        return Vector3.Distance(selfTransform.position, pos) < AttackDistance;
    }

    public bool TargerNearRotation(Vector3 pos)
    {
        // Both yaw values are Euler angles in the 0..360 range; their shortest difference across 0 is
        // tested against 5 degrees.
        float angleTo = Mathf.DeltaAngle(selfTransform.rotation.eulerAngles.y, Quaternion.LookRotation(pos - selfTransform.position).eulerAngles.y);

        return Mathf.Abs(angleTo) < 5.0f;
    }

    public void TakeDamage(float damage)
    {
        // Health itself may go below zero; only HealthNormalized clamps it.
        _curHealth -= damage;

        _healthBar.UpdateHealtNormalized(HealthNormalized);

        //Если здоровье закончилось, переходим в состояние ДЕАД
        if (_curHealth <= 0)
        {
            _healthBar.HideBar();
            _healthBar.DestroySelf();

            anim.SetTrigger("Die");
            // DeadState becomes current before Die runs, so the death state is already active when
            // rewards are paid and the controller is told.
            ChangeState(DeadState);

            Die();
        }
        else
        {
            _healthBar.UpdateHealtNormalized(HealthNormalized);

            anim.SetTrigger("Take Damage");

            PlaySound(defaultProfile.sndTakeDamage);
        }
    }

    public void ChangeState(IBehaviourState nextState)
    {
        Debug.Log(nextState);

        // The old state exits before the new one enters, and the new state receives the state it
        // replaces. On the first call that previous state is null. The new state is current before
        // it enters, so a change made while entering stays.
        IBehaviourState previousState = _currentState;
        _currentState = nextState;
        if (previousState != null)
        {
            previousState.OnExitState();
            nextState.OnEnterState(previousState);
        }
        else
        {
            nextState.OnEnterState(null);
        }
    }

    private void Die()
    {
        PlaySound(defaultProfile.sndDie);

        // Made kinematic so that physics no longer moves the body.
        _rigidbody.isKinematic = true;

        GameManager.Instance.playerController.player.statKilled++;
        GameManager.Instance.playerController.AddGold(defaultProfile.goldAmount);

        foreach (var item in defaultProfile.items)
        {
            InventoryController.Instance.AddItem(item);
        }

        GameManager.Instance.botController.DeleteFromList(gameObject);
    }

    private void DeleteBot()
    {
        // Private but reachable through the controllers' SendMessage("DeleteBot"); the object
        // stays in the scene for 3 s after the message.
        Destroy(gameObject, 3);
    }

    public void PlaySound(AudioClip sound)
    {
        if (sound != null)
        {
            // PlayOneShot lets clips overlap, and a missing clip is skipped.
            _audioSource.PlayOneShot(sound);
        }
    }
}
