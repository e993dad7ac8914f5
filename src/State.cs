/// <summary>
/// Contract for the states switched by StateManager.ChangeState; HandleMessage returns true when
/// the state recognised the message.
/// </summary>
public abstract class State
{
    public abstract void Enter(StateManager state_manager);
    public abstract void Update(StateManager state_manager, float time_step);
    public abstract void Exit(StateManager state_manager);

    public abstract bool HandleMessage(StateManager state_manager, string message);
}
