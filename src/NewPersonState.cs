using Orwell.Applications;

/// <summary>
/// Unlocks a person in the profiler.
/// </summary>
public class NewPersonState : FlowState
{
	public string PersonId;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Profile.UnlockPerson(PersonId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
