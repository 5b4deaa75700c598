/*
 * Looks the id up in Cosmos. A Website gets a Reader bookmark named after its online presence and
 * filed under that presence's id, then returns early. Any other id is read as an Insider document,
 * filed under its device's id. Both captions use the same display name for German and English.
 */
using Orwell.Applications;
using Orwell.Documents;

/// <summary>
/// Gives the player a bookmark to a document: a website in the Reader, any other document in the
/// Insider.
/// </summary>
public class NewBookmarkState : FlowState
{
	public string DocumentId;

	public override void Execute()
	{
		base.Execute();
		Website website = Cosmos.GetInstance().GetDocument(DocumentId) as Website;
		if (website != null)
		{
			TextLocalized caption = new TextLocalized();
			caption.SetText(GameLanguage.Type.De, website._displayName);
			caption.SetText(GameLanguage.Type.En, website._displayName);
			ApplicationManager.Reader.AddBookmark(new ReaderBookmarkData(DocumentId, website._onlinePresence._displayName, caption, website._onlinePresence._id), true, true);
			return;
		}
		// Reached only when the id is no website, so here it must name an Insider document.
		InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(DocumentId);
		TextLocalized documentCaption = new TextLocalized();
		documentCaption.SetText(GameLanguage.Type.De, document.DisplayName);
		documentCaption.SetText(GameLanguage.Type.En, document.DisplayName);
		ApplicationManager.Insider.AddBookmark(new ReaderBookmarkData(DocumentId, document._displayName, documentCaption, document.Device._id), true, true);
	}

	public override bool WaitsForUserInteraction()
	{
		// The flow moves on at once without waiting for the player.
		return false;
	}
}
