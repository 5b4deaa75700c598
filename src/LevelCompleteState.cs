using Orwell.Applications;

/// <summary>
/// Ends the day: offers the logout button and is done once the player opened the summary.
/// </summary>
public class LevelCompleteState : FlowState
{
	private bool _debriefingOpened;

	public bool DebriefingOpened
	{
		set { _debriefingOpened = value; }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_debriefingOpened = false;
	}

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.LogoutTool.ShowGameUILogout(this);
	}

	protected override bool EvaluateConditions()
	{
		return _debriefingOpened;
	}

	public override bool WaitsForUserInteraction()
	{
		return true;
	}
}
