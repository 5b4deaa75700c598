/// <summary>
/// Ends the ending flow: rolls the credits, which lead back to the main menu.
/// </summary>
public class LaunchCreditAnimationState : FlowState
{
	public override void Execute()
	{
		base.Execute();
		EndOfGameAnimation.Instance().LaunchCreditAnimation();
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
