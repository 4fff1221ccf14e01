/*
 * Attack state of the bot's state machine. Each physics step it walks and turns toward the target
 * until it is both close and facing it, then strikes on a cooldown, damaging the player only if a
 * Player-tagged collider is inside a small sphere at the bot's attack point.
 */
using UnityEngine;

public class BotAttackState : IBehaviourState
{
    BotSM _bot;
    float _attackTimer;
    Collider[] hitTarget;

    public BotAttackState(BotSM bot)
    {
        _bot = bot;
        // The one-slot buffer means the overlap query reports at most one collider, and only that
        // one is checked.
        hitTarget = new Collider[1];
    }

    public void OnEnterState(IBehaviourState previouseState)
    {
        // Starting with a full delay makes the first strike wait one AttackDelayTime after
        // entering the state.
        _attackTimer = _bot.AttackDelayTime;
    }

    public void OnExitState()
    {
       
    }

    public void StateFixedUpdate()
    {
        _attackTimer -= Time.deltaTime;

        if (!_bot.TargerNearPosition(_bot.target.position))
        {
            // Speed 0.25 sets the approach animation while moving or turning.
            _bot.anim.SetFloat("Speed", 0.25f);
            _bot.MoveTo(_bot.target.position);
        }
        
        if (!_bot.TargerNearRotation(_bot.target.position))
        {
            _bot.anim.SetFloat("Speed", 0.25f);
            _bot.TurnTo(_bot.target.position);
        }

        //Attack
        if (_bot.TargerNearPosition(_bot.target.position) && _bot.TargerNearRotation(_bot.target.position))
        {
            // The animation speed drops to 0 while in range and facing the target.
            _bot.anim.SetFloat("Speed", 0);
            DoAttack();
        }

    }

    public void StateLateUpdate()
    {
     
    }

    public void StateUpdate()
    { 
     
    }

    public virtual void DoAttack()
    {
        // Once the timer drops below zero, a strike is made and the full delay is reloaded.
        if (_attackTimer < 0)
        {
            Attack();
            _attackTimer = _bot.AttackDelayTime;
        }
    }

    void Attack()
    {
        // Searches a sphere of radius 1 at the attack point, limited to AttackLayer.
        if (Physics.OverlapSphereNonAlloc(_bot.attackPoint.position, 1f, hitTarget, _bot.AttackLayer) > 0)
        {
            // The Hit animation and the damage happen only when the collider found is tagged
            // Player. Other layers' colliders take a strike without effect.
            if (hitTarget[0].tag == "Player")
            {
                _bot.anim.SetTrigger("Hit");
                GameManager.Instance.playerController.Damage(_bot.AttackDamage); 
            }
        }
    }

    /// <summary>
    /// Damage passes straight to the bot, and the state stays the same.
    /// </summary>
    public virtual void TakeDamage(float damage)
    {
        _bot.TakeDamage(damage);
    }
}
