/*
 * Chat is the document type for chat conversations. Its three Update overrides pass the document's
 * BaseId to ApplicationManager.Listener when one is set. Its Get overrides read the chunk and link
 * lists kept by the ChunkLinkContainer base. Bookmark reachability is a flag that callers can set
 * but only IsReachableByBookmarks reads.
 */
using Orwell.Applications;

namespace Orwell.Documents
{
    public class Chat : Document
    {
        public bool _isCall;

        #region New Chat
        public int _dayIndex { get; set; }
        public bool IsIncomingChat { get; set; }
        public string Date { get; set; }

        /// <summary>
        /// The setter is public and the getter private, so outside code can mark the bookmark but
        /// can only query it through IsReachableByBookmarks.
        /// </summary>
        public bool BookmarkCreated { private get; set; }
        public bool AdvancesClockAfterCompletion { get; set; }

        public bool HasEnded;

        public override void UpdateUnprocessedChunkCount()
        {
            // With no listener assigned, the notification is dropped, not queued; the counts stay
            // in the lists and can be read later through the Get methods.
            if (ApplicationManager.Listener != null)
            {
                ApplicationManager.Listener.UpdateUnprocessedChunkCount(BaseId);
            }
        }

        public override void UpdateUndiscoveredChunkAndUnvisitedLinkCount()
        {
            if (ApplicationManager.Listener != null)
            {
                ApplicationManager.Listener.UpdateUndiscoveredChunkAndUnvisitedLinkCount(BaseId);
            }
        }

        public override void UpdateIgnoredChunkCount()
        {
            if (ApplicationManager.Listener != null)
            {
                ApplicationManager.Listener.UpdateIgnoredChunkCount(BaseId);
            }
        }

        protected override void SetDocumentType()
        {
            _documentType = DocumentType.Chat;
        }

        public override bool IsReachableByBookmarks()
        {
            // A chat counts as reachable by bookmarks only after BookmarkCreated has been set to
            // true.
            return BookmarkCreated;
        }

        private NewChatState _chatState;
        public NewChatState ChatState { get { return _chatState; } set { _chatState = value; } }

        public bool _wasSequenceStarted;
        public bool WasSequenceStarted { get { return _wasSequenceStarted; } set { _wasSequenceStarted = value; } }

        public override int GetUndiscoveredChunkAndUnvisitedLinkCount()
        {
            // Adds the two list sizes: 2 undiscovered chunks and 3 unvisited link ids give 5.
            return UndiscoveredChunkCount + UnvisitedLinkCount;
        }

        public override int GetUnprocessedChunkCount()
        {
            return UnprocessedChunkCount;
        }

        public override int GetIgnoredChunkCount()
        {
            return IgnoredChunkCount;
        }
        #endregion
    }
}
