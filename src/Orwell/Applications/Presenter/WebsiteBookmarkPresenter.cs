/*
 * Builds and maintains the bookmark list, grouped by online presence. Each presence gets one
 * OnlinePresenceBookmark under _bookmarkParent, and each bookmarked website gets a WebsiteBookmark
 * under that entry's _websiteParent. CreateBookmark is the entry point: it creates the presence
 * entry if it is missing, moves that entry to the top, then resolves the website through Cosmos
 * and registers its bookmark by document id. The two lazily created dictionaries are the lookups
 * used later for reordering, notification animations and the chunk, link and search-field
 * indicators. Order is held entirely in sibling indices, where the first sibling is the top.
 * GetWebsiteIdsOfCurrentBookmarksSortedBySiblingIndex produces an id list that
 * SortOnlinePresencesViaList can take to reapply that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Orwell.Documents;
using System.Linq;

namespace Orwell.Applications.Presenter
{
    public class WebsiteBookmarkPresenter : MonoBehaviour
    {
        /// <summary>
        /// Prefab for one website bookmark; CreateWebsiteBookmark takes the first WebsiteBookmark
        /// found in it, including inactive children.
        /// </summary>
        [SerializeField]
        GameObject                          _bookmarkPrefab;
        /// <summary>
        /// Container for the presence entries; the sibling order of its children is the displayed
        /// order.
        /// </summary>
        [SerializeField]
        Transform                           _bookmarkParent;
        /// <summary>
        /// Prefab for a presence entry; its root object must carry the OnlinePresenceBookmark
        /// component.
        /// </summary>
        public GameObject                   _onlinePresenceBookmarkPrefab;
        /// <summary>
        /// Optional; UpdateBookmarkCounterText skips the update when this is unset.
        /// </summary>
        public TextMeshProUGUI              _bookmarkCounterText;
        /// <summary>
        /// Incremented once per created website bookmark; nothing in this class decrements it.
        /// </summary>
        int                                 _bookmarkCounter = 0;
        /// <summary>
        /// Keyed by online presence id. Filled only by CreateBookmark.
        /// </summary>
        Dictionary<string, OnlinePresenceBookmark> _onlinePresenceEntries = null;
        Dictionary<string, OnlinePresenceBookmark> OnlinePresenceEntries { get
            {
                if (_onlinePresenceEntries == null)
                {
                    _onlinePresenceEntries = new Dictionary<string, OnlinePresenceBookmark>();
                }
                return _onlinePresenceEntries;
            } }
        /// <summary>
        /// Keyed by the website document id passed to CreateWebsiteBookmark. Dictionary.Add throws
        /// ArgumentException if the same id is bookmarked twice.
        /// </summary>
        Dictionary<string, WebsiteBookmark> _websiteBookmarks = null;
        public Dictionary<string, WebsiteBookmark> WebsiteBookmarks { get {
                if (_websiteBookmarks == null)
                {
                    _websiteBookmarks = new Dictionary<string, WebsiteBookmark>();
                }
                return _websiteBookmarks;
            } }
        /// <summary>
        /// Receives each id added to WebsiteBookmarks, in creation order.
        /// </summary>
        public List<string> DebugBookmarks = new List<string>();

        private void Start()
        {
            // Shows the starting count of 0 before any bookmark exists.
            UpdateBookmarkCounterText();
        }
        /// <summary>
        /// Returns an empty string when the id does not resolve to a Website, and callers treat
        /// that as "no presence".
        /// </summary>
        string GetOnlinePresenceId(string websiteId)
        {
            Website website = (Cosmos.GetInstance().GetDocument(websiteId) as Website);
            if (website != null)
            {
                return website._onlinePresence._id; 
            }
            return string.Empty;
        }
        /// <summary>
        /// Does not register the entry in OnlinePresenceEntries; CreateBookmark does that right
        /// after this returns.
        /// </summary>
        OnlinePresenceBookmark CreateOnlinePresenceBookmark(string id, string caption)
        {
            GameObject go = Instantiate(_onlinePresenceBookmarkPrefab);
            // SetParent keeps the world position by default, so local scale and position are reset
            // afterwards to sit cleanly inside the layout.
            go.transform.SetParent(_bookmarkParent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            OnlinePresenceBookmark opBookmark = go.GetComponent<OnlinePresenceBookmark>();
            PutOnlinePresenceAtTopOfList(opBookmark);
            opBookmark._caption.text = caption;
            // The presence id doubles as the icon's resource name, for example id "P" loads
            // ONLINEPRESENCE_ICON_FOLDER + "/P".
            opBookmark._icon.sprite = GetOnlinePresenceIcon(id);
            return opBookmark;
        }
        void UpdateBookmarkCounterText()
        {
            if (_bookmarkCounterText != null)
            {
                _bookmarkCounterText.text = _bookmarkCounter.ToString();
            }
        }
        /// <summary>
        /// The new bookmark becomes the first child of the given presence container, so the newest
        /// website shows first within its presence.
        /// </summary>
        WebsiteBookmark CreateWebsiteBookmark(string id, string caption, Transform parent)
        {
            // The counter is raised before anything can fail, so a duplicate id still counts and
            // leaves an instantiated object behind when Add throws.
            _bookmarkCounter++;
            UpdateBookmarkCounterText();
            GameObject go = Instantiate(_bookmarkPrefab);
            go.transform.SetParent(parent);
            go.transform.SetAsFirstSibling();
            //make sure to set this to the first sibling, so it's at the right most position
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            // The parent must carry a UICollapsible; it is forced open so the new bookmark is
            // visible.
            parent.gameObject.GetComponent<UICollapsible>().ForceOpen();
            // Indexing [0] throws if the prefab has no WebsiteBookmark anywhere in its hierarchy.
            WebsiteBookmark wb = go.GetComponentsInChildren<WebsiteBookmark>(true)[0];
            wb._link._documentLinkId = id;
            wb._caption.text = caption;
            NameResolver.Instance.UpdateOccurences(wb._caption, NameOccurrence.DocumentType.Neither);
            WebsiteBookmarks.Add(id, wb);
            DebugBookmarks.Add(id);
            return wb;
        }
        public void CreateBookmark(ReaderBookmarkData b)
        {
            OnlinePresenceBookmark pb = null;
            // The bookmark data's _parentId is taken as the online presence id.
            string opId = b._parentId;
            //if the website belongs to an online presence which is new, create that online presence's bookmark entry first
            if (OnlinePresenceEntries.TryGetValue(opId, out pb) == false)
            {
                pb = CreateOnlinePresenceBookmark(opId, b.CaptionOnlinepresence);
                OnlinePresenceEntries.Add(opId, pb);
            }
            // Runs for existing entries too, so bookmarking any website lifts its whole presence
            // to the top.
            PutOnlinePresenceAtTopOfList(pb);
            Document websiteDoc = Cosmos.GetInstance().GetDocument(b._documentID);
            // If the document is missing, the presence entry created above stays in the list with
            // no website under it.
            if (websiteDoc != null)
            {
                WebsiteBookmark websiteBookMark = CreateWebsiteBookmark(b._documentID, websiteDoc.DisplayName, pb._websiteParent);
                websiteBookMark._bdata = b;
                // Runs after CreateWebsiteBookmark because it finds the bookmark through
                // WebsiteBookmarks.
                UpdateSearchFieldIconOnBookmark(websiteDoc as Website);
            }
            else
            {
                Debug.LogErrorFormat("CreateBookmark: Couldn't create a bookmark for website id '{0}' because it wasn't found in Cosmos!", b._documentID);
            }
        }
        Sprite GetOnlinePresenceIcon(string onlinePresence)
        {
            // Returns null when the sprite is missing; the warning is logged and the null is still
            // returned to the caller.
            Sprite _sprite = Resources.Load<Sprite>(FileSystemPaths.ONLINEPRESENCE_ICON_FOLDER + "/" + onlinePresence);
            if (_sprite == null)
            {
                Debug.LogWarning("UpdateDataFields: Couldn't load online presence icon '" + onlinePresence + "' from path '" + FileSystemPaths.ONLINEPRESENCE_ICON_FOLDER + "'.");
            }
            return _sprite;
        }
        void PutOnlinePresenceAtTopOfList(OnlinePresenceBookmark opBookmark)
        {
            // The first sibling is drawn as the top of the list.
            opBookmark.transform.SetAsFirstSibling();
        }
        /// <summary>
        /// Put's the OnlinePresenceBookmark responsible for the document with provided id to the top of the list
        /// </summary>
        /// <param name="websiteId"></param>
        public void PutOnlinePresenceAtTopOfList(string websiteId, bool isOnlinePresence = false)
        {
            // When isOnlinePresence is true the argument is already a presence id; otherwise it is
            // resolved through Cosmos. Unknown or unregistered ids are ignored silently.
            OnlinePresenceBookmark opBookmark = null;
            string opId;
            if (isOnlinePresence == false)
            {
                opId = GetOnlinePresenceId(websiteId);
            }
            else
            {
                opId = websiteId;
            }
            if (string.IsNullOrEmpty(opId) == false)
            {
                if (OnlinePresenceEntries.TryGetValue(opId, out opBookmark) == true)
                {
                    PutOnlinePresenceAtTopOfList(opBookmark);
                }
            }
        }
        public List<string> GetWebsiteIdsOfCurrentBookmarksSortedBySiblingIndex()
        {
            List<string> websiteIds = new List<string>();
            // Presence ids are ordered by the current sibling index of their entry, top first.
            List<string> opIds = OnlinePresenceEntries.Keys.ToList().OrderBy(x => OnlinePresenceEntries[x].transform.GetSiblingIndex()).ToList();
            for (int i = 0; i < opIds.Count; i++)
            {
                string key = opIds[i];
                // Inactive bookmarks are not returned, because includeInactive is not passed.
                // Example: P at index 0 holding w1, w2 and Q at index 1 holding w3 yields [w1, w2,
                // w3].
                WebsiteBookmark[] bookmarks = OnlinePresenceEntries[key].GetComponentsInChildren<WebsiteBookmark>();
                for (int y = 0; y < bookmarks.Length; y++)
                {
                    websiteIds.Add(bookmarks[y]._link._documentLinkId);
                }
            }
                

            return websiteIds;
        }

        public void PlayBookmarkNotificationAnimation(ReaderBookmarkData bookmark)
        {
            WebsiteBookmark bMark = null;
            if (WebsiteBookmarks.TryGetValue(bookmark._documentID, out bMark))
            {
                // MarkAsUpToDate(false) plays the notification state, and
                // StopBookmarkNotificationAnimation passes true to end it.
                bMark.MarkAsUpToDate(false);
            }
            else
            {
                Debug.LogError("Bookmark " + bookmark + " could not play the notification animation because it was not found in dictionary.");
            }
        }

        public void StopBookmarkNotificationAnimation(ReaderBookmarkData bookmark)
        {
            WebsiteBookmark bMark = null;
            if (WebsiteBookmarks.TryGetValue(bookmark._documentID, out bMark))
            {
                bMark.MarkAsUpToDate(true);
            }
            else
            {
                Debug.LogError("Bookmark " + bookmark + " could not stop the notification animation because it was not found in dictionary.");
            }
        }
        public void SortOnlinePresencesViaList(List<string> websiteIds)
        {
            // Walks backwards because each step moves items to the top, so the first id ends up
            // topmost. Example: [w1 in P, w2 in Q] first lifts Q and w2, then P and w1, leaving P
            // above Q. Ids without a bookmark are skipped.
            for (int i = websiteIds.Count - 1; i >= 0; i--)
            {
                WebsiteBookmark bMark = null;
                if (WebsiteBookmarks.TryGetValue(websiteIds[i], out bMark))
                {
                    PutOnlinePresenceAtTopOfList(bMark._bdata._parentId, true);
                    bMark.transform.SetAsFirstSibling();
                }
            }
        }

        void UpdateUndiscoveredChunkAndUnvisitedLinkNotificationsOnPresences(OnlinePresence presence)
        {
            bool undiscoveredChunkAndUnvisitedLink = false;
            // Only websites reachable by bookmarks count; the loop stops at the first one with a
            // positive count.
            foreach (Website website in presence.GetDocuments())
            {
                if (website.IsReachableByBookmarks() && website.GetUndiscoveredChunkAndUnvisitedLinkCount() > 0)
                {
                    undiscoveredChunkAndUnvisitedLink = true;
                    break;
                }
            }
            OnlinePresenceBookmark opBookmark = null;
            OnlinePresenceEntries.TryGetValue(presence._id, out opBookmark);
            if (opBookmark != null)
            {
                opBookmark.SetNotificationIcon(undiscoveredChunkAndUnvisitedLink);
            }
            else
            {
                Debug.LogError("UpdateUndiscoveredChunkAndUnvisitedLinkNotificationsOnPresences, opBookmark is null!");
            }
        }

        /// <summary>
        /// Returns true only if a bookmark is found under the document's id or any of its base ids
        /// and the document's count is above 0. It returns false for an unknown document.
        /// </summary>
        public bool UpdateUndiscoveredChunkAndUnvisitedLinkCount(string documentId)
        {
            Website w = Cosmos.GetInstance().GetDocument(documentId) as Website;
            if(w == null)
            {
                Debug.LogError("w == null, w: " + documentId);
                return false;
            }
            List<string> documentIds = new List<string>();
            // A bookmark may be stored under a base id rather than the current document id, so
            // every base id plus the id itself is tried.
            documentIds.AddRange(w.AllBaseIds);
            if (!documentIds.Contains(w._id))
            {
                documentIds.Add(w._id);
            }
            bool hasUndiscoveredChunks = false;
            WebsiteBookmark wBookmark = null;
            for (int i = 0; i < documentIds.Count; i++ )
            {
                
                if (WebsiteBookmarks.TryGetValue(documentIds[i], out wBookmark))
                {
                    // The count always comes from the current document w, even when the bookmark
                    // was found under a base id.
                    int chunkCounter = w.GetUndiscoveredChunkAndUnvisitedLinkCount();
                    wBookmark.ShowUndiscoveredChunkImage(chunkCounter > 0);
                    if (chunkCounter < 0)
                    {
                        Debug.LogError(this + ": chunk counter of website '" + documentId + "' is < 0");
                    }
                    // Once true, the result is never reset by later ids.
                    if (hasUndiscoveredChunks == false)
                    {
                        hasUndiscoveredChunks = chunkCounter > 0;
                    }
                    // Re-evaluates the presence-level notification icon after each matching
                    // bookmark changes.
                    UpdateUndiscoveredChunkAndUnvisitedLinkNotificationsOnPresences(w._onlinePresence);
                }
            }
            return hasUndiscoveredChunks;
            
            
        }

        /// <summary>
        /// Stops at the first bookmarked website with a positive count and returns false when there
        /// are no bookmarks.
        /// </summary>
        public bool HasUndiscoveredChunksOrLinks()
        {
            foreach(string websiteKey in WebsiteBookmarks.Keys)
            {
                Website w = Cosmos.GetInstance().GetDocument(websiteKey) as Website;
                if (w.GetUndiscoveredChunkAndUnvisitedLinkCount() > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same base-id expansion as UpdateUndiscoveredChunkAndUnvisitedLinkCount, but
        /// drives the ignored-chunk indicator.
        /// </summary>
        public void UpdateIgnoredChunkCount(string documentId)
        {
            Website w = Cosmos.GetInstance().GetDocument(documentId) as Website;
            List<string> documentIds = new List<string>();
            documentIds.AddRange(w.AllBaseIds);
            if (!documentIds.Contains(w._id))
            {
                documentIds.Add(w._id);
            }
            WebsiteBookmark wBookmark = null;
            for (int i = 0; i < documentIds.Count; i++)
            {
                if (WebsiteBookmarks.TryGetValue(documentIds[i], out wBookmark))
                {
                    int chunkCounter = w.GetIgnoredChunkCount();
                    wBookmark.ShowIgnoredChunkImage(chunkCounter > 0);
                    if (chunkCounter < 0)
                    {
                        Debug.LogError(this + ": ignoredChunkCount chunk counter of website '" + documentId + "' is < 0");
                    }
                }
            }
        }
        /// <summary>
        /// Same lookup again for the unprocessed-chunk indicator; a negative count logs a warning
        /// here rather than an error.
        /// </summary>
        public void UpdateUnprocessedChunkCount(string documentId)
        {
            Website w = Cosmos.GetInstance().GetDocument(documentId) as Website;
            List<string> documentIds = new List<string>();
            documentIds.AddRange(w.AllBaseIds);
            if (!documentIds.Contains(w._id))
            {
                documentIds.Add(w._id);
            }
            WebsiteBookmark wBookmark = null;
            for (int i = 0; i < documentIds.Count; i++)
            {
                if (WebsiteBookmarks.TryGetValue(documentIds[i], out wBookmark))
                {
                    int chunkCounter = w.GetUnprocessedChunkCount();
                    wBookmark.ShowUnprocessedChunkImage(chunkCounter > 0);
                    if (chunkCounter < 0)
                    {
                        Debug.LogWarning(this + ": unprocessedChunkCount chunk counter of website '" + documentId + "' is < 0");
                    }
                }
            }
        }

        void UpdateSearchFieldIconOnBookmark(Website document)
        {
            WebsiteBookmark webBookMark = null;
            if (WebsiteBookmarks.TryGetValue(document._id, out webBookMark))
            {
                // Shown when the page has a search field itself, or when it includes its presence
                // header and that header has one.
                webBookMark.ShowSearchFieldImage(document.ContainsSearchField || (document.ExcludeHeader == false && document._onlinePresence.Header.ContainsSearchField));
            }
        }

        /// <summary>
        /// oldDocumentId is only logged. Bookmarks are matched against the new document instead,
        /// and their WebsiteBookmarks keys stay unchanged; only the caption text changes.
        /// </summary>
        public void ChangeBookmarkCaption(string oldDocumentId, string newDocumentId)
        {
            OnlinePresenceBookmark onlinePresenceBookMark = null;
            Debug.Log("ChangeBookmarkCaption old doc: " + oldDocumentId + ", new doc: " + newDocumentId);
            Website newDocument = Cosmos.GetInstance().GetDocument(newDocumentId) as Website;
            if(newDocument == null)
            {
                Debug.LogErrorFormat("ChangeBookmarkCaption: newDocument == null, no such document with id '{0}' found.", newDocumentId);
                return; 
            }
            if (OnlinePresenceEntries.TryGetValue(newDocument._onlinePresence._id, out onlinePresenceBookMark))
            {
                // Includes inactive bookmarks, so hidden entries also get the new caption.
                WebsiteBookmark[] bookmarks = onlinePresenceBookMark.transform.GetComponentsInChildren<WebsiteBookmark>(true);
                foreach (WebsiteBookmark currentWebsiteBookmark in bookmarks)
                {
                    Debug.Log("ChangeBookmarkCaption currentWebsiteBookmark: " + currentWebsiteBookmark._bdata._documentID);
                    // A bookmark matches if its id equals any base id, the BaseId or the new id. A
                    // bookmark matching several of these just gets the same caption more than
                    // once.
                    for(int i=0; i < newDocument.AllBaseIds.Count; i++)
                    {
                        if (newDocument.AllBaseIds[i] == currentWebsiteBookmark._bdata._documentID)
                        {
                            Debug.Log("ChangeBookmarkCaption DOCUMENT TO UPDATE FOUND: " + newDocument.AllBaseIds[i] + ", new doc: " + newDocumentId);
                            currentWebsiteBookmark._caption.text = newDocument.DisplayName;
                            NameResolver.Instance.UpdateOccurences(currentWebsiteBookmark._caption, NameOccurrence.DocumentType.Neither);
                        }
                    }
                    if (newDocument.BaseId == currentWebsiteBookmark._bdata._documentID)
                    {
                        Debug.Log("ChangeBookmarkCaption DOCUMENT TO UPDATE FOUND: " + newDocument.BaseId + ", new doc: " + newDocumentId);
                        currentWebsiteBookmark._caption.text = newDocument.DisplayName;
                        NameResolver.Instance.UpdateOccurences(currentWebsiteBookmark._caption, NameOccurrence.DocumentType.Neither);
                    }

                    if (newDocument._id == currentWebsiteBookmark._bdata._documentID)
                    {
                        Debug.Log("ChangeBookmarkCaption DOCUMENT TO UPDATE FOUND: " + newDocument.BaseId + ", new doc: " + newDocumentId);
                        currentWebsiteBookmark._caption.text = newDocument.DisplayName;
                        NameResolver.Instance.UpdateOccurences(currentWebsiteBookmark._caption, NameOccurrence.DocumentType.Neither);
                    }
                }
                
            }
            
            
        }
    }
}
