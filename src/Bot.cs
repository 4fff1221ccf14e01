/*
 * Runs a timer-driven bot that wanders, grazes or hunts. Update adds frame time, and once delay
 * has passed ChangeState rolls against mobility and picks new behaviour through AgresiveBehaviour
 * or SimpleBehaviour. Those methods set botState, currentSpeed and targetRotation, and every frame
 * Move turns toward targetRotation and steps forward unless the player is inside attackRadius.
 * Setting botState swaps Animator triggers named after the enum value, while Attack raycasts for
 * the player and deals damage. Damage lowers health and drives the health bar, and at zero Death
 * pays gold, hands out items and passes the object to the bot controller.
 */
using UnityEngine;

//Mobility: Вероятность перехода в другое состояние
//delay: Вероятность по времени перехода в другое состояние
//attackRadius: Расстояние до игрока, при котором бот начинает атаковать (используется при isAgresiv)
//findRadius: Расстояние, с которого бот начинает в игроком, при условии isAgresiv = true
//isActive: Если не активен - не будет выполнять действия

public class Bot : MonoBehaviour 
{
    public bool isActive = true;
    /// <summary>
    /// Health captured in Awake and kept as a float, so int health divides without truncation: a
    /// health of 3 against 5 gives 0.6.
    /// </summary>
    private float maxHealth;

    public GameObject healthBarPrefab;
    public BotHealthUI bar;
    public Transform healthPoint;

    AudioSource snd;
    public AudioClip sndIdle;
    public AudioClip sndHit;
    public AudioClip sndDie;
    public AudioClip sndAttack;
    public Animator anim;

    public Item[] items;

    public int health = 5;
    public float mobility = 0.5f;
    public float delay = 3.0f;
    public float attackRadius = 2.0f;
    public float findRadius = 20.0f;
    public float speed = 2.0f;
    public float rotationSpeed = 1.0f;

    //Если bool == true, то бот ведет себя агрессивно за исключением когда трогают
    public bool isAgressive;
    public bool isPanicState;

    public Vector3 direction = Vector3.zero;
    
    /// <summary>
    /// Set to 0, speed or 1.5 × speed by the behaviour methods; Move scales it by frame time.
    /// </summary>
    private float currentSpeed;

    /// <summary>
    /// Seconds since the last ChangeState, which resets it whether or not the mobility roll
    /// succeeds.
    /// </summary>
    private float timer;
    public Transform target;
    public Quaternion targetRotation;

    //обратное движение для зеврей и растений
    //т.к. у них реверсивная модель
    public float reverseDir;

    private Rigidbody m_rigidbody;

    private BotState _botState;
    public BotState botState
    {
        get { return _botState; } 

        set
        {
            // The previous value is kept so its Animator trigger can be reset; a trigger stays set
            // until consumed, so an old one could fire a stale transition later.
            BotState prev = _botState;
            _botState = value;
            if (anim != null)
            {
                if (_botState != BotState.ATACK)
                {
                    // The int overload of Random.Range excludes 30, so 0..29 gives a 1 in 30
                    // chance of the idle sound on each non-attack change.
                    if (Random.Range(0, 30) == 1)
                    {
                        PlayIdleSnd();    
                    }
                }

                anim.ResetTrigger(prev.ToString());
                anim.SetTrigger(_botState.ToString());
            }
        }
    }

    public float damageMax;
    public float damageRadius;

    public LayerMask playerLayer;
    public Transform rayPoint;
    
    void Awake () 
    {
        m_rigidbody = GetComponent<Rigidbody>();

        // Starts from the current heading so Move does not turn the bot before the first state
        // change.
        targetRotation = Quaternion.LookRotation(transform.forward);

        snd = GetComponent<AudioSource>();

        maxHealth = health;

        //Создание и обновление healtbar и отключение оверлея по умолчанию
        GameObject newBar = (GameObject)Instantiate(healthBarPrefab);
        bar = newBar.GetComponent<BotHealthUI>();
        bar.UpdateHealthBar(health / maxHealth, healthPoint);
        bar.HideBar();
    }

    private void PlayIdleSnd()
    {
        // All four Play methods share one AudioSource, so starting any clip cuts off the one
        // already playing.
        if (snd != null)
        {
            if (snd.clip != sndIdle)
            {
                snd.clip = sndIdle;
            }

            snd.Play();
        }
    }
    private void PlayHitSnd()
    {
        if (snd != null)
        {
            if (snd.clip != sndHit)
            {
                snd.clip = sndHit;
            }

            snd.Play();
        }
    }
    private void PlayDieSnd()
    {
        if (snd != null)
        {
            if (snd.clip != sndDie)
            {
                snd.clip = sndDie;
            }

            snd.Play();
        }
    }
    private void PlayAttackSnd()
    {
        if (snd != null)
        {
            if (snd.clip != sndAttack)
            {
                snd.clip = sndAttack;
            }

            snd.Play();
        }
    }
    
    void Update()
    {
        if (isActive)
        {
            timer += Time.deltaTime;

            // With delay 3 and mobility 0.5, a change is tried about every 3 s and roughly half of
            // those tries do anything.
            if (CanChangeState())
            {
                ChangeState();
            }

            // Movement stops while the player is within attackRadius, even for a passive bot,
            // because this check ignores isAgressive.
            if (!CanAttackPlayer())
            {
                Move();
            }
        }
    }

    //Метод для использования в Animation
    public void Attack()
    {
        RaycastHit hit;
        // Only colliders on playerLayer within damageRadius of rayPoint count, and only if they
        // have a Rigidbody and the Player tag. Damage is random between half and all of damageMax,
        // for example 5 to 10 when damageMax is 10.
        if (Physics.Raycast(rayPoint.position, rayPoint.forward, out hit, damageRadius, playerLayer) && hit.collider.attachedRigidbody != null && hit.collider.tag == "Player")
        {
            GameManager.Instance.playerController.Damage(Random.Range(damageMax / 2.0f, damageMax));
        }
    }

    private bool CanChangeState()
    {
        return timer > delay;
    }

    private void ChangeState()
    {
        timer = 0;
        if (Random.Range(0.0f, 1.0f) < mobility)
        {
            if (isAgressive)
            {
                AgresiveBehaviour();
            }
            else
            {
                SimpleBehaviour();
            }
        }    
    }

    private void AgresiveBehaviour()
    {
        // Inside findRadius the bot either stops and strikes at once or runs at speed toward the
        // player, and in both cases it then faces the player.
        if (PlayerIsNear(findRadius))
        {
            if (CanAttackPlayer())
            {
                target = GameManager.Instance.playerController.transform;

                botState = BotState.ATACK;
                currentSpeed = 0;

                PlayAttackSnd();
                Attack();
            }
            else
            {
                target = GameManager.Instance.playerController.transform;

                botState = BotState.RUN;
                currentSpeed = speed;
            } 

            targetRotation = Quaternion.LookRotation(target.position - transform.position);
            // With reverseDir = -1 the yaw shifts by -180 and Move steps along -forward, so the
            // bot travels toward the target while its transform faces away. With 0 there is no
            // shift and Move adds no displacement.
            targetRotation = Quaternion.Euler(0.0f, targetRotation.eulerAngles.y + 180.0f * reverseDir, 0.0f);
        }
        else 
        {
            if (Random.Range(0.0f, 1.0f) < 0.5f)
            {
                // onUnitSphere with y zeroed gives a horizontal heading; LookRotation uses only
                // its direction, not its length.
                direction = Random.onUnitSphere;
                direction.y = 0;

                currentSpeed = speed;

                botState = BotState.RUN;

                targetRotation = Quaternion.LookRotation(direction);
                targetRotation = Quaternion.Euler(0.0f, targetRotation.eulerAngles.y + 180.0f * reverseDir, 0.0f);
            }
            else
            {
                // The other half of the roll stands the bot still in EAT.
                currentSpeed = 0;
                botState = BotState.EAT;
            }    
        }
    }

    private void SimpleBehaviour()
    {    
        // A panicked bot either bolts at 1.5 × speed or keeps what it was doing; it never drops
        // back to EAT.
        if (isPanicState)
        {
            if (Random.Range(0.0f, 1.0f) < 0.5f)
            {
                direction = Random.onUnitSphere;
                direction.y = 0;

                currentSpeed = speed * 1.5f;

                botState = BotState.RUN;

                targetRotation = Quaternion.LookRotation(direction);
                targetRotation = Quaternion.Euler(0.0f, targetRotation.eulerAngles.y + 180.0f * reverseDir, 0.0f);
            }
        }
        else
        {
            if (Random.Range(0.0f, 1.0f) < 0.5f)
            {
                direction = Random.onUnitSphere;
                direction.y = 0;

                currentSpeed = speed;

                botState = BotState.RUN;

                targetRotation = Quaternion.LookRotation(direction);
                targetRotation = Quaternion.Euler(0.0f, targetRotation.eulerAngles.y + 180.0f * reverseDir, 0.0f);
            }
            else
            {
                currentSpeed = 0;
                botState = BotState.EAT;
            }  
        }


    }

    private void Move()
    {
        // Needs a Rigidbody but moves the transform directly. Each frame the rotation closes
        // deltaTime × rotationSpeed of the remaining angle.
        if (m_rigidbody != null)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
            transform.position += transform.forward * currentSpeed * Time.deltaTime * reverseDir;
        }
    }

    private bool PlayerIsNear(float radius)
    {
        return Vector3.Distance(transform.position, GameManager.Instance.playerController.transform.position) < radius;
    }

    private bool CanAttackPlayer()
    {
        return Vector3.Distance(transform.position, GameManager.Instance.playerController.transform.position) < attackRadius;
    }
        
    private void DeleteBot()
    {
        Destroy(gameObject, 0.1f);
    }

    public void Damage(int damage)
    {
        Debug.Log("Take Damage");
        // After Death clears isActive, later hits are ignored.
        if (isActive)
        {
            // A passive bot is pushed into panic and re-rolls its behaviour immediately, without
            // waiting for the timer.
            if (!isAgressive)
            {
                isPanicState = true;
                SimpleBehaviour();
            }

            health -= damage;

            // With maxHealth 5, a 2-point hit from 5 leaves 3, and the bar gets 3 / 5 = 0.6.
            bar.UpdateHealthBar(health / maxHealth, healthPoint);

            //Если Health бота < 0 - запускается метод смерти
            if (health <= 0)
            {
                // Clamped so that overkill leaves 0 rather than a negative value.
                health = 0;
                bar.HideBar();
                Death();

            }
            else
            {
                PlayHitSnd();
            }
        }
    }

    private void Death()
    {
        GameManager.Instance.playerController.player.statKilled++;
        GameManager.Instance.playerController.AddGold(100);

        PlayDieSnd();
        isActive = false;
        
        // In the controllers shown, DeleteFromList can send DeleteBot back to this object, which
        // schedules destruction 0.1 s later. Destroy is deferred, so the steps below still run.
        GameManager.Instance.botController.DeleteFromList(gameObject);

        // Stops further hits and physics reactions during the remaining 0.1 s.
        GetComponent<Collider>().enabled = false;
        m_rigidbody.isKinematic = true;

        AddItemsToUser();
    }

    private void AddItemsToUser()
    {
        // Every entry goes to the inventory; an empty array adds nothing.
        foreach (var item in items)
        {
            InventoryController.Instance.AddItem(item);
        }
    }
}
