/*
 * Holds the header fields of a mail together with the labels and sender portrait that display it.
 * Only BookmarkCreated decides whether the mail is reachable by bookmarks.
 */
using Orwell.Applications;
using TMPro;
using UnityEngine.UI;

namespace Orwell.Documents
{
    /// <summary>
    /// A mail shown in the Listener; its counts go to the Listener bookmark of its mail id.
    /// </summary>
    public class Mail : Document
    {
        /// <summary>
        /// The Listener keeps this mail's counts under this key.
        /// </summary>
        public long MailId;

        public string ChannelOwnerId;

        public string From;

        public string Subject;

        public string Date;

        public TextMeshProUGUI FromLabel;

        public TextMeshProUGUI ToLabel;

        public TextMeshProUGUI Text;

        public Image _fromPortrait;

        /// <summary>
        /// Read by IsReachableByBookmarks; nothing in this class sets it.
        /// </summary>
        public bool BookmarkCreated;

        public bool IsIncomingMail;

        public void UpdateFromPortrait()
        {
            // The portrait is looked up by the From text, so From must be set before this call for
            // the right sender to show.
            _fromPortrait.sprite = PortraitManager.GetPortrait(From);
        }

        protected override void SetDocumentType()
        {
            _documentType = DocumentType.Mail;
        }

        /// <summary>
        /// A mail counts as reachable only once its bookmark was created.
        /// </summary>
        public override bool IsReachableByBookmarks()
        {
            return BookmarkCreated;
        }

        /// <summary>
        /// When no Listener app exists, this and the two count updates below do nothing.
        /// </summary>
        public override void UpdateUnprocessedChunkCount()
        {
            if (ApplicationManager.Listener != null)
            {
                ApplicationManager.Listener.UpdateUnprocessedChunkCount(MailId);
            }
        }

        public override void UpdateUndiscoveredChunkAndUnvisitedLinkCount()
        {
            if (ApplicationManager.Listener != null)
            {
                ApplicationManager.Listener.UpdateUndiscoveredChunkAndUnvisitedLinkCount(MailId);
            }
        }

        public override void UpdateIgnoredChunkCount()
        {
            if (ApplicationManager.Listener != null)
            {
                ApplicationManager.Listener.UpdateIgnoredChunkCount(MailId);
            }
        }
    }
}
