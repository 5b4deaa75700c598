/*
 * Runs the reader app that shows documents stored on in-game devices in a tabbed content view. It
 * keeps a dictionary of bookmarks keyed by document id, plus a list of the bookmarks not yet
 * opened, and uses them to drive the app icon, the bookmark tab marker and the bookmark
 * animations. Opening a document goes through the public OpenDocument(string). That method
 * resolves the decrypted version, swaps the displayed device when needed and records breadcrumb
 * paths, and then the private OpenDocument(int) shows the tab and adds a silent bookmark. While a
 * save game is restoring, bookmark updates are queued, and UpdateBookmarksAfterRestoringFromSaves
 * must be called once loading ends to apply them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Orwell.Documents;
using Orwell.Applications.Presenter;
using Orwell.Saving;


namespace Orwell.Applications
{
    /// <summary>
    /// The two required presenters are the ones the lazy BookmarkPresenter and DocumentPresenter
    /// getters fetch with GetComponent. The breadcrumb presenter is not required, so its getter
    /// returns null if it is neither assigned nor attached.
    /// </summary>
    [RequireComponent(typeof(WebsitePresenter))]
    [RequireComponent(typeof(InsiderDocumentBookmarkPresenter))]
    public class Insider : App
    {
        //----------------------------------------------------------------
        // public vars
        //----------------------------------------------------------------
        public static readonly float CANVAS_HEIGHT = 1555.0f;
        /// <summary>
        /// Can be set in the inspector; if left empty, it is looked up on the same GameObject the
        /// first time BreadcrumPresenter is read.
        /// </summary>
        public InsiderBreadcrumbNavigationPresenter _breadcrumPresenter;
        /// <summary>
        /// Marker on the bookmarks tab. It is activated on every bookmark or device event, and
        /// deactivated when the unviewed list empties or the app is reset.
        /// </summary>
        public GameObject _notificationBookmarkTab;
        //----------------------------------------------------------------
        // private/protected vars
        //----------------------------------------------------------------
        private InsiderDocument                      _currentDocument;              
        /// <summary>
        /// Set by DocumentPresenter.OpenContent whenever the shown device changes. The private
        /// OpenDocument(int) casts it to TabbedWindowPresenter, so a device change must happen
        /// before the first document open.
        /// </summary>
        private SimpleWindowPresenter                _contentPresenter;             
        /// <summary>
        /// Created lazily by AddBookmark, so it stays null until the first bookmark exists;
        /// HasBookmarkForDocument, GetBookmark and RemoveBookmark all check for that. AddBookmark
        /// refuses an id that is already present.
        /// </summary>
        private Dictionary<string, ReaderBookmarkData>   _bookmarks;                    
        private InsiderDocumentBookmarkPresenter     _bookmarkPresenter;
        private WebsitePresenter                     _documentPresenter;
        /// <summary>
        /// Holds only bookmarks added with displayNotification set. MarkBookmarkAsSeen removes
        /// entries, and once the list is empty it hides the app icon and the tab marker.
        /// </summary>
        public  List<ReaderBookmarkData>                 _unviewedBookmarks;
        //----------------------------------------------------------------
        // creating bookmarks mid the middle of loading a save game can cause problems,
        // since the insiderdocument dependencies are not loaded. we're collecting all operations
        // and then trigger them after the loading is done.
        private List<string>                         _removeBookmarksAfterLoadingSavegame;
        /// <summary>
        /// Additions queued in the same calls as the removals above, and replayed after them by
        /// UpdateBookmarksAfterRestoringFromSaves.
        /// </summary>
        private List<ReaderBookmarkData>             _addBookmarksAfterLoadingSavegame;
        //----------------------------------------------------------------
        // public accessors
        //----------------------------------------------------------------
        public InsiderBreadcrumbNavigationPresenter BreadcrumPresenter 
        {
            get 
            {
                // Unity's overloaded null check also treats a destroyed component as null, so a
                // destroyed presenter gets looked up again.
                if (_breadcrumPresenter == null)
                {
                    _breadcrumPresenter = GetComponent<InsiderBreadcrumbNavigationPresenter>();
                }
                
                return _breadcrumPresenter;
            }
        }

        public InsiderDocumentBookmarkPresenter BookmarkPresenter 
        {
            get 
            {
                if (_bookmarkPresenter == null) 
                {
                    _bookmarkPresenter = GetComponent<InsiderDocumentBookmarkPresenter>();
                }

                return _bookmarkPresenter;
            }
        }
        public WebsitePresenter DocumentPresenter 
        {
            get 
            {
                if (_documentPresenter == null) 
                {
                    _documentPresenter = GetComponent<WebsitePresenter>();
                }
                
                return _documentPresenter;
            }
        }

        /// <summary>
        /// Created on first use; after a replay the same list is cleared rather than replaced.
        /// </summary>
        private List<string> RemoveBookmarksAfterLoadingSavegame
        {
            get
            {
                if (_removeBookmarksAfterLoadingSavegame == null)
                {
                    _removeBookmarksAfterLoadingSavegame = new List<string>();
                }
                return _removeBookmarksAfterLoadingSavegame;
            }
        }

        private List<ReaderBookmarkData> AddBookmarksAfterLoadingSavegame
        {
            get
            {
                if (_addBookmarksAfterLoadingSavegame == null)
                {
                    _addBookmarksAfterLoadingSavegame = new List<ReaderBookmarkData>();
                }
                return _addBookmarksAfterLoadingSavegame;
            }
        }
        //----------------------------------------------------------------
        // methods
        //----------------------------------------------------------------
        private new void Start()
        {
            base.Start();

            SetUpChunkTooltipClosingEvents();

            // Clears the shared breadcrumb path state so the app starts with no recorded
            // navigation.
            InsiderBreadcrumbNavigation.Clear();
        }
        
        private void SetUpChunkTooltipClosingEvents()
        {
            //hide popup when scrolling (on the insider canvas scrollbar)
            ScrollRect[] sr = (_appPresenter as TabbedWindowPresenter)._tabCanvases[(int)Tab.Content].GetComponentsInChildren<ScrollRect>(true);
            // Expects at least one ScrollRect under the content tab canvas, inactive ones
            // included; only the first one found gets the scroll listener.
            sr[0].onValueChanged.AddListener(OnScrolling);

            //hide popup when switching from reader tab to journal tab
            (_appPresenter as TabbedWindowPresenter)._tabButtons[(int)Tab.Bookmarks].onClick.AddListener(ApplicationManager.ChunkInfoWindowTool.CloseWindow);
        }

        /// <summary>
        /// Scroll events close the chunk info window only while this app is open. Normalized
        /// positions run from 0 to 1 per axis, so for example (0, 0.5) closes it, while exactly
        /// (0,0) and (0,1) leave it open.
        /// </summary>
        private void OnScrolling(Vector2 v)
        {
            if (ApplicationManager.GetInstance().IsOpened(this))
            {
                if (v == Vector2.zero) return;//gets triggered on open

                if (v.y == 1 && v.x == 0) { return; }//scrolled to the last position 0,1
                ApplicationManager.ChunkInfoWindowTool.CloseWindow();
            }
        }

        protected override void SetWindowTarget()
        {
            Window = WindowTarget.Right;
        }

        protected override void SetAppType() {
            Type = AppType.Insider;
        }

        /// <summary>
        /// The person argument is not consulted. The method returns true only when a document is
        /// open, the content tab is the selected swipe tab and the ids match.
        /// </summary>
        public override bool DocumentOrPersonCurrentlyVisible(Document document, Person person)
        {
            if (document == null) 
            {
                return false;
            }

            if (_currentDocument == null) 
            {
                return false;
            }

            SwipeTabbedPresenter stp = _appPresenter as SwipeTabbedPresenter;
            if (stp._currentTabIndex != (int)Tab.Content) 
            {
                return false;
            }
                    
            return _currentDocument._id == document._id;
        }

        /// <summary>
        ///  Updates the text in the journal tab's navigator 
        /// </summary>
        public void UpdateUndiscoveredChunkAndUnvisitedLinkCount(string documentId)
        {
            // The presenter reports whether this document now has something new, and if so the
            // icon is shown. Otherwise the icon is hidden only when no bookmarked document has
            // undiscovered chunks or links left, so clearing one document does not hide a
            // notification owed to another.
            if (BookmarkPresenter.UpdateUndiscoveredChunkAndUnvisitedLinkCount(documentId))
            {
                if (HasIconPresenter())
                {
                    _appIconPresenter.ShowNotificationIcon();
                } 
            }
            else 
            {
                if (!BookmarkPresenter.HasUndiscoveredChunksOrLinks())
                {
                    if (HasIconPresenter())
                    {
                        _appIconPresenter.HideNotificationIcon();
                    }
                }
            } 
        }

        public void UpdateIgnoredChunkCount(string documentId)
        {
            BookmarkPresenter.UpdateIgnoredChunkCount(documentId);
        }
        
        public void UpdateUnprocessedChunkCount(string baseId)
        {
            BookmarkPresenter.UpdateUnprocessedChunkCount(baseId);
        }

        /// <summary>
        /// Creates the device entry first, then the desktop bookmark with sound and notification,
        /// then applies the device's stored online state, which for an online device also refreshes
        /// its document counts.
        /// </summary>
        public void AddDeviceBookmark(string deviceId, string deviceOwnerId, InsiderDevice.DeviceType type) 
        {
            BookmarkPresenter.CreateDeviceEntry(deviceOwnerId, deviceId, type);

            var device = Cosmos.GetInstance().GetInsiderDevice(deviceId);
            AddDesktopBookmark(device);

            SetDeviceOnlineStatus(deviceId, device.IsOnline);

            if (HasIconPresenter()) 
            {
                if (IsUnlocked) 
                {
                    _appIconPresenter.ShowNotificationIcon();
                } 
                else 
                {
                    // While the app is locked the icon is not shown; this flag records instead
                    // that a notification arrived before unlocking.
                    _hasNotificationBeforeUnlocking = true;
                }
            }

            _notificationBookmarkTab.SetActive(true);
            PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);  
        }

        /// <summary>
        /// Stores the online state on the device and updates its entry. An open document on a
        /// device that goes offline gets the offline overlay, until the device is online again.
        /// </summary>
        public void SetDeviceOnlineStatus(string deviceId, bool online) 
        {
            // The online state is written onto the device object itself, so a later
            // AddDeviceBookmark for the same device reads the last value set here.
            var device = Cosmos.GetInstance().GetInsiderDevice(deviceId);
            device.IsOnline = online;

            BookmarkPresenter.MarkDeviceEntryOnline(deviceId, online);

            if (!device.IsOnline) 
            {                
                // The overlay is toggled only when the open document sits on this device; for
                // other devices only the bookmark entry changes.
                if (IsDocumentOnDeviceCurrentlyOpen(deviceId))
                {
                    DocumentPresenter.ShowOfflineOverlay(true);
                }
            } 
            else 
            {                
                if (IsDocumentOnDeviceCurrentlyOpen(deviceId))
                {
                    DocumentPresenter.ShowOfflineOverlay(false);
                }
                if (HasIconPresenter()) 
                {
                    if (IsUnlocked) 
                    {
                        _appIconPresenter.ShowNotificationIcon();
                    } 
                    else 
                    {
                        _hasNotificationBeforeUnlocking = true;
                    }
                }

                //update numbers in bookmark tab if any documents
                List<Document> documents = device.GetDocuments();

                // Only documents reachable through bookmarks get their ignored, undiscovered and
                // unprocessed counts refreshed.
                for (int i = 0; i < documents.Count; i++) 
                {
                    Document d = documents[i];
                    if (d.IsReachableByBookmarks()) 
                    {
                        UpdateIgnoredChunkCount(d._id);
                        UpdateUndiscoveredChunkAndUnvisitedLinkCount(d._id);
                        UpdateUnprocessedChunkCount(d._id);
                    }
                }
            }

            // The tab marker and animation run for both directions, going offline as well as
            // coming online.
            _notificationBookmarkTab.SetActive(true);
            PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);
        }

        private bool IsDocumentOnDeviceCurrentlyOpen(string deviceId) 
        {
            if (_currentDocument == null) 
            {
                return false;
            }

            // Matches by device id, so any document on that device counts as open.
            return _currentDocument._device._id == deviceId;
        }

        /// <summary>
        /// Replaces _currentDocument with the device's document at tabIndex, so callers must first
        /// set _currentDocument to a document on the target device, as the public OpenDocument
        /// does. The index comes from GetDocumentIndex in the public overload.
        /// </summary>
        private void OpenDocument(int tabIndex) 
        {
            //CursorController: Unfortunately needed to manually reset the cursor after document change
            //  InsiderDocumentHyperlinks are blocking the mouse events for some reason ... (perhaps triggered from FSM?)
            CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal, false);

            if (_currentDocument == null) 
            {
                Debug.LogError(this + ": current insider document is null.");
                return;
            }
            _currentDocument = _currentDocument.Device.GetDocument(tabIndex) as InsiderDocument;

            _currentDocument.WasViewed = true;

            // A type counts as encrypted when it maps to a different decrypted type.
            // InsiderMailEncrypted maps to InsiderMail, so it gets no bookmark; InsiderMail maps
            // to itself and does.
            bool isNotEncrypted = !IsEncryptedDocument(_currentDocument.InsiderDocType);
            bool isNotFolder = !(_currentDocument.InsiderDocType == InsiderDocument.InsiderDocumentType.InsiderFolder); // too many false positives
            if (isNotEncrypted && isNotFolder)
            {
                // Added silently through the private overload; AddBookmark skips ids already
                // bookmarked, so reopening adds nothing.
                AddBookmark(_currentDocument);
            }

            //reactivate FSM before opening the document; this will trigger unlocking documents, hyperlinks, chunks etc
            //  if the device is just going online
            BookmarkPresenter.StopBookmarkNotificationAnimation(_currentDocument._id);
            FlowFSMController.GetInstance().Tick();

            (_contentPresenter as TabbedWindowPresenter).ShowTabContent(tabIndex, false, false);

            // Restores the scroll position the public OpenDocument stored when this document was
            // last left; skipped while a save game is restoring.
            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                _currentDocument.Device.GetComponentInParent<ScrollRect>().verticalScrollbar.value = _currentDocument._scrollbarPosition;
            }
            // Every document open clears the offline overlay; SetDeviceOnlineStatus is what shows
            // it, when the device of the open document goes offline.
            DocumentPresenter.ShowOfflineOverlay(false);

            ApplicationManager.ChunkInfoWindowTool.CloseWindow();

            // Asset bundle images load in a coroutine, so they can appear after this method has
            // returned.
            if (_currentDocument.HasImagesFromAssetBundle())
            {
                StartCoroutine(_currentDocument.LoadImages());
            }

            AtmoController.GetInstance().PlayDocumentMusic(_currentDocument._backgroundMusic, true);
        }

        private bool IsDesktop(InsiderDocument.InsiderDocumentType type) 
        {
            // Both the plain and the encrypted desktop count as desktops.
            return type == InsiderDocument.InsiderDocumentType.InsiderDesktop ||
                   type == InsiderDocument.InsiderDocumentType.InsiderDesktopEncrypted;
        }

        private static bool IsEncryptedDocument(InsiderDocument.InsiderDocumentType t) 
        {
            return t != GetDecryptedDocumentType(t);
        }

        public static bool IsSameBaseDocumentType(InsiderDocument.InsiderDocumentType t1, InsiderDocument.InsiderDocumentType t2) 
        {
            // Compares types after decryption, e.g. InsiderImage and InsiderImageEncrypted both
            // become InsiderImage, so the result is true.
            return GetDecryptedDocumentType(t1) == GetDecryptedDocumentType(t2);
        }

        

        /// <summary>
        /// Maps each encrypted type to its plain counterpart and returns every other type
        /// unchanged, so applying it twice gives the same result as once.
        /// </summary>
        private static InsiderDocument.InsiderDocumentType GetDecryptedDocumentType(InsiderDocument.InsiderDocumentType t) 
        {
            switch (t) 
            {
				case InsiderDocument.InsiderDocumentType.InsiderDesktopEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderDesktop;
                case InsiderDocument.InsiderDocumentType.InsiderDocumentEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderDocument;
                case InsiderDocument.InsiderDocumentType.InsiderImageEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderImage;
                case InsiderDocument.InsiderDocumentType.InsiderGeoEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderGeo;
                case InsiderDocument.InsiderDocumentType.InsiderHistoryEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderHistory;
                case InsiderDocument.InsiderDocumentType.InsiderMailEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderMail;
                case InsiderDocument.InsiderDocumentType.InsiderContactsEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderContacts;
                case InsiderDocument.InsiderDocumentType.InsiderMessageEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderMessage;
                case InsiderDocument.InsiderDocumentType.InsiderNoteEncrypted:
                    return InsiderDocument.InsiderDocumentType.InsiderNote;
                default:
                    return t;
            }
        }

        public void UpdateBookmark(string oldDocId, ReaderBookmarkData newDocData)
        {
            // While restoring, the document dependencies may not be loaded yet, so the removal and
            // the addition are both queued and replayed later in that order.
            if (SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                RemoveBookmarksAfterLoadingSavegame.Add(oldDocId);
                AddBookmarksAfterLoadingSavegame.Add(newDocData);
            }
            else
            {
                // Outside a restore, the replacement happens only if the old document had a
                // bookmark, and the new one is added with sound and notification. Otherwise
                // nothing is added.
                if (HasBookmarkForDocument(oldDocId))
                {
                    Debug.LogErrorFormat("UpdateBookmark: HasBookmarkForDocument ... removing old '{0}' and adding new document {1}", oldDocId, newDocData._documentID);
                    RemoveBookmark(oldDocId);
                    AddBookmark(newDocData, true, true);
                }
                else
                {
                    Debug.LogErrorFormat("UpdateBookmark: No bookmark for document'{0}' found.", oldDocId);
                }
            }
        }

        /// <summary>
        /// Replays the bookmark changes queued while a save game was loading. Removals run first,
        /// so a document that was both removed and re-added ends up with its new bookmark. The
        /// queues are cleared afterwards, so a later load starts with empty queues.
        /// </summary>
        public void UpdateBookmarksAfterRestoringFromSaves()
        {
            for (int i=0; i < RemoveBookmarksAfterLoadingSavegame.Count; i++)
            {
                Debug.LogError("?? removing bookmark: " + RemoveBookmarksAfterLoadingSavegame[i]);
                RemoveBookmark(RemoveBookmarksAfterLoadingSavegame[i]);
            }
            
            for (int i = 0; i < AddBookmarksAfterLoadingSavegame.Count; i++)
            {
                // The document is looked up at replay time, when loading has finished. Its
                // notification shows only if it was never viewed and its device is online, and no
                // sound plays.
                InsiderDocument doc = Cosmos.GetInstance().GetInsiderDocument(AddBookmarksAfterLoadingSavegame[i]._documentID);
                if (doc != null && doc.Device != null)
                {
                    AddBookmark(AddBookmarksAfterLoadingSavegame[i], false, (!doc.WasViewed) && doc.Device.IsOnline);
                }
                else
                {
                    Debug.LogError("UpdateBookmarksAfterRestoringFromSaves: either the doc is null or it's device.");
                }
            }

            RemoveBookmarksAfterLoadingSavegame.Clear();
            AddBookmarksAfterLoadingSavegame.Clear();
        }

        public void RemoveBookmark(string documentId) 
        {
            if (SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                // During a restore a removal also cancels the first queued addition for the same
                // id, so an add followed by a remove while loading does not come back on replay.
                for (int i=0; i < AddBookmarksAfterLoadingSavegame.Count; i++)
                {
                    if (AddBookmarksAfterLoadingSavegame[i]._documentID == documentId)
                    {
                        AddBookmarksAfterLoadingSavegame.RemoveAt(i);
                        Debug.LogError("1 RemoveBookmark: " + documentId);
                        break;
                    }
                }
            }

            ReaderBookmarkData b = null;
            // An unknown id, or no bookmarks at all, makes the removal a no-op.
            if (_bookmarks == null || !_bookmarks.TryGetValue(documentId, out b)) 
            {
                return;
            }

            // The parent id is read before the entry leaves the dictionary, because the presenter
            // needs it to find the bookmark under its device.
            string parentId = b._parentId;
            _bookmarks.Remove(documentId);

            BookmarkPresenter.RemoveBookmark(documentId, parentId);

            // The list exists here because AddBookmark creates it together with the dictionary,
            // and a bookmark was found above.
            _unviewedBookmarks.RemoveAll(x => x._documentID == documentId);    

            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(documentId);

            if (document == null) 
            {
                Debug.LogError(this + ": document is not known to cosmos, can't add document '" + documentId + "' to device");
                return;
            }

            // The bookmark is already gone from the dictionary and the presenter; only this flag
            // depends on the document being known.
            document.BookmarkInBookmarkTabUnlocked = false;
        }

        private bool HasBookmarkForDocument(string documentId) 
        {
            if (_bookmarks == null) 
            {
                return false;
            }
            return _bookmarks.ContainsKey(documentId);
        }

        public void UnlockBookmarksOnDevice(string documentId) 
        {
            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(documentId);
            if (document == null) 
            {
                Debug.LogError(this + ": document is not known to cosmos, can't add document '" + documentId + "' to device");
                return;
            }

            // Unlocking is delegated to the document's own device.
            document.Device.UnlockBookmarksOnDevice(document);
        }

        public void RemoveDocumentOnDevice(string documentId) 
        {
            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(documentId);
            if (document == null) 
            {
                Debug.LogError(this + ": document is not known to cosmos, can't remove bookmark '" + documentId + "' from device");
                return;
            }
            // After the bookmarks on the device are locked, a record with empty texts is built
            // only to drive the notification animation; it never enters _bookmarks.
            document.Device.LockBookmarksOnDevice(document._id);

            TextLocalized tl = new TextLocalized();
            tl.SetText(GameLanguage.Type.De, string.Empty);
            tl.SetText(GameLanguage.Type.En, string.Empty);
            ReaderBookmarkData b = new ReaderBookmarkData(document._id, document._displayName, tl, document.Device._id);

            if (HasIconPresenter()) 
            {
                if (IsUnlocked) 
                {
                    _appIconPresenter.ShowNotificationIcon();
                } 
                else 
                {
                    _hasNotificationBeforeUnlocking = true;
                }
            }

			_notificationBookmarkTab.SetActive(true);
			PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);

            BookmarkPresenter.PlayBookmarkNotificationAnimation(b);
        }

        private void AddDesktopBookmark(InsiderDevice device) 
        {
            TextLocalized tl = new TextLocalized();
            tl.SetText(GameLanguage.Type.De, "Desktop");
            tl.SetText(GameLanguage.Type.En, "Desktop");
            // The desktop bookmark is keyed by the device's desktop document id, labelled
            // "Desktop" in both languages, and parented to the device id.
            ReaderBookmarkData b = new ReaderBookmarkData(device.Desktop._id, device._displayName, tl, device._id);
            
            AddBookmark(b, true, true);
        }

        public void AddBookmark(string id)
        {
            // A null result from the lookup is ignored by the private overload.
            AddBookmark(Cosmos.GetInstance().GetInsiderDocument(id));
        }

        /// <summary>
        /// Both language slots get the same display name, and the bookmark is added without sound
        /// or notification.
        /// </summary>
        private void AddBookmark(InsiderDocument document) 
        {
            if (document != null) 
            {
                TextLocalized tl = new TextLocalized();
                tl.SetText(GameLanguage.Type.De, document.DisplayName);
                tl.SetText(GameLanguage.Type.En, document.DisplayName);
                ReaderBookmarkData b = new ReaderBookmarkData(document._id, document._displayName, tl, document.Device._id);
                AddBookmark(b, false, false);
            }
        }

        /// <summary>
        /// Creates both collections on first use, refuses unknown documents and duplicate ids, then
        /// stores the bookmark and creates its presenter entry before flagging the document as
        /// unlocked in the bookmark tab.
        /// </summary>
        public void AddBookmark(ReaderBookmarkData b, bool playSound, bool displayNotification)
        {
            if (_bookmarks == null) 
            {
                _bookmarks = new Dictionary<string, ReaderBookmarkData>();
            }
            if (_unviewedBookmarks == null) 
            {
                _unviewedBookmarks = new List<ReaderBookmarkData>();
            }

            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(b._documentID);
            if (document == null) 
            {
                Debug.LogError("Insider: Can't add an insider document bookmark because the document isn't known by cosmos. (id: " + b._documentID + ")");
                return;
            }

            if (_bookmarks.ContainsKey(b._documentID)) 
            {
                Debug.Log("Insider: trying to add a bookmark that is already present. skipping. id: " + b._documentID);
                return;
            }

            _bookmarks.Add(b._documentID, b);

            // The bookmark's parent id is used as a device id; that device's online state decides
            // how the presenter draws the entry.
            InsiderDevice device = Cosmos.GetInstance().GetInsiderDevice(b._parentId);

            BookmarkPresenter.CreateBookmark(b, document, displayNotification, device.IsOnline);
            document.BookmarkInBookmarkTabUnlocked = true;

            //add to menu, so we can ignore/show it in the bookmark screen
            if (displayNotification)
            {
                _unviewedBookmarks.Add(b);
            }

            // In fast forward mode no notifications play, and the bookmark is marked seen and its
            // document viewed right away.
            bool fastForwardMode = FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode;

            if (!fastForwardMode) 
            {    
                if (HasIconPresenter()) 
                {
                    if (IsUnlocked)
                    {
                        _appIconPresenter.ShowNotificationIcon();
                    } 
                    else
                    {
                        _hasNotificationBeforeUnlocking = true;
                    }
                }
                _notificationBookmarkTab.SetActive(true);               
                PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);

                BookmarkPresenter.PlayBookmarkNotificationAnimation(b);
            }

            // and: if fast forward, then seen them immediately so withoud notification in bookmarks app, "mark as read". this check results in wrong
            // marks after the 4th tutorial quest (because fast forward is being reset AFTER of the quest is completed, one tick later
            if (fastForwardMode) 
            {
                // If the bookmark was not in the unviewed list, the removal inside does nothing,
                // but an empty list still hides both notification markers.
                MarkBookmarkAsSeen(b);
				Cosmos.GetInstance().GetInsiderDocument(b._documentID).WasViewed = true;
            }

            // The sound depends only on playSound, not on fast forward mode.
            if (playSound) 
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.ReaderBookmarkNew);
            }
        }

        //wrapper for the usage with unity events 
        public void OpenDocument(InsiderDocument document, bool openingFromBookmark = false)
        {
            OpenDocument(document._id, openingFromBookmark);
        }

        /// <summary>
        /// Main open path: it shows the content tab, redirects to the decrypted document, swaps
        /// device content if needed, records breadcrumbs, sets overlays and arrows, and finally
        /// opens the tab for the document's index.
        /// </summary>
        public void OpenDocument(string documentID, bool openingFromBookmark = false)
        {
            if (!_currentlyOpened) 
            {
                // this will trigger this.OpenApp() shortly after without a stack overflow, since app will set to opened right away
                ApplicationManager.GetInstance().OpenApplication(AppType.Insider);
            }

            Debug.Log("Insider, OpenDocument with id: " + documentID);

            SwipeTabbedPresenter stp = _appPresenter as SwipeTabbedPresenter;
            stp.ShowTabContent((int)Tab.Content, true, false);

            // Without the server connection no document is loaded. The content tab button is made
            // visible only if nothing was open before.
            if (!ApplicationManager.GetInstance().ConnectedToOrwellServer) 
            {
                if (_currentDocument == null) 
                {
                    stp.ShowTabButton((int)Tab.Content);
                }
                return;
            }

            InsiderDocument document = Cosmos.GetInstance().GetInsiderDocument(documentID);
            // The bookmark is looked up by the requested id, before any redirect; GetBookmark
            // returns null for an unbookmarked document, which MarkBookmarkAsSeen ignores.
            MarkBookmarkAsSeen(GetBookmark(document._id));

            // switch to decrypted version of encrypted document (in bookmarks)
            if (document.Encryption.WasEncrypted && !document.Encryption.IsDecrypted) 
            {
                // An encrypted document that has not been decrypted is replaced by the document
                // named in Encryption.DocumentId.
                document = Cosmos.GetInstance().GetInsiderDocument(document.Encryption.DocumentId);

            }

            // Reference comparison after the redirect; reopening the shown document only marks its
            // bookmark seen.
            if (document == _currentDocument) 
            {
                Debug.Log("OpenDocument: trying to open an already opened document.");
                return;
            }

            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame && _currentDocument != null)
            {
                // Stores the scroll position of the outgoing document before switching, for the
                // private OpenDocument to restore later.
                _currentDocument._scrollbarPosition = _currentDocument.Device.GetComponentInParent<ScrollRect>().verticalScrollbar.value;
            }

            // OnSameDevice is false when either document is null, so the first open counts as a
            // device change.
            bool deviceChanged = !OnSameDevice(document, _currentDocument);
            if (deviceChanged) 
            {
                // The new device's content is opened before the old one is closed. The new
                // device's wallpaper moves outside the device, and the old one moves back inside.
                _contentPresenter = DocumentPresenter.OpenContent(document.Device.transform, (_appPresenter as TabbedWindowPresenter)._scrollbar);
                ReparentWallPaper(document.Device, true);

                if (_currentDocument == null) 
                {
                    stp.ShowTabButton((int)Tab.Content);
                }
                else 
                {
                    DocumentPresenter.CloseContent(_currentDocument.Device.transform);
                    ReparentWallPaper(_currentDocument.Device, false);
                }

                // The scrollbar, the header labels and the breadcrumb return button all follow the
                // new device.
                stp._scrollbar.targetGraphic.color = document.Device.ThemeColor;
                DocumentPresenter.SetIPLabelInHeader(document.Device.IP);
                DocumentPresenter.SetWebsiteLabelInHeader(document.Device._displayName);

                BreadcrumPresenter.Clear();
                BreadcrumPresenter.SetReturnToDesktopButton(document.Device.Desktop._id);
            }

            bool isComputerDevice = (document.Device.Type == InsiderDevice.DeviceType.PC || document.Device.Type == InsiderDevice.DeviceType.Notebook);
            bool isPhoneDevice = document.Device.Type == InsiderDevice.DeviceType.Phone;
            bool isNotDesktop = !IsDesktop(document.InsiderDocType);

            // only for new comers, for instance folders are entered via chunk link, if they are already in path, no need 
            // to add them as we are backtracking  
            // 
            if (!InsiderBreadcrumbNavigation.HavePathForDocument(document._id))
            {   
                // determine parent document for current
                InsiderDocument parentDocument = null; 

                // Choosing the parent: on a computer it is the previous document if still on the
                // same device, otherwise null. On a phone it is the phone's desktop, unless the
                // document is that desktop. Other device types get null.
                if (isComputerDevice)
                {   
                    // only determin previous document for devices on the same device (if navigation is between different devices 
                    // this has to calculated globally)
                    parentDocument = deviceChanged ? null : _currentDocument;
                }
                else if (isPhoneDevice)
                { 
                    // special handling for navigation to/from phone: always route through phones desktop        
                    if (document.InsiderDocType != InsiderDocument.InsiderDocumentType.InsiderDesktop)
                    {
                        parentDocument = document.Device.Desktop;
                    }
                    else
                    {
                        //if we are on the desktop, redirect all links correctly
                        DocumentPresenter.RedirectLinksToReachableDocuments(document);
                    }
                }
                
                // apart from some special cases (desktop, details) we want to store all open documents in path list
                if (!openingFromBookmark && isNotDesktop)
                {
                    // Documents opened from a bookmark and desktops are never added to the
                    // breadcrumb path.
                    InsiderBreadcrumbNavigation.AddDocumentComingFromToPath(document, parentDocument);
                }
            }

            // when are at default desktop, we'll no show the devices wallpaper
            document.Device._backgroundImage.enabled = (document.InsiderDocType != InsiderDocument.InsiderDocumentType.InsiderFolder) && isNotDesktop;

            // Set here because the private OpenDocument(int) reads its Device to pick the tab's
            // document.
            _currentDocument = document;
            DocumentPresenter.SetLastAlternationLabelInHeader(document.LastAlternation);

            // handling special situations
            if (isComputerDevice)
            {
                // On computers the blur shows only for folders and encrypted desktops.
                bool showBlurOverlay = document.InsiderDocType == InsiderDocument.InsiderDocumentType.InsiderFolder || 
                                       document.InsiderDocType == InsiderDocument.InsiderDocumentType.InsiderDesktopEncrypted;

                DocumentPresenter.ShowBlurOverlay(showBlurOverlay, document.Device.transform);
                HideDocumentNavigationArrows();
            }
            else if (isPhoneDevice)
            {
                // if it's a desktop, its the desktop of a phone, show navigation arrows anyway
              
                if (isNotDesktop && !IsEncryptedDocument(_currentDocument.InsiderDocType))
                {
                    // Phones get paging arrows only for documents that are neither desktops nor
                    // encrypted.
                    ShowDocumentNavigationArrows(document);
                }
                else
                {
                    HideDocumentNavigationArrows();
                }
            }

            
            BreadcrumPresenter.ShowBreadcrumpNavigation(document, document.Device.ThemeColor, isNotDesktop);

            int documentIndex = 0;
            // If the lookup fails, documentIndex keeps its initial 0, so the device's first
            // document is opened.
            if (!document.Device.GetDocumentIndex(document, ref documentIndex))
            {
                Debug.LogError("Couldn't find index of insider document: " + documentIndex);
            }                                    
            document.Device._backgroundImage.color = document._backgroundColor;
            OpenDocument(documentIndex);
            _currentDocument.WasViewed = true;
        }

		public void RedirectLinksToReachableDocuments(InsiderDocument onDocument)
		{
			DocumentPresenter.RedirectLinksToReachableDocuments(onDocument);
		}

        /// <summary>
        /// Outside = set as first child of parent object (thus OUTSIDE of the device)
        /// </summary>
        /// <param name="device"></param>
        /// <param name="outside"></param>
        private void ReparentWallPaper(InsiderDevice device, bool outside) 
        {
            // With outside set, the wallpaper moves to the device's parent, otherwise back into
            // the device. As first sibling it is drawn behind the other UI children, and its local
            // position is reset for the new parent.
            if (device._wallpaper != null) 
            {                
                device._wallpaper.transform.SetParent(outside ? device.transform.parent : device.transform);
                device._wallpaper.transform.SetAsFirstSibling();
                device._wallpaper.transform.localPosition = Vector3.zero;
            }
        }

        // we currently can make into and out of locked folders; 
        // the navigation should depend on the previous page, thus historical (folder -> into it & back, 
        // folder -> into unlocked -> back). this is quite a complex relation (since there are more combinations possible
        // than a simple current+prev/next array)
        // - for the same folder, we'll do one step back/in, we're using the standard navigation in modal
        // - if going out of locked folder into one unlocked before, showing paging and navigating back/forwards
        private void ShowDocumentNavigationArrows(InsiderDocument document) 
        {
            List<Document> documents = null;
            // Fills the list with the device's documents of the same type and returns the current
            // document's position in it; the presenter uses both for the arrows.
            int currentDocumentIndex = document.Device.GetDocumentsOfSameType(document, ref documents);

            DocumentPresenter.ShowDocumentNavigationArrows(currentDocumentIndex, documents, document.Device.ThemeColor);
        }

        private void HideDocumentNavigationArrows() 
        {
            DocumentPresenter.HideDocumentNavigationArrows();
        }

        private static bool OnSameDevice(InsiderDocument doc1, InsiderDocument doc2) 
        {
            // Null on either side counts as different devices.
            if (doc1 == null || doc2 == null) 
            {
                return false;
            }
            return doc1.Device._id == doc2.Device._id;
        }

        private void MarkBookmarksAsSeen(List<ReaderBookmarkData> unviewed) 
        {
            if (unviewed == null) 
            {
                return;
            }

            for (int i=0; i < unviewed.Count; i++) 
            {
                // Each call removes from the unviewed list, so passing that list itself would
                // change it while the loop runs.
                MarkBookmarkAsSeen(unviewed[i]);
            }
        }

        private void MarkBookmarkAsSeen(ReaderBookmarkData b) 
        {
            if (b == null) 
            {
                return;
            }

            // If the unviewed list was never created, nothing happens, not even stopping the
            // animation.
            if (_unviewedBookmarks != null) 
            {
                BookmarkPresenter.StopBookmarkNotificationAnimation(b);

                _unviewedBookmarks.Remove(b);
                // The markers hide whenever the list ends up empty, even if b was not in it.
                if (_unviewedBookmarks.Count == 0) 
                {
                    HideAppNotificationIcon();
                    HideTabNotificationIcon();
                }
            }
        }

        public void HideAppNotificationIcon() 
        {
            if(HasIconPresenter())
                _appIconPresenter.HideNotificationIcon();
        }

        public void HideTabNotificationIcon() 
        {
            _notificationBookmarkTab.SetActive(false);
        }

        public void ScrollRectToTarget(RectTransform target)
        {
            DocumentPresenter.ScrollRectToTarget(target);
        }

        /// <summary>
        /// Returns null when no bookmarks exist yet or the id has none.
        /// </summary>
        private ReaderBookmarkData GetBookmark(string documentId) 
        {
            if (_bookmarks == null) 
            {
                return null;
            }

            ReaderBookmarkData bookmark = null;
            _bookmarks.TryGetValue(documentId, out bookmark);
            return bookmark;
        }

        public void MarkBookmarkAsSeen(string id) 
        {
            MarkBookmarkAsSeen(GetBookmark(id));
        }

        public override void ResetApp() 
        {
            // Bookmarks are kept. Only the tabs, the marker and the shown device content are
            // reset, and clearing _currentDocument makes the next open count as a device change.
            CloseAllButFirstTab();
            _notificationBookmarkTab.SetActive(false);

            if (_currentDocument != null) 
            {                
                DocumentPresenter.CloseContent(_currentDocument.Device.transform);                
                ReparentWallPaper(_currentDocument.Device, false);
                _currentDocument = null;
            }
        }

        public override void SetOrwellServerConnection(bool isOnline) 
        {
            // The overlay shows while the server connection is down.
            DocumentPresenter.ShowOrwellOfflineOverlay(!isOnline);
        }

        public void UpdateEncryptionIconOnBookmark(InsiderDocument document) 
        {
            BookmarkPresenter.UpdateEncryptionIconOnBookmark(document);
        }
    }
}
