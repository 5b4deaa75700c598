using Orwell.Applications;

/// <summary>
/// Types a new thesis into the influencer profile; done when the text is shown.
/// </summary>
public class InfluencerThesisState : FlowState
{
	public string ThesisText;

	private bool _isThesisAnimationDone;

	public bool IsThesisAnimationDone
	{
		set { _isThesisAnimationDone = value; }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_isThesisAnimationDone = false;
	}

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Profile.SetInfluencerThesisText(this);
	}

	protected override bool EvaluateConditions()
	{
		return _isThesisAnimationDone;
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
