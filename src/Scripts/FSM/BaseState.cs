/// <summary>
/// A state of an FSMManager: entered, updated every frame while current, then exited.
/// </summary>
public abstract class BaseState
{
    public virtual void OnEnterState()
    {

    }

    public virtual void OnUpdateState()
    {

    }

    public virtual void OnExitState()
    {

    }
}
