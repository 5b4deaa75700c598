/// <summary>
/// Holds the flow for a number of seconds, until the FlowEventManager ends the wait; no delay
/// while loading.
/// </summary>
public class DelayState : FlowEventWaitingState
{
	public float Seconds;

	public override void Execute()
	{
		base.Execute();
		FlowEventManager.GetInstance().DelayForSeconds(this, Seconds);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
