using Orwell.Applications;

/// <summary>
/// Merges two profiles that turned out to be the same person into the target one.
/// </summary>
public class MergePersonsState : FlowState
{
	public string OriginPersonId;
	public string TargetPersonId;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Profile.MergePersons(OriginPersonId, TargetPersonId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
