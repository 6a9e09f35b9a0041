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
