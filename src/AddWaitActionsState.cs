/// <summary>
/// Raises the number of actions a wait state still waits for.
/// </summary>
public class AddWaitActionsState : FlowState
{
	public WaitState WaitState;
	public uint NumberOfActions;

	public override void Execute()
	{
		base.Execute();
		FlowEventManager.GetInstance().AddWaitActions(WaitState, (int)NumberOfActions);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
