using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Documents
{
    /// <summary>
    /// A site: its pages in tab order share one header and one UI object. The object's name keys
    /// its picture bundle.
    /// </summary>
    public class OnlinePresence : MonoBehaviour
    {
        public string _id;

        public string _displayName;

        public GameLanguage.Type _language;

        public WebsiteHeader Header;

        public GameObject _gameObjectUI;

        public Image _backgroundImage;

        [SerializeField]
        private List<Document> _documents;

        public List<Document> GetDocuments()
        {
            return _documents;
        }

        public Document GetDocument(int index)
        {
            return _documents[index];
        }

        public bool GetDocumentIndex(Website website, ref int index)
        {
            index = _documents.IndexOf(website);
            return index != -1;
        }

        public void ShowHeader(bool show)
        {
            Header.gameObject.SetActive(show);
        }
    }
}
