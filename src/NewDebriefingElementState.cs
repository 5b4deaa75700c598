using Orwell.Applications;

/// <summary>
/// Adds an entry to the day's summary, under a person or (empty person id) as a global entry.
/// </summary>
public class NewDebriefingElementState : FlowState
{
	public string PersonId = string.Empty;
	public string Text;
	public string GlobalHeadlineText;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.LogoutTool.AddElement(this);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
