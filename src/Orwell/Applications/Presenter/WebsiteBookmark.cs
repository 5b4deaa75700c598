using Orwell.Saving;
using TMPro;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Reader bookmark of one website, listed under its online presence.
    /// </summary>
    public class WebsiteBookmark : Bookmark
    {
        public TextMeshProUGUI _caption;

        protected override void SaveBookmarkAsVisited()
        {
            // The id after a "reader:" prefix, or the whole link id without one.
            SaveGameManager.Instance.UpdateSessionBookmarkVisitedState(_link._documentLinkId.Substring(_link._documentLinkId.IndexOf(":") + 1), App.AppType.Reader, true);
        }
    }
}
