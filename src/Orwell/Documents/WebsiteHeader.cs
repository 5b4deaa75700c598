/*
 * Represents the header shared by the pages of an online presence as a Document. Its Get*Count
 * methods return only its own counts, which each Website adds to its totals unless it excludes the
 * header. Its Update* methods refresh the reader's entry for every document of the presence, since
 * a change in the header alters each page's total. Website's LoadImages and UnloadImages fill and
 * reset _imageAssets and _imagesPopulated.
 */
using Orwell.Applications;
using Orwell.Documents;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Orwell.Documents
{
    public class WebsiteHeader : Document
    {
        public OnlinePresence _presence;

        public ImageAsset[] _imageAssets;

        public bool _imagesPopulated;

        public bool ContainsSearchField;

        public override void UpdateUnprocessedChunkCount()
        {
            if (ApplicationManager.Reader != null)
            {
                // Each document of the presence is cast to Website and refreshed under its _id,
                // unlike Website, which refreshes under base ids.
                foreach (Website page in _presence.GetDocuments())
                {
                    ApplicationManager.Reader.UpdateUnprocessedChunkCount(page._id);
                }
            }
        }

        public override void UpdateUndiscoveredChunkAndUnvisitedLinkCount()
        {
            if (ApplicationManager.Reader != null)
            {
                foreach (Website page in _presence.GetDocuments())
                {
                    ApplicationManager.Reader.UpdateUndiscoveredChunkAndUnvisitedLinkCount(page._id);
                }
            }
        }

        public override void UpdateIgnoredChunkCount()
        {
            if (ApplicationManager.Reader != null)
            {
                foreach (Website page in _presence.GetDocuments())
                {
                    ApplicationManager.Reader.UpdateIgnoredChunkCount(page._id);
                }
            }
        }

        /// <summary>
        /// No sub pages or header are added here.
        /// </summary>
        public override int GetUndiscoveredChunkAndUnvisitedLinkCount()
        {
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

        protected override void SetDocumentType()
        {
            _documentType = DocumentType.WebsiteHeader;
        }
    }
}
