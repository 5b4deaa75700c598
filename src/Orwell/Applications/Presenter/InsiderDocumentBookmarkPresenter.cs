/*
 * Device entries are created first, keyed by device id. Bookmarks are then created under their
 * device, keyed by document id, and each creation moves the bookmark and its device to the top and
 * opens the device's collapsible. _newBookmarks maps document ids to device ids; every change to
 * it, and every online change, ends in UpdateDeviceNotification, which sets the header icon from
 * that map and the device's online state in Cosmos. Chunk counts are matched through a document's
 * base ids as well as its own id, so one call may update several bookmarks. The bookmark order can
 * be read out as a list and restored from it.
 */
using System.Collections.Generic;
using System.Linq;
using Orwell.Documents;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Insider bookmark list: one collapsible entry per device (an InsiderDeviceHeader on the
    /// entry, its bookmarks under the entry's UICollapsible), newest device and bookmark on top.
    /// A device header lights up while a bookmark under it is new.
    /// </summary>
    public class InsiderDocumentBookmarkPresenter : MonoBehaviour
    {
        /// <summary>
        /// Resources folder of the document icons, one sub-folder per device type, one sprite per
        /// document type.
        /// </summary>
        private const string DOCUMENT_ICON_FOLDER = "InsiderDocumentIcons";

        /// <summary>
        /// Its root holds the InsiderDeviceHeader, and a UICollapsible below it receives the
        /// bookmarks.
        /// </summary>
        public GameObject _deviceEntryPrefab;
        public GameObject _bookmarkPrefab;
        /// <summary>
        /// Device entries are stacked here; bookmarks sit inside the entries, not directly under
        /// this.
        /// </summary>
        public Transform _bookmarkParent;

        /// <summary>
        /// Keyed by device id; CreateDeviceEntry uses Add, so a repeated device id throws.
        /// </summary>
        private Dictionary<string, InsiderDeviceHeader> _deviceEntries = new Dictionary<string, InsiderDeviceHeader>();
        /// <summary>
        /// Keyed by document id across all devices; a document has at most one bookmark.
        /// </summary>
        private Dictionary<string, InsiderDocumentBookmark> _bookmarks = new Dictionary<string, InsiderDocumentBookmark>();

        /// <summary>
        /// Documents whose bookmark notification plays, with their device id.
        /// </summary>
        private Dictionary<string, string> _newBookmarks = new Dictionary<string, string>();

        public void CreateDeviceEntry(string ownerId, string deviceId, InsiderDevice.DeviceType type)
        {
            GameObject go = Instantiate(_deviceEntryPrefab);
            go.name = deviceId;
            go.transform.SetParent(_bookmarkParent, false);
            go.transform.SetAsFirstSibling();

            InsiderDeviceHeader header = go.GetComponent<InsiderDeviceHeader>();
            // Owner name text followed by the device type's enum name, and then registered so the
            // name part follows later name changes.
            header._nameLabel.text = NameResolver.GetPersonsAppendedText(new List<string>() { ownerId }) + " " + type;
            NameResolver.Instance.RegisterAndUpdateNames(header._nameLabel);
            // The expand button toggles the entry's own collapsible.
            header._toggleExpandButton.onClick.AddListener(GetBookmarkParent(header).ToggleToggle);

            _deviceEntries.Add(deviceId, header);
        }

        public void MarkDeviceEntryOnline(string deviceId, bool online)
        {
            // The offline UI shows when the device is not online.
            _deviceEntries[deviceId].ShowOfflineUI(!online);
            // Scans every bookmark, keeping those whose parent is this device.
            foreach (InsiderDocumentBookmark bookmark in _bookmarks.Values)
            {
                if (bookmark._bdata._parentId == deviceId)
                {
                    bookmark.SetBookmarkOnlineStatus(online);
                }
            }
            // The header icon also depends on the online state, so it is refreshed here.
            UpdateDeviceNotification(deviceId);
        }

        /// <summary>
        /// Labels: document name, containing folder, last alternation.
        /// </summary>
        public void CreateBookmark(ReaderBookmarkData b, InsiderDocument document, bool notify, bool online)
        {
            // The device entry must already exist; the indexer throws otherwise.
            InsiderDeviceHeader header = _deviceEntries[b._parentId];
            UICollapsible parent = GetBookmarkParent(header);

            GameObject go = Instantiate(_bookmarkPrefab);
            go.name = b._documentID;
            go.transform.SetParent(parent.transform, false);
            // The new bookmark goes on top inside its device, the collapsible is opened so it can
            // be seen, and the device moves to the top of the list.
            go.transform.SetAsFirstSibling();
            parent.ForceOpen();
            header.transform.SetAsFirstSibling();

            InsiderDocumentBookmark bookmark = go.GetComponentsInChildren<InsiderDocumentBookmark>(true)[0];
            bookmark._bdata = b;
            // The enum name lowercased, giving "insider:" followed by the document id.
            bookmark._link._documentLinkId = App.AppType.Insider.ToString().ToLower() + ":" + b._documentID;
            bookmark.SetLabelTexts(document.DisplayName, InsiderBreadcrumbNavigation.GetContainingFolderName(document._id), document.LastAlternation);
            // Lets the left label's names follow name changes.
            NameResolver.Instance.UpdateOccurences(bookmark._labelLeft);
            bookmark.SetBookmarkOnlineStatus(online);
            // Add throws on a repeated document id, after the object was instantiated.
            _bookmarks.Add(b._documentID, bookmark);
            // Runs after Add, because the icon update finds the bookmark through the dictionary.
            UpdateEncryptionIconOnBookmark(document);

            // Only a notifying creation marks the document as new; the header is refreshed either
            // way.
            if (notify)
            {
                _newBookmarks[b._documentID] = b._parentId;
            }
            UpdateDeviceNotification(b._parentId);
        }

        public void RemoveBookmark(string documentId, string parentId)
        {
            InsiderDocumentBookmark bookmark;
            if (_bookmarks.TryGetValue(documentId, out bookmark))
            {
                Destroy(bookmark.gameObject);
                _bookmarks.Remove(documentId);
            }
            // Removed from the new set even when no bookmark existed, so the given device's header
            // can go dark.
            _newBookmarks.Remove(documentId);
            UpdateDeviceNotification(parentId);
        }

        /// <summary>
        /// Also lights the device header of a document without a bookmark entry.
        /// </summary>
        public void PlayBookmarkNotificationAnimation(ReaderBookmarkData b)
        {
            InsiderDocumentBookmark bookmark;
            if (_bookmarks.TryGetValue(b._documentID, out bookmark))
            {
                bookmark.MarkAsUpToDate(false);
            }
            // Marked as new even without a bookmark entry, so the header still lights.
            _newBookmarks[b._documentID] = b._parentId;
            UpdateDeviceNotification(b._parentId);
        }

        public void StopBookmarkNotificationAnimation(ReaderBookmarkData b)
        {
            StopBookmarkNotificationAnimation(b._documentID);
        }

        public void StopBookmarkNotificationAnimation(string documentId)
        {
            InsiderDocumentBookmark bookmark;
            if (_bookmarks.TryGetValue(documentId, out bookmark))
            {
                bookmark.MarkAsUpToDate(true);
            }

            string deviceId;
            // The header is refreshed only if the document was new, using the device stored with
            // it.
            if (_newBookmarks.TryGetValue(documentId, out deviceId))
            {
                _newBookmarks.Remove(documentId);
                UpdateDeviceNotification(deviceId);
            }
        }

        /// <summary>
        /// The icon shows the decrypted type once the document is decrypted.
        /// </summary>
        public void UpdateEncryptionIconOnBookmark(InsiderDocument document)
        {
            InsiderDocumentBookmark bookmark;
            if (_bookmarks.TryGetValue(document._id, out bookmark))
            {
                // The lock image shows only while the document is encrypted and not yet decrypted.
                bookmark.ShowEncryptionImage(document.Encryption.WasEncrypted && !document.Encryption.IsDecrypted);
                bookmark.SetDocumentIcon(document.InsiderDocType, document.Device.Type);
            }
        }

        public static void SetDocumentIcon(Image image, InsiderDocument.InsiderDocumentType documentType, InsiderDevice.DeviceType deviceType)
        {
            image.sprite = Resources.Load<Sprite>(DOCUMENT_ICON_FOLDER + "/" + deviceType + "/" + documentType);
        }

        /// <summary>
        /// Same id matching as in the Reader: the document's base ids and its own id.
        /// </summary>
        public bool UpdateUndiscoveredChunkAndUnvisitedLinkCount(string documentId)
        {
            // Returns false when no bookmark matches any of the ids.
            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(documentId);
            bool hasUndiscoveredChunks = false;
            foreach (InsiderDocumentBookmark bookmark in GetBookmarks(document))
            {
                // The same count of this document is shown on every matching bookmark.
                int count = document.GetUndiscoveredChunkAndUnvisitedLinkCount();
                bookmark.ShowUndiscoveredChunkImage(count > 0);
                hasUndiscoveredChunks |= count > 0;
            }
            return hasUndiscoveredChunks;
        }

        public bool HasUndiscoveredChunksOrLinks()
        {
            foreach (string documentId in _bookmarks.Keys)
            {
                // Returns at the first document with any undiscovered chunk or unvisited link.
                if (Cosmos.GetInstance().GetInsiderDocument(documentId).GetUndiscoveredChunkAndUnvisitedLinkCount() > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void UpdateIgnoredChunkCount(string documentId)
        {
            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(documentId);
            // Every bookmark matching the document or one of its base ids gets the same state.
            foreach (InsiderDocumentBookmark bookmark in GetBookmarks(document))
            {
                bookmark.ShowIgnoredChunkImage(document.GetIgnoredChunkCount() > 0);
            }
        }

        public void UpdateUnprocessedChunkCount(string documentId)
        {
            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(documentId);
            foreach (InsiderDocumentBookmark bookmark in GetBookmarks(document))
            {
                bookmark.ShowUnprocessedChunkImage(document.GetUnprocessedChunkCount() > 0);
            }
        }

        /// <summary>
        /// Devices in list order, each with its bookmarks in list order.
        /// </summary>
        public List<string> GetInsiderDocIdsOfCurrentBookmarksSortedBySiblingIndex()
        {
            List<string> documentIds = new List<string>();
            // Devices are taken top first. Inside each, GetComponentsInChildren yields bookmarks
            // in hierarchy order, inactive ones included.
            foreach (InsiderDeviceHeader header in _deviceEntries.Values.OrderBy(h => h.transform.GetSiblingIndex()))
            {
                foreach (InsiderDocumentBookmark bookmark in GetBookmarkParent(header).GetComponentsInChildren<InsiderDocumentBookmark>(true))
                {
                    documentIds.Add(bookmark._bdata._documentID);
                }
            }
            return documentIds;
        }

        /// <summary>
        /// Restores a saved order: the first id ends up on top, its device too.
        /// </summary>
        public void SortBookmarksViaList(List<string> documentIds)
        {
            // Walks backwards and moves each item to the top, so for [a, b] on one device b goes
            // up first, then a above it. The same holds for devices.
            for (int i = documentIds.Count - 1; i >= 0; i--)
            {
                InsiderDocumentBookmark bookmark;
                // Ids without a bookmark are skipped.
                if (_bookmarks.TryGetValue(documentIds[i], out bookmark))
                {
                    // Devices with no id in the list stay below those that have one.
                    _deviceEntries[bookmark._bdata._parentId].transform.SetAsFirstSibling();
                    bookmark.transform.SetAsFirstSibling();
                }
            }
        }

        private static UICollapsible GetBookmarkParent(InsiderDeviceHeader header)
        {
            // The first UICollapsible under the header, inactive ones included; the entry prefab
            // must hold one, or the index throws.
            return header.GetComponentsInChildren<UICollapsible>(true)[0];
        }

        private List<InsiderDocumentBookmark> GetBookmarks(InsiderDocument document)
        {
            List<InsiderDocumentBookmark> bookmarks = new List<InsiderDocumentBookmark>();
            // Copied so adding the own id leaves AllBaseIds unchanged; Distinct then lists a
            // bookmark found twice only once.
            List<string> documentIds = new List<string>(document.AllBaseIds);
            documentIds.Add(document._id);
            foreach (string documentId in documentIds.Distinct())
            {
                InsiderDocumentBookmark bookmark;
                if (_bookmarks.TryGetValue(documentId, out bookmark))
                {
                    bookmarks.Add(bookmark);
                }
            }
            return bookmarks;
        }

        private void UpdateDeviceNotification(string deviceId)
        {
            InsiderDeviceHeader header;
            if (_deviceEntries.TryGetValue(deviceId, out header))
            {
                // ContainsValue scans every new document, so the header is lit while any of them
                // belongs to this device. Unknown device ids are ignored.
                header.SetNotificationIcon(_newBookmarks.ContainsValue(deviceId), Cosmos.GetInstance().GetInsiderDevice(deviceId).IsOnline);
            }
        }
    }
}
