/// <summary>
/// A state of a state machine; the owner forwards its update calls to the current state.
/// </summary>
public interface IBehaviourState
{
    void OnEnterState(IBehaviourState previouseState);
    void OnExitState();
    void StateFixedUpdate();
    void StateLateUpdate();
    void StateUpdate();
    void DoAttack();
    void TakeDamage(float damage);
}
