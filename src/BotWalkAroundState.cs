/*
 * Wander state. On entry it picks a random ground point 10 to 19 units away, then walks and turns
 * toward it each physics step and returns to idle on arrival, giving an idle-wander cycle. Hits
 * are handled the same way as in idle.
 */
using UnityEngine;

public class BotWalkAroundState : IBehaviourState
{
    BotSM _bot;
    Vector3 _targetPoint;

    public BotWalkAroundState(BotSM bot)
    {
        _bot = bot;
    }

    public void OnEnterState(IBehaviourState previouseState)
    {
        // Normalizing a point inside the unit circle gives a direction. Its y is moved into z so
        // the offset lies on the horizontal plane.
        Vector3 rndPoint = Random.insideUnitCircle.normalized;
        rndPoint.z = rndPoint.y;
        rndPoint.y = 0;
        // The integer Random.Range gives a whole distance from 10 to 19.
        float rndDist = Random.Range(10, 20);
        rndPoint *= rndDist;
        // Starting 400 units up lets the downward ray find terrain above or below the bot.
        Vector3 targetPos = _bot.selfTransform.position + Vector3.up * 400 + rndPoint;

        RaycastHit hit;
        // The 600-unit ray reaches 200 units below the bot's height. For example, from a bot at y
        // 5 the ray runs from y 405 down to y −195.
        if( Physics.Raycast(targetPos, Vector3.down, out hit, 600, _bot.defaultProfile.groundLayers)){
            // Only a Ground-tagged surface becomes the destination. Any other hit, or no hit,
            // sends the bot back to idle.
            if(hit.collider.tag == "Ground"){
                _targetPoint = hit.point;
            }
            else{
                _bot.ChangeState(_bot.IdleState);
            }
        }
        else{
            _bot.ChangeState(_bot.IdleState);
        }
    }

    public void OnExitState()
    {
    }

    public void StateFixedUpdate()
    {
        if (!_bot.TargerNearPosition(_targetPoint))
        {
            // Speed 0.15 sets a slower walk animation than the 0.25 used in the attack state.
            _bot.anim.SetFloat("Speed", 0.15f);
            _bot.MoveTo(_targetPoint);
        }
            

        if (!_bot.TargerNearRotation(_targetPoint))
        {
            _bot.anim.SetFloat("Speed", 0.15f);
            _bot.TurnTo(_targetPoint);
        }

        // On arrival the bot goes back to idle, which waits again before the next wander.
        if (_bot.TargerNearPosition(_targetPoint)){
            _bot.ChangeState(_bot.IdleState);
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
        // Damage is applied first, so the health check sees the result of this hit.
        _bot.TakeDamage(damage);
        // A hit that killed the bot leaves it in the dead state.
        if (_bot.HealthNormalized <= 0) return;
        if(_bot.defaultProfile.isAggresive){
            _bot.target = GameManager.Instance.playerController.transform;
            _bot.ChangeState(_bot.HuntState);
        }
        else{
            _bot.ChangeState(_bot.RunAwayState);
        }
    }
}
