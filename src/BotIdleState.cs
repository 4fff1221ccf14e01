/*
 * Idle state. The bot stands still for a random 3 to 7 seconds, plays its idle sound and starts
 * wandering. A surviving hit sends it to hunt the player if its profile is aggressive, or to flee
 * otherwise.
 */
using UnityEngine;

public class BotIdleState : IBehaviourState
{
    BotSM _bot;
    float time;

    public BotIdleState(BotSM bot)
    {
        _bot = bot;
    }

    public void OnEnterState(IBehaviourState previouseState)
    {
        _bot.anim.SetFloat("Speed", 0);
        // The integer overload of Random.Range excludes 8, so the wait is a whole 3, 4, 5, 6 or 7
        // seconds.
        time = Random.Range(3, 8);
    }

    public void OnExitState()
    {
    }

    public void StateFixedUpdate()
    {
        time -= Time.deltaTime;

        if(time < 0){
            // The idle sound plays once, on leaving idle for a walk.
            _bot.PlaySound(_bot.defaultProfile.sndIdle);
            _bot.ChangeState(_bot.WalkAroundState);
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
    }

    public virtual void TakeDamage(float damage)
    {
        // Damage is applied before any state change, so the health check below sees the result of
        // this hit.
        _bot.TakeDamage(damage);
        // A hit that killed the bot leaves it in the dead state.
        if (_bot.HealthNormalized <= 0) return;

        if(_bot.defaultProfile.isAggresive){
            // The target is set before the switch, because the hunt state needs it.
            _bot.target = GameManager.Instance.playerController.transform;
            _bot.ChangeState(_bot.HuntState);
        }
        else{
            _bot.ChangeState(_bot.RunAwayState);
        }
    }
}
