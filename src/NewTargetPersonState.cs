using Orwell.Applications;

/// <summary>
/// Makes a person a target of the investigation.
/// </summary>
public class NewTargetPersonState : FlowState
{
	public string PersonId;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Profile.SetTargetPerson(Cosmos.GetInstance().GetPerson(PersonId));
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
