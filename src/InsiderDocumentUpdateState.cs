using System.Collections.Generic;
using Orwell.Applications;
using Orwell.Documents;

/// <summary>
/// Changes the documents on Insider devices: removed documents are locked on their device and lose
/// their bookmark, which goes to the added document at the same position; added documents are
/// unlocked on their device.
/// </summary>
public class InsiderDocumentUpdateState : FlowState
{
	public List<string> AddDocuments;
	public List<string> RemoveDocuments;

	public override void Execute()
	{
		base.Execute();
		Insider insider = ApplicationManager.Insider;
		for (int i = 0; i < RemoveDocuments.Count; i++)
		{
			if (i < AddDocuments.Count)
			{
				InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(AddDocuments[i]);
				TextLocalized caption = new TextLocalized();
				caption.SetText(GameLanguage.Type.De, document.DisplayName);
				caption.SetText(GameLanguage.Type.En, document.DisplayName);
				insider.UpdateBookmark(RemoveDocuments[i], new ReaderBookmarkData(document._id, document._displayName, caption, document.Device._id));
			}
			insider.RemoveDocumentOnDevice(RemoveDocuments[i]);
			insider.RemoveBookmark(RemoveDocuments[i]);
		}
		for (int i = 0; i < AddDocuments.Count; i++)
		{
			insider.UnlockBookmarksOnDevice(AddDocuments[i]);
		}
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
