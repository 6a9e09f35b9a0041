public class FSMManager
{
    #region Properties

    public BaseState currentState { get; private set; }

    public BaseState nextState { get; private set; }

    #endregion

    #region Public Method

    // Starts with a state, without exiting the current one.
    public void EnterState(BaseState state)
    {
        nextState = null;
        currentState = state;
        if (currentState != null)
        {
            currentState.OnEnterState();
        }
    }

    // Exits the current state, then enters the given one.
    public void ChangeState(BaseState state, BaseState next = null)
    {
        if (currentState != null)
        {
            currentState.OnExitState();
        }

        nextState = next;
        currentState = state;
        if (currentState != null)
        {
            currentState.OnEnterState();
        }
    }

    public void OnUpdate()
    {
        if (currentState != null)
        {
            currentState.OnUpdateState();
        }
    }

    #endregion
}
