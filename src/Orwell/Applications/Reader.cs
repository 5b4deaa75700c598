/*
 * Shows websites held by Cosmos inside a swipe-tabbed window and tracks the bookmarks,
 * notifications and back/forward history that go with them. The public OpenDocument(string) looks
 * up the target page and saves the outgoing page's scroll position. When the online presence
 * changes it swaps the content presenter, then hands the page's index within its presence to the
 * private OpenDocument(int, bool, bool), which restores scrolling and starts banners, images and
 * music. Bookmarks live in a dictionary keyed by document ID. Added or updated bookmarks also go
 * into an unviewed list, and the tab and app icon notifications are hidden once that list empties.
 * ReaderBookmarkData is the serializable record stored per bookmark.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Orwell;
using Orwell.Applications;
using Orwell.Documents;
using Orwell.Saving;
using Orwell.Applications.Presenter;

namespace Orwell.Applications
{
	/// <summary>
	/// Unity adds these components automatically, so the lazy GetComponent getters below always
	/// find them on this GameObject.
	/// </summary>
	[RequireComponent(typeof(SwipeTabbedPresenter))]
	[RequireComponent(typeof(WebsiteBookmarkPresenter))]
	[RequireComponent(typeof(WebsitePresenter))]
	public class Reader : App
	{
		public static readonly float CANVAS_HEIGHT = 1615f;
		/// <summary>
		/// The website that was open before the current one.
		/// </summary>
		private Website _websitePreviouslyOpened;

		/// <summary>
		/// The Website the user is currently browsing to.
		/// This can be a start page / home page or any particular webpage.
		/// </summary>
		private Website _currentWebsite;

		/// <summary>
		/// A list of every website for wich a browserbookmark has been created, eg. during a subpath
		/// </summary>
		private Dictionary<string, ReaderBookmarkData> _bookmarks;

		/// <summary>
		/// Set by WebsitePresenter.OpenContent whenever the online presence changes; the private
		/// OpenDocument casts it to TabbedWindowPresenter to show the chosen page, so the public
		/// overload must have set it first.
		/// </summary>
		private SimpleWindowPresenter _contentPresenter;

		/// <summary>
		/// Can hold the same bookmark more than once, because MarkBookmarkAsUpdated adds without
		/// checking; GetUnviewedBookmarks returns every occurrence, so marking as seen removes each
		/// one.
		/// </summary>
		public List<ReaderBookmarkData> _unviewedBookmarks;

		public GameObject _notificationBookmarkTab;

		/// <summary>
		/// With the default of 10, ManageBrowserHistory drops the oldest ID once the list already
		/// has 10 entries, before appending.
		/// </summary>
		public int _browserHistoryLimit = 10;
		/// <summary>
		/// _history holds document IDs; _historyPointer counts entries up to and including the
		/// current page, so the current page is _history[_historyPointer - 1].
		/// </summary>
		private List<string> _history;
		private int _historyPointer;
		/// <summary>
		/// Set by historyBk and historyFwd just before OpenDocument, so that reopening a page
		/// passes the duplicate check and ManageBrowserHistory records no new entry.
		/// </summary>
		private bool _back;
		private bool _fwd;
		/// <summary>
		/// Enabled and disabled by UpdateHistoryButtons from the pointer position.
		/// </summary>
		public Button _buttonfwd;
		public Button _buttonback;

		/// <summary>
		/// Fetched lazily and cached; RequireComponent guarantees the component exists.
		/// </summary>
		public WebsitePresenter WebsitePresenter
		{
			get
			{
				if (_websitePresenter == null)
				{
					_websitePresenter = GetComponent<WebsitePresenter>();
				}
				return _websitePresenter;
			}
		}
		private WebsitePresenter _websitePresenter;

		/// <summary>
		/// Same lazy caching as WebsitePresenter.
		/// </summary>
		public WebsiteBookmarkPresenter BookmarkPresenter
		{
			get
			{
				if (_bookmarkPresenter == null)
				{
					_bookmarkPresenter = GetComponent<WebsiteBookmarkPresenter>();
				}
				return _bookmarkPresenter;
			}
		}
		private WebsiteBookmarkPresenter _bookmarkPresenter;


		#region API

		/// <summary>
		/// All operations which i have to perform once
		/// </summary>
		protected void Awake()
		{
			base.Awake();
			// Both lists are created here because AddBookmarkInstant and MarkBookmarkAsUpdated add
			// to _unviewedBookmarks without a null check.
			_unviewedBookmarks = new List<ReaderBookmarkData>();
			_history = new List<string>();
			// Leaving the Content tab for Bookmarks stops the page music, and returning to Content
			// resumes it; the cast assumes the presenter is a SwipeTabbedPresenter.
			SwipeTabbedPresenter atp = _appPresenter as SwipeTabbedPresenter;
			atp._tabButtons[(int)Tab.Bookmarks].onClick.AddListener(StopCurrentDocumentMusic);
			atp._tabButtons[(int)Tab.Content].onClick.AddListener(PlayCurrentDocumentMusic);
		}

		/// <summary>
		/// Scrolling the first ScrollRect under the content canvas (inactive ones included) closes
		/// the chunk info window directly, while clicking the Bookmarks tab runs the supplied
		/// callback.
		/// </summary>
		public void SetUpChunkTooltipClosingEvents(UnityEngine.Events.UnityAction closingEvent)
		{
			// subscribe close window event for scrollrect in website
			(_appPresenter as TabbedWindowPresenter)._tabCanvases[(int)Tab.Content].GetComponentsInChildren<ScrollRect>(true)[0].onValueChanged.AddListener(ApplicationManager.ChunkInfoWindowTool.CloseWindow);

			// subscribe close window event method for tab button
			(_appPresenter as TabbedWindowPresenter)._tabButtons[(int)Tab.Bookmarks].onClick.AddListener(closingEvent);
		}

		/// <summary>
		/// Music resumes only if the Content tab is active and a page is loaded; base.Open runs
		/// after these steps.
		/// </summary>
		public override void Open()
		{
			// close window when open Reader
			ApplicationManager.ChunkInfoWindowTool.CloseWindow();
			// play music, close tooltips, ...
			if ((_appPresenter as SwipeTabbedPresenter)._currentTabIndex == (int)Tab.Content && _currentWebsite != null)
			{
				PlayCurrentDocumentMusic();
			}
			base.Open();
		}

		/// <summary>
		/// On the Bookmarks tab the music was already stopped by the tab listener from Awake, so
		/// only the Content tab needs stopping here.
		/// </summary>
		public override void Close()
		{
			// stop music, ...
			if ((_appPresenter as SwipeTabbedPresenter)._currentTabIndex == (int)Tab.Content)
			{
				StopCurrentDocumentMusic();
			}

			base.Close();
		}

		/// <summary>
		/// Updates and sets up gui components to be ready for being displayed. Also handles loading over deltatime.
		/// </summary>
		private void OpenDocument(int tabIndex)
		{
			// Plain selection with no forced scroll reset and no subpage position keeping.
			OpenDocument(tabIndex, false, false);
		}

		/// <summary>
		/// tabIndex is the page's index within _currentWebsite's online presence, as found by
		/// GetDocumentIndex; nothing happens while disconnected from the server.
		/// </summary>
		private void OpenDocument(int tabIndex, bool forceOpen, bool isSubPage)
		{
			if (!ApplicationManager.GetInstance().ConnectedToOrwellServer)
			{
				return;
			}

			CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);

			if (_currentWebsite != null)
			{
				// Replaces _currentWebsite with the document at tabIndex in the same presence;
				// when called from the public overload this is the page just assigned.
				_currentWebsite = _currentWebsite._onlinePresence.GetDocument(tabIndex) as Website;
				WebsitePresenter.SetWebsiteLabelInHeader(_currentWebsite._displayName);
				// Website specific...
				_currentWebsite._onlinePresence.ShowHeader(!_currentWebsite.ExcludeHeader);

				_currentWebsite.OnOpen();
				_currentWebsite.WasViewed = true;

				// Records a bookmark for the page (skipped for pages with a master page) and
				// clears unviewed notifications whose ID or BaseId matches.
				AddBookmarkWithoutNotifications(_currentWebsite.BaseId);
				MarkBookmarksAsSeen(GetUnviewedBookmarks(_currentWebsite.BaseId));
			}
			else
			{
				Debug.LogError(this + ": current website is null.");
			}

			// Advances the flow controller once, after the page has been marked viewed.
			FlowFSMController.GetInstance().Tick();

			// The local y position is captured before ShowTabContent, which can reset it, so it can be
			// restored below for subpage navigation.
			var presenceLocalY = _currentWebsite._onlinePresence.transform.localPosition.y;

			// ShowTabContent has to be done after changes to localpos are finished ... otherwise window will be resetted
			(_contentPresenter as TabbedWindowPresenter).ShowTabContent(tabIndex, !isSubPage, forceOpen);

			// Header banners start here; the public overload stops them on the outgoing page.
			DynamicBanner[] banners = _currentWebsite._onlinePresence.Header.gameObject.GetComponentsInChildren<DynamicBanner>(true);

			foreach (DynamicBanner db in banners)
			{
				db.StartAnimation();
			}

			var masterPage = _currentWebsite.MasterPage;

			// Scroll positions are left alone while a save game is being applied. In forced opens,
			// pages with a master page use the master's stored value, subpages use their own, and
			// other pages get 1, the top of a default vertical scrollbar.
			if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
			{
				if (forceOpen)
				{//saved sites are opened like this
					_currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value = _currentWebsite.HasMasterPage() ? masterPage._scrollbarPosition : (isSubPage ? _currentWebsite._scrollbarPosition : 1f);
				}
				else
				{
					_currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value = _currentWebsite.HasMasterPage() ? masterPage._scrollbarPosition : _currentWebsite._scrollbarPosition;
				}
			}

			// Within a master/subpage family, or between two pages that both set
			// DontUpdateScrollbar, the offset captured before ShowTabContent is put back. It is
			// then clamped so y plus the window height does not exceed the content height: with
			// sizeDelta.y 3000, window 1200 and y 2000, the sum 3200 exceeds 3000, so y becomes
			// 1800.
			if (_currentWebsite.HasMasterPage() ||
				_currentWebsite.SubPages.Contains(_websitePreviouslyOpened) ||
				(_currentWebsite.DontUpdateScrollbar && _websitePreviouslyOpened != null && _websitePreviouslyOpened.DontUpdateScrollbar))
			{
				_currentWebsite._onlinePresence.transform.localPosition = new Vector3(_currentWebsite._onlinePresence.transform.localPosition.x, presenceLocalY, _currentWebsite._onlinePresence.transform.localPosition.z);
				RectTransform rt = _currentWebsite._onlinePresence.transform as RectTransform;
				if (rt.localPosition.y + WebsitePresenter.GetWindowHeight() > rt.sizeDelta.y)
				{
					rt.localPosition = new Vector3(rt.localPosition.x, rt.sizeDelta.y - WebsitePresenter.GetWindowHeight(), rt.localPosition.z);
				}
			}

			// Asset bundle images load over several frames in a coroutine.
			if (_currentWebsite.HasImagesFromAssetBundle())
			{
				StartCoroutine(_currentWebsite.LoadImages());
			}

			// The page's own music plays if it has any; otherwise any running document music is
			// stopped.
			if (_currentWebsite._backgroundMusic != null)
			{
				PlayCurrentDocumentMusic();
			}
			else
			{
				StopCurrentDocumentMusic();
			}

			// A clip button overrides the choice above: music is stopped even if it was just
			// started.
			if (_currentWebsite._playClipButton != null)
			{
				StopCurrentDocumentMusic();
				if (_currentWebsite._playClipButton is PodcastPlayButton)
				{
					PodcastPlayButton podcast = _currentWebsite._playClipButton as PodcastPlayButton;

					// A podcast whose completion event has already occurred shows its transcript
					// straight away.
					if (GameEventManager.Instance.DidEventOccur(GameEventManager.EventType.PodcastCompleted, podcast.PodcastId))
					{
						podcast.ShowTranscript();
					}
				}
			}
		}

		/// <summary>
		/// Opening from a bookmark is always forced, so the current page can be reopened and its
		/// scroll position reset.
		/// </summary>
		public void OpenDocument(ReaderBookmarkData b)
		{
			OpenDocument(b._documentID, true);
		}

		/// <summary>
		/// A page is visible only while the Content tab is active. Websites match by ID and
		/// WebsiteHeaders by online presence; the person argument is not consulted, and other
		/// document types return false.
		/// </summary>
		public override bool DocumentOrPersonCurrentlyVisible(Orwell.Documents.Document document, Person person)
		{
			if (document == null || _currentWebsite == null)
			{
				return false;
			}

			SwipeTabbedPresenter tp = _appPresenter as SwipeTabbedPresenter;
			if (tp._currentTabIndex != (int)Tab.Content)
			{
				return false;
			}

			if (document._documentType == Documents.Document.DocumentType.Website)
			{
				return _currentWebsite._id == document._id;
			}
			else if (document._documentType == Documents.Document.DocumentType.WebsiteHeader)
			{
				return _currentWebsite._onlinePresence == (document as WebsiteHeader)._presence;
			}

			return false;
		}

		/// <summary>
		/// Opens website with adjusted browser history.
		/// </summary>
		public void OpenDocument(string documentID, bool forceOpen = true)
		{
			// Opens the Reader app first if it is closed.
			if (!_currentlyOpened)
			{
				ApplicationManager.GetInstance().OpenApplication(App.AppType.Reader);
			}

			Debug.Log("Reader, OpenDocument with id: " + documentID);

			SwipeTabbedPresenter tp = _appPresenter as SwipeTabbedPresenter;
			// The Content tab is shown before the connection check. When offline with no page
			// loaded, only the tab button is revealed before returning.
			tp.ShowTabContent((int)Tab.Content, true, false);
			if (!ApplicationManager.GetInstance().ConnectedToOrwellServer)
			{
				if (_currentWebsite == null)
				{
					tp.ShowTabButton((int)Tab.Content);
				}
				return;
			}
			Website newWebsite = Cosmos.GetInstance().GetDocument(documentID) as Website;

			if (newWebsite == null)
			{
				Debug.LogError("Reader: you are trying to open a website which is not known to cosmos.");
				return;
			}

			// History navigation sets _back or _fwd, which lets a reopen of the current page
			// through, as does forceOpen.
			if (!forceOpen && newWebsite == _currentWebsite && !_back && !_fwd)
			{
				Debug.Log("OpenDocument: trying to open an already opened document.");
				return;
			}

			// History changes only when the page changes, so a forced reopen of the current page
			// adds no entry.
			if (_currentWebsite != newWebsite)
			{
				ManageBrowserHistory(documentID);
			}

			// Saves the outgoing page's scroll position. A page with a master page stores it on
			// the master, which the family shares, unless its GameObject carries two or more
			// Website components.
			if (_currentWebsite != null)
			{
				// stop the triggered animation
				DynamicBanner[] banners = _currentWebsite._onlinePresence.Header.gameObject.GetComponentsInChildren<DynamicBanner>(true);

				foreach (DynamicBanner db in banners)
				{
					db.StopAnimation();
				}

				if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
				{
					// set saved value to website presenter scrollbar value
					if (_currentWebsite.HasMasterPage() && _currentWebsite.gameObject.GetComponents<Website>().Length < 2)
					{
						var masterPage = _currentWebsite.MasterPage;
						masterPage._scrollbarPosition = _currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value;
					}
					else {
						_currentWebsite._scrollbarPosition = _currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value;
					}
				}
			}

			// True when either page is null or their presences differ; in that case the old
			// presence UI is closed and the new one opened.
			bool differentSite = !HasSameOnlinePresence(newWebsite, _currentWebsite);

			if (differentSite)
			{
				if (_currentWebsite == null)
				{
					tp.ShowTabButton((int)Tab.Content);
				}
				else {
					WebsitePresenter.CloseContent(_currentWebsite._onlinePresence._gameObjectUI.transform);
				}

				_contentPresenter = WebsitePresenter.OpenContent(newWebsite._onlinePresence._gameObjectUI.transform, (_appPresenter as TabbedWindowPresenter)._scrollbar);
				WebsitePresenter.SetWebsiteLabelInHeader(newWebsite._displayName);
			}


			int index = 0;

			// GetDocumentIndex fills index by reference; on failure an error is logged and index
			// keeps whatever the call left, starting from 0.
			if (!newWebsite._onlinePresence.GetDocumentIndex(newWebsite, ref index))
			{
				Debug.LogError("Couldn't find index of website: " + index);
			}

			// Computed before _currentWebsite is reassigned, because it compares the outgoing page
			// with the incoming one; it becomes isSubPage.
			bool sameMasterPage = HasSameMasterPage(_currentWebsite, newWebsite);

			// Kept so the private overload can tell whether it came from one of the new page's
			// subpages.
			_websitePreviouslyOpened = _currentWebsite;
			_currentWebsite = newWebsite;
			_currentWebsite._onlinePresence._backgroundImage.color = _currentWebsite._backgroundColor;

			OpenDocument(index, forceOpen, sameMasterPage);
		}


		/// <summary>
		/// Matches on the bookmark's own ID or on its document's BaseId, so a bookmark for a page
		/// sharing that base ID is returned too. Always returns a new list, never null.
		/// </summary>
		private List<ReaderBookmarkData> GetUnviewedBookmarks(string documentId)
		{
			List<ReaderBookmarkData> unviewedMatches = new List<ReaderBookmarkData>();
			if (_unviewedBookmarks != null)
			{
				foreach (ReaderBookmarkData rbd in _unviewedBookmarks)
				{
					if (rbd._documentID.Equals(documentId) || Cosmos.GetInstance().GetDocument(rbd._documentID).BaseId.Equals(documentId))
					{
						unviewedMatches.Add(rbd);
					}
				}
			}

			return unviewedMatches;
		}

		/// <summary>
		/// Marks a bookmark as already visited, stoppes the bookamrk notification animation, removes the bookmark from the list and hides notification
		/// buttons if that is the last bookmark in the list.
		/// </summary>
		/// <param name="ReaderBookmarkData">bookmark data wich has already been viewed</param>
		private void MarkBookmarkAsSeen(ReaderBookmarkData b)
		{
			// Null input is ignored; the animation is stopped even if the bookmark is not in the
			// unviewed list.
			if (b == null)
			{
				return;
			}

			if (_unviewedBookmarks != null)
			{
				BookmarkPresenter.StopBookmarkNotificationAnimation(b);
				_unviewedBookmarks.Remove(b);
				// The last unviewed bookmark clears both the tab marker and the app icon marker.
				if (_unviewedBookmarks.Count == 0)
				{
					HideTabNotificationIcon();
					HideAppNotificationIcon();
				}
			}
		}

		public void HideAppNotificationIcon()
		{
			// Nothing happens when this app has no icon presenter.
			if (HasIconPresenter())
			{
				_appIconPresenter.HideNotificationIcon();
			}
		}

		public void HideTabNotificationIcon()
		{
			_notificationBookmarkTab.SetActive(false);
		}

		/// <summary>
		/// Marks a bookmark as already visited by id
		/// </summary>
		/// <param name="id">website.BaseId</param>
		public void MarkBookmarkAsSeen(string id)
		{
			// The id is compared against both document IDs and BaseIds by GetUnviewedBookmarks.
			MarkBookmarksAsSeen(GetUnviewedBookmarks(id));
		}

		private void MarkBookmarksAsSeen(List<ReaderBookmarkData> list)
		{
			if (list == null)
			{
				return;
			}

			// Iterates a separate list built by GetUnviewedBookmarks, so removing from
			// _unviewedBookmarks does not disturb the loop.
			for (int i = 0; i < list.Count; i++)
			{
				MarkBookmarkAsSeen(list[i]);
			}
		}

		private bool HasSameOnlinePresence(Website w1, Website w2)
		{
			// A null page never shares a presence, so a first open counts as a different site.
			if (w1 == null || w2 == null)
			{
				return false;
			}
			return w1._onlinePresence == w2._onlinePresence && w1 != null;
		}

		/// <summary>
		/// True when w2's master is w1, both share a master, or w1's master is w2; false if either
		/// is null or neither has a master.
		/// </summary>
		private bool HasSameMasterPage(Website w1, Website w2)
		{
			if (w1 == null || w2 == null)
			{
				return false;
			}
			if (w1.MasterPage == null && w2.MasterPage == null)
			{
				return false;
			}
			return w2.MasterPage == w1 || w2.MasterPage == w1.MasterPage || w2 == w1.MasterPage;
		}

		public void UpdateDocument(string oldDocumentId, string newDocumentId, long stateId)
		{
			// Cosmos is updated first, then bookmark caption, count and notification updates run
			// against the old ID, and timestamps use the new ID.
			Cosmos.GetInstance().ReplaceDocument(oldDocumentId, newDocumentId);
			ApplicationManager.Reader.MarkBookmarkAsUpdated(oldDocumentId);
			ApplicationManager.Reader.UpdateUndiscoveredChunkAndUnvisitedLinkCount(oldDocumentId);
			ApplicationManager.Reader.ChangeBookmarkCaption(oldDocumentId, newDocumentId);

			UpdateRelativeTimeStamps(newDocumentId, stateId);
		}

		private void UpdateRelativeTimeStamps(string documentId, long stateId)
		{
			Document doc = Cosmos.GetInstance().GetDocument(documentId);
			// Unknown IDs are skipped.
			if (doc != null)
			{
				UpdateRelativeTimeStamps(doc as Website, stateId);
			}
		}

		private void UpdateRelativeTimeStamps(Website website, long stateId)
		{
			website.UpdateRelativeTimeStamps(stateId);
		}

		/// <summary>
		/// shows updated tag and plays notification animation on browser bookmark related to the document. If the application is locked, the notifcation
		/// animation is postponed until application is unlocked
		/// </summary>
		public void MarkBookmarkAsUpdated(string documentId)
		{

			// A missing bookmark only logs a warning. Otherwise it is added to the unviewed list
			// without a duplicate check.
			ReaderBookmarkData bookmark = GetBookmark(documentId);
			if (bookmark == null)
			{
				Debug.LogWarning("Bookmark for document id " + documentId + " cannot be marked updated. Bookmark was not found in bookmark list.");
				return;
			}

			_unviewedBookmarks.Add(bookmark);

			// The tab marker is set even in fast-forward mode. Icon and animation are skipped
			// there, and a locked app defers the icon through _hasNotificationBeforeUnlocking.
			_notificationBookmarkTab.SetActive(true);
			if (!FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
			{
				if (HasIconPresenter())
				{
					if (IsUnlocked)
					{
						_appIconPresenter.ShowNotificationIcon();
					}
					else {
						_hasNotificationBeforeUnlocking = true;
					}
				}

				PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);
				BookmarkPresenter.PlayBookmarkNotificationAnimation(bookmark);
			}
			SaveGameManager sgm = SaveGameManager.Instance;

			// The save records the bookmark as not visited, except while a save game is being
			// applied.
			if (sgm != null && !sgm.UpdatingGameFromSaveGame)
			{
				sgm.UpdateSessionBookmarkVisitedState(bookmark._documentID, App.AppType.Reader, false);
			}

			BookmarkPresenter.PutOnlinePresenceAtTopOfList(documentId, false);

			AudioPlayer.PlaySoundForEvent(AudioEvent.ReaderBookmarkNew);
		}

		private ReaderBookmarkData GetBookmark(string documentId)
		{
			// No bookmark has been added yet, so nothing can match.
			if (_bookmarks == null)
			{
				return null;
			}

			ReaderBookmarkData returnValue = null;

			_bookmarks.TryGetValue(documentId, out returnValue);

			return returnValue;
		}

		public virtual void AddBookmark(ReaderBookmarkData b, bool playSound, bool displayNotification)
		{
			// Always goes through the coroutine; without a yield, StartCoroutine runs it to
			// completion inside this call.
			StartCoroutine(AddBookmarkDelayed(b, playSound, displayNotification));
		}

		private IEnumerator AddBookmarkDelayed(ReaderBookmarkData b, bool playSound, bool displayNotification)
		{
			// The half-second delay applies only during live play; loading a save or
			// fast-forwarding adds the bookmark immediately.
			if (!SaveGameManager.Instance.UpdatingGameFromSaveGame && !FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
			{
				yield return new WaitForSeconds(0.5f);
			}
			AddBookmarkInstant(b, playSound, displayNotification);
		}

		private void AddBookmarkInstant(ReaderBookmarkData b, bool playSound, bool displayNotification)
		{
			if (_bookmarks == null)
			{
				_bookmarks = new Dictionary<string, ReaderBookmarkData>();
			}

			if (_bookmarks.ContainsKey(b._documentID))
			{
				//it's because when using subpages and opening a supage bookmark for master page will be created too. then master page will not trigger bookmark creation.
				return;
			}

			_bookmarks.Add(b._documentID, b);
			BookmarkPresenter.CreateBookmark(b);

			// The bookmarked document is assumed to be a Website; it is marked reachable from
			// bookmarks.
			Website document = Cosmos.GetInstance().GetDocument(b._documentID) as Website;
			document._reachableByBookmarks = true;

			//add to unviewed bookmarks
			_unviewedBookmarks.Add(b);
			// Refreshes the new bookmark's counts of undiscovered chunks and unvisited links.
			BookmarkPresenter.UpdateUndiscoveredChunkAndUnvisitedLinkCount(b._documentID);

			bool fastForwardMode = FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode;

			// Same icon, tab and animation handling as MarkBookmarkAsUpdated, but only when
			// requested and not fast-forwarding.
			if (displayNotification && !fastForwardMode)
			{
				if (HasIconPresenter())
				{
					if (IsUnlocked)
					{
						_appIconPresenter.ShowNotificationIcon();
					}
					else {
						_hasNotificationBeforeUnlocking = true;
					}
				}
				_notificationBookmarkTab.SetActive(true);
				PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);
				BookmarkPresenter.PlayBookmarkNotificationAnimation(b);
			}

			// While the flow is loading, a new bookmark is immediately marked seen and its page
			// viewed, with every link flagged visited.
			bool loading = (FlowFSMController.GetInstance().IsLoading);
			if (loading)
			{
				MarkBookmarkAsSeen(b);
				document.WasViewed = true;
				document.FlagAllLinksOfWebsiteAsVisited();
			}

			if (playSound)
			{
				AudioPlayer.PlaySoundForEvent(AudioEvent.ReaderBookmarkNew);
			}
		}

		public void AddBookmarkWithoutNotifications(string documentId)
		{
			Document document = Cosmos.GetInstance().GetDocument(documentId);
			// Pages with a master page get no bookmark of their own.
			if ((document as Website).HasMasterPage())
			{
				return;
			}

			// if bookmark not known in savegame, add it and send to savegamemanager...
			ReaderBookmarkData existingBookmark = GetBookmark(document._id);
			if (existingBookmark == null)
			{

				Website d = Cosmos.GetInstance().GetDocument(documentId) as Website;
				// The page's display name is used as the caption in both German and English; the
				// parent ID is the online presence ID.
				TextLocalized textLocalized = new TextLocalized();
				textLocalized.SetText(GameLanguage.Type.De, d._displayName);
				textLocalized.SetText(GameLanguage.Type.En, d._displayName);
				ReaderBookmarkData b = new ReaderBookmarkData(documentId, d._onlinePresence._displayName, textLocalized, d._onlinePresence._id);

				SaveGameManager sgm = SaveGameManager.Instance;
				if (!sgm.UpdatingGameFromSaveGame)
				{
					sgm.AddBookmarkFoundDuringGameToSaveGame(documentId, App.AppType.Reader);

				}

				AddBookmarkInstant(b, false, false);

				// Applying a save game adds silently, so any notification animation on the new
				// bookmark is stopped.
				if (sgm.UpdatingGameFromSaveGame)
				{
					BookmarkPresenter.StopBookmarkNotificationAnimation(b);
				}
			}
		}

		protected override void SetWindowTarget()
		{
			Window = WindowTarget.Right;
		}

		protected override void SetAppType()
		{
			Type = AppType.Reader;
		}

		/// <summary>
		/// Height of the Content tab canvas, read from its sizeDelta.
		/// </summary>
		public float GetWebsiteWindowHeight()
		{
			return (GetComponent<TabbedWindowPresenter>()._tabCanvases[(int)Tab.Content] as RectTransform).sizeDelta.y;
		}

		public void UpdateUndiscoveredChunkAndUnvisitedLinkCount(string documentId)
		{
			// The icon is shown when the presenter reports a change for this document; otherwise
			// it is hidden only if no bookmark still has undiscovered chunks or links.
			if (BookmarkPresenter.UpdateUndiscoveredChunkAndUnvisitedLinkCount(documentId))
			{
				if (HasIconPresenter())
				{
					_appIconPresenter.ShowNotificationIcon();
				}
			}
			else {
				if (!BookmarkPresenter.HasUndiscoveredChunksOrLinks() && HasIconPresenter())
				{
					_appIconPresenter.HideNotificationIcon();
				}
			}
		}

		public void ChangeBookmarkCaption(string _oldDocumentId, string _newDocumentId)
		{
			BookmarkPresenter.ChangeBookmarkCaption(_oldDocumentId, _newDocumentId);
		}

		public void UpdateUnprocessedChunkCount(string baseId)
		{
			BookmarkPresenter.UpdateUnprocessedChunkCount(baseId);
		}

		public void UpdateIgnoredChunkCount(string documentId)
		{
			BookmarkPresenter.UpdateIgnoredChunkCount(documentId);
		}

		public void MarkAllLinksOnBookmarksVisited()
		{
			// Flags every link on each bookmarked page (inactive ones included), on its header
			// unless excluded, and on each of its subpages.
			if (_bookmarks == null || _bookmarks.Values == null)
			{
				return;
			}

			Cosmos cosmos = Cosmos.GetInstance();

			foreach (ReaderBookmarkData bookmark in _bookmarks.Values)
			{
				Website website = cosmos.GetDocument(bookmark._documentID) as Website;

				HyperLink[] hyperLinks = website.GetComponentsInChildren<HyperLink>(true);
				for (int hli = 0; hli < hyperLinks.Length; hli++)
				{
					hyperLinks[hli].FlagAsVisited();
				}

				if (website._onlinePresence.Header != null && !website.ExcludeHeader)
				{
					HyperLink[] headerLinks = website._onlinePresence.Header.GetComponentsInChildren<HyperLink>(true);
					for (int hli = 0; hli < headerLinks.Length; hli++)
					{
						headerLinks[hli].FlagAsVisited();
					}
				}

				if (website._subPages != null)
				{
					foreach (Website subpage in website._subPages)
					{
						HyperLink[] subpageLinks = subpage.GetComponentsInChildren<HyperLink>(true);
						for (int hli = 0; hli < subpageLinks.Length; hli++)
						{
							subpageLinks[hli].FlagAsVisited();
						}
					}
				}
			}
		}
		private void PlayCurrentDocumentMusic()
		{
			// No page means no music to play.
			if (_currentWebsite == null)
			{
				return;
			}

			AtmoController.GetInstance().PlayDocumentMusic(_currentWebsite._backgroundMusic, true);
		}

		private void StopCurrentDocumentMusic()
		{
			AtmoController.GetInstance().StopCurrentDocumentMusic();
		}

		// Browser history Stuff

		private void ManageBrowserHistory(string documentID)
		{
			// There are three cases. At the end of the history, the ID is appended after trimming
			// to the limit. In the middle, a new ID drops the forward entries: [A,B,C] with
			// pointer 1, then opening D, gives [A,D] with pointer 2. After historyBk, which
			// already moved the pointer, only the flag is cleared.
			if (_history.Count == _historyPointer)
			{
				if (_history.Count > _browserHistoryLimit - 1)
				{
					_history.RemoveAt(0);
					_historyPointer--;
				}
				_history.Add(documentID);
				_historyPointer++;
			}
			else if (!_back)
			{
				if (_history.Count > _historyPointer && documentID != _history[_historyPointer])
				{
					_history.RemoveRange(_historyPointer, _history.Count - _historyPointer);
					_history.Add(documentID);
				}
				_historyPointer++;
			}
			else {
				_back = false;
			}

			_fwd = false;

			UpdateHistoryButtons();
		}

		private void UpdateHistoryButtons()
		{
			// The forward button is not updated either when no back button is assigned.
			if (_buttonback == null)
			{
				return;
			}

			// Back needs at least two entries up to the current page; forward needs entries after
			// it.
			_buttonback.interactable = _historyPointer >= 2;
			_buttonfwd.interactable = (_historyPointer != _history.Count);
		}

		public void historyFwd()
		{
			//if pointer and count are the same, we're at the end of the history, don't historyFwd then.
			if (_historyPointer < _history.Count)
			{
				if (_currentWebsite.HasMasterPage() && _currentWebsite.gameObject.GetComponents<Website>().Length < 2)
				{
					var masterPage = _currentWebsite.MasterPage;
					masterPage._scrollbarPosition = _currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value;
				}
				else {
					_currentWebsite._scrollbarPosition = _currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value;
				}

				_fwd = true;

				OpenDocument(_history[_historyPointer], false);
				AudioPlayer.PlaySoundForEvent(AudioEvent.SystemTextLinkFollow);
			}
		}

		public void historyBk()
		{
			//if pointer is past the first page, go back; else, page one is already open. no further back.
			if (_historyPointer > 1)
			{
				if (_currentWebsite.HasMasterPage() && _currentWebsite.gameObject.GetComponents<Website>().Length < 2)
				{
					var masterPage = _currentWebsite.MasterPage;
					masterPage._scrollbarPosition = _currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value;
				}
				else {
					_currentWebsite._scrollbarPosition = _currentWebsite._onlinePresence.GetComponentInParent<ScrollRect>().verticalScrollbar.value;
				}
				_back = true;
				_historyPointer--;

				OpenDocument(_history[_historyPointer - 1], false);
				AudioPlayer.PlaySoundForEvent(AudioEvent.SystemTextLinkFollow);
			}
		}

		public void ClearHistory()
		{
			// The history buttons keep their old state until the next ManageBrowserHistory call.
			_historyPointer = 0;
			_history.Clear();
		}

		/// <summary>
		/// Uses coroutine to scroll content to position of target. If the target can be seen in presenter no scrolling is done. To ensure that all components are rendered the scrolling is done in coroutine an takes a few frames.
		/// </summary>
		/// <param name="target">RectTransform of game object withing tree structure of website to reach.</param>
		public void ScrollRectToTarget(RectTransform target)
		{	// presenter has to set the position 
			// Visibility checks and frame timing are handled by the presenter.
			WebsitePresenter.ScrollRectToTarget(target);
		}

		public override void ResetApp()
		{
			// Closes the page content and clears the current page, so the next open is treated as
			// a different site; history and bookmarks are kept.
			CloseAllButFirstTab();
			_notificationBookmarkTab.SetActive(false);

			if (_currentWebsite != null)
			{
				WebsitePresenter.CloseContent(_currentWebsite._onlinePresence._gameObjectUI.transform);
				_currentWebsite = null;
			}
		}

		public override void SetOrwellServerConnection(bool isOnline)
		{
			// The overlay is shown while offline.
			WebsitePresenter.ShowOrwellOfflineOverlay(!isOnline);
		}

		public void UpdateChangeableTexts(string id, string newText)
		{
			List<Orwell.Documents.ChangeableText> list = Cosmos.GetInstance().GetChangeableText(id);
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
				{
					// Every changeable text registered under the id gets the new text; null
					// entries are skipped.
					if (list[i] != null)
					{
						list[i].ChangeTextContent(newText);
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Helper class for bookmark related stuff.
	/// </summary>
	[Serializable]
	public class ReaderBookmarkData
	{
		/// <summary>
		/// Set to the online presence ID when created by AddBookmarkWithoutNotifications.
		/// </summary>
		public string _parentId;

		/// <summary>
		/// Key of this bookmark in the Reader's bookmark dictionary.
		/// </summary>
		public string _documentID;

		public string _updatedDocumentID;

		public TextLocalized _captionsDocument;

		/// <summary>
		/// Serialized by Unity through SerializeField while exposed read-only via
		/// CaptionOnlinepresence.
		/// </summary>
		[SerializeField]
		private string _captionOnlinepresence;

		/// <summary>
		/// Parameter order is document ID, presence caption, document captions, then parent ID.
		/// </summary>
		public ReaderBookmarkData(string id, string captionOnlinepresence, TextLocalized captionsDocument, string parentId)
		{
			_documentID = id;
			_captionOnlinepresence = captionOnlinepresence;
			_captionsDocument = captionsDocument;
			_parentId = parentId;
		}

		public string CaptionOnlinepresence
		{
			get
			{
				return _captionOnlinepresence;
			}
		}
	}
}
