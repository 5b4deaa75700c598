using Orwell.Applications;

/// <summary>
/// Unlocks an app (reader, listener, insider, profiler, influencer).
/// </summary>
public class ToolUnlockedState : FlowState
{
	public string ToolId;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.GetInstance().UnlockApplication(ToolId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
