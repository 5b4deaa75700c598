using Orwell.Applications;

/// <summary>
/// Adds followers to the influencer profile.
/// </summary>
public class InfluencerFollowerCountState : FlowState
{
	public int AddCount;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Profile.AddInfluencerFollowerCount(AddCount);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
