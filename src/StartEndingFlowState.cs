/// <summary>
/// Ends the story: starts the ending flow of the given id.
/// </summary>
public class StartEndingFlowState : FlowState
{
	public string EndingFlowId;

	public override void Execute()
	{
		base.Execute();
		FlowFSMController.GetInstance().TriggerEndingFlow(EndingFlowId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
