using System.Collections.Generic;
using Orwell.Applications;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Documents
{
    /// <summary>
    /// A device the Insider can access: its documents in tab order, its desktop and look.
    /// </summary>
    public class InsiderDevice : MonoBehaviour
    {
        public enum DeviceType
        {
            PC,
            Notebook,
            Phone
        }

        public string _id;

        public string _displayName;

        public GameLanguage.Type _language;

        public string IP;

        public Color ThemeColor;

        public DeviceType Type;

        public InsiderDocument Desktop;

        public Image _backgroundImage;

        public GameObject _wallpaper;

        [SerializeField]
        private List<Document> _documents;

        public bool IsOnline { get; set; } = true;

        public List<Document> GetDocuments()
        {
            return _documents;
        }

        public Document GetDocument(int index)
        {
            return _documents[index];
        }

        public bool GetDocumentIndex(InsiderDocument document, ref int index)
        {
            index = _documents.IndexOf(document);
            return index != -1;
        }

        /// <summary>
        /// Fills documents with the document and the reachable documents of its type, in device
        /// order, and returns the document's index in it.
        /// </summary>
        public int GetDocumentsOfSameType(InsiderDocument document, ref List<Document> documents)
        {
            documents = _documents.FindAll(d => d == document || IsReachableOfSameType(d, document));
            return documents.IndexOf(document);
        }

        public Document GetFirstDocumentOfSameType(InsiderDocument document)
        {
            return _documents.Find(d => IsReachableOfSameType(d, document));
        }

        private static bool IsReachableOfSameType(Document d, InsiderDocument document)
        {
            return (d as InsiderDocument).InsiderDocType == document.InsiderDocType && d.IsReachableByBookmarks();
        }

        /// <summary>
        /// Shows the device's image links (desktop and folder entries) to the document.
        /// </summary>
        public void UnlockBookmarksOnDevice(InsiderDocument document)
        {
            ShowLinksTo(document._id, true);
        }

        public void LockBookmarksOnDevice(string documentId)
        {
            ShowLinksTo(documentId, false);
        }

        private void ShowLinksTo(string documentId, bool show)
        {
            foreach (DocumentImageButtonLink link in GetComponentsInChildren<DocumentImageButtonLink>(true))
            {
                // A link id may carry an app prefix ("insider:id").
                if (link._documentLinkId.Substring(link._documentLinkId.IndexOf(':') + 1) == documentId)
                {
                    link.gameObject.SetActive(show);
                }
            }
        }
    }
}
