using Orwell.Applications;

/// <summary>
/// Replaces a website by its updated version, in the Reader and, during an influencer upload, in the
/// influencer graph.
/// </summary>
public class DocumentUpdatedState : FlowState
{
	public string OldDocumentId;
	public string NewDocumentId;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Reader.UpdateDocument(OldDocumentId, NewDocumentId, _objectId);
		ApplicationManager.Influencer.NotifyDocumentUpdate(NewDocumentId, _objectId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
