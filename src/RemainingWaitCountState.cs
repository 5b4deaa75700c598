/// <summary>
/// Waits until a wait state has no more than NumberOfActionsRemaining actions left; the
/// FlowEventManager ends the wait when the count is low enough.
/// </summary>
public class RemainingWaitCountState : FlowEventWaitingState
{
	public WaitState WaitState;
	public int NumberOfActionsRemaining;

	public override void Execute()
	{
		base.Execute();
		FlowEventManager.GetInstance().RegisterListener(this);
	}

	public override bool WaitsForUserInteraction()
	{
		return true;
	}
}
