/*
 * State used for a dead bot. While it is active, every callback is empty, so the bot neither moves
 * nor attacks nor reacts to damage.
 */
using UnityEngine;

public class BotDeathState : IBehaviourState
{
    BotSM _bot;

    public BotDeathState(BotSM bot)
    {
        _bot = bot;
    }

    public void OnEnterState(IBehaviourState previouseState)
    {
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

    public void StateUpdate()
    {
    }

    public virtual void DoAttack()
    {
    }

    public virtual void TakeDamage(float damage)
    {
    }
}
