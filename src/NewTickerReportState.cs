using Orwell.Applications;

/// <summary>
/// Shows a report in the news ticker, linking to a document.
/// </summary>
public class NewTickerReportState : FlowState
{
	public string Text;
	public string DocumentId;
	public bool IsHot;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.TickerTool.DisplayNewTickerReport(Text, DocumentId, IsHot);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
