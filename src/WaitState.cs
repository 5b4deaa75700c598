/// <summary>
/// Waits until the player has done a number of actions (data chunk uploads, or any counted
/// action), counted down by the FlowEventManager, which ends the wait when the count reached zero.
/// </summary>
public class WaitState : FlowEventWaitingState
{
	public uint NumberOfActions;
	public bool ShowCounterInUI;
	public bool CountDataChunksOnly;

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
