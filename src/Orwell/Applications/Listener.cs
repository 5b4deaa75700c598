/*
 * Manages the communication app that lists chats, calls and mails as bookmarks, opens them in a
 * tabbed content view and plays chat and call sequences out over time. AddChat and AddMail take a
 * document from Cosmos, create its bookmark and mark it unviewed; OpenChat, OpenMail and
 * OpenCommunication then show it and clear the notifications once nothing unseen remains. Chats
 * and calls are driven by their NewChatState FSM: StartChatProgress gives the first tick,
 * ShowChatMessage displays each message and ticks again, and TryToEndChat finishes the sequence. A
 * chat added without being opened raises a tune-in prompt that pauses upload time until it is
 * cancelled or the live call ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Orwell.Applications.Presenter;
using Orwell.Documents;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Orwell.Applications
{
    [RequireComponent(typeof(WindowPresenter))]
	[RequireComponent(typeof(ChatBookmarkPresenter))]
    [RequireComponent(typeof(SwipeTabbedPresenter))]
    public class Listener : App
    {
        /// <summary>
        /// Picks the header icon and text, the bookmark kind and the sound. Chat and Call entries
        /// both live in _chatsCreated, while Mail entries live in _mailsCreated.
        /// </summary>
        public enum CommunicationType
        {
            Chat,
            Mail,
            Call
		}

        /// <summary>
        /// Inner tab view for document content. Index 0 shows chats, 1 shows mails and 2 shows
        /// calls, matching the ShowTabContent calls in OpenChat and OpenMail and the scroll
        /// listeners in SetUpChunkTooltipClosingEvents.
        /// </summary>
        public TabbedWindowPresenter _communicationPresenter;

        /// <summary>
        /// Seconds CreateChatMessage waits before the '...' placeholder appears, and waits again
        /// after the real text is set.
        /// </summary>
        public float _displayDelayIsTypingLabel = 0.3f;
        /// <summary>
        /// Seconds per letter used by the linear model in GetTypingTimeLinear.
        /// </summary>
        public float _delayPerTypedLetter = 0.08f;
        /// <summary>
        /// Lower and upper bounds in seconds of the typing delay. The exponential model starts at
        /// the minimum for an empty message and approaches the maximum as the letter count grows.
        /// </summary>
        public float _minChatMessageTypingTime = 0.4f;
        public float _maxChatMessageTypingTime = 12f;
		/// <summary>
		/// Rate of the exponential typing curve. With 0.007, a 100-letter message waits 12 - 11.6 *
		/// e^-0.7, about 6.24 seconds.
		/// </summary>
		public float _typingTimeGrowthContant = 0.007f;

		#region Chat and Call Handling
		/// <summary>
		/// Chats and calls registered through AddChat, keyed by chat id. OpenCommunication and
		/// UnseenChatExist search this registry.
		/// </summary>
		private Dictionary<string, Chat> _chatsCreated = new Dictionary<string, Chat>();
		private List<NewChatState> _chatSequences;
		/// <summary>
		/// Notification markers on the bookmarks tab and the content tab. The content-tab marker is
		/// switched on when a message arrives in the shown conversation, and off when a document is
		/// opened or a chat ends.
		/// </summary>
		public GameObject _notificationBookmarkTab;
		public GameObject _notificationWebsitesTab;
		/// <summary>
		/// Id of the chat or call last shown while connected; null after ResetApp.
		/// IsCommunicationOpened compares against it, so messages for other chats do not scroll the
		/// view.
		/// </summary>
		private string _currentCommunicationId = null;
        private ChatBookmarkPresenter _chatBookmarkPresenter = null;
        /// <summary>
        /// Lazily cached component lookup on this GameObject. The chat, call and mail presenters
        /// use the same pattern.
        /// </summary>
        public ChatBookmarkPresenter ChatBookmarkPresenter
        {
            get
            {
                if (_chatBookmarkPresenter == null)
                {
                    _chatBookmarkPresenter = GetComponent<ChatBookmarkPresenter>();
                }
                return _chatBookmarkPresenter;
            }
        }

		private ChatPresenter _chatPresenter = null;
        public ChatPresenter ChatPresenter
        {
            get
            {
                if (_chatPresenter == null)
                {
                    _chatPresenter = GetComponent<ChatPresenter>();
                }
                return _chatPresenter;
            }
        }

		private CallPresenter _callPresenter = null;
		public CallPresenter CallPresenter
		{
			get
			{
				if (_callPresenter == null)
				{
					_callPresenter = GetComponent<CallPresenter>();
				}
				return _callPresenter;

			}
		}

		#endregion Chat and Call Handling

		#region Mail Handling
		/// <summary>
		/// Mails registered through AddMail, keyed by mail id. It stays null until the first mail
		/// is added.
		/// </summary>
		private Dictionary<long, Mail> _mailsCreated;
        /// <summary>
        /// Id of the mail last shown while connected. Null means no mail has been opened since the
        /// last reset.
        /// </summary>
        private long? _currentMailId = null;
        private List<Mail> _mails = null;
        private MailPresenter _mailPresenter = null;
        public MailPresenter MailPresenter
        {
            get
            {
                if (_mailPresenter == null)
                {
                    _mailPresenter = GetComponent<MailPresenter>();
                }
                return _mailPresenter;
            }
        }
		#endregion Mail Handling

		/// <summary>
		/// True while a chat or call, not a mail, is the shown document. It gates both tooltip
		/// closing on scroll and the content-tab marker.
		/// </summary>
		public bool _isChatVisible = false;

		#region Document Handling

		private ListenerTabHeader _tabHeader;

		/// <summary>
		/// Bookmarks not yet opened, keyed by chat id or by the mail id as a decimal string. When
		/// this set empties, MarkBookmarkAsSeen hides the notifications.
		/// </summary>
		private Dictionary<string, Bookmark> _unviewedBookmarks;

		#endregion Document Handling

		#region Prompt Handling

		/// <summary>
		/// The chat behind the current tune-in prompt, or the live call tuned into from it. It is
		/// cleared on cancel or when that chat ends.
		/// </summary>
		private Orwell.Documents.Chat _promptedCommunication = null;
		#endregion Prompt Handling

		#region FSM-exchangeable states

		public FlowState _josefPresentAtGatheringState;
		public FlowState _cassandraPresentAtGatheringState;

		#endregion FSM-exchangeable states

		#region Unity Standard Behaviour

		/// <summary>
		/// Hides App.Start but calls it first. The tab header must be cached here before any
		/// document is opened, because OpenChat and OpenMail use it.
		/// </summary>
		private void Start()
        {
            base.Start();
            _tabHeader = GetComponent<ListenerTabHeader>();
            SetUpChunkTooltipClosingEvents();
        }

		#endregion Unity Standard Behaviour

		/// <summary>
		/// Returns to the first tab, hides both markers and clears the current chat and mail ids.
		/// The next opened document therefore shows the content tab button again through
		/// NoCommunicationOpenedYet.
		/// </summary>
		public override void ResetApp()
        {
            CloseAllButFirstTab();
            _isChatVisible = false;
            _notificationBookmarkTab.SetActive(false);
            _notificationWebsitesTab.SetActive(false);
            _currentCommunicationId = null;
            _currentMailId = null;
        }

        /// <summary>
        /// Scrolling the chat view (0) or call view (2) closes the chunk tooltip through the
        /// OnScrollingChat filter. The mail view (1) and the bookmarks tab button close it
        /// directly. Each of these canvases must contain a ScrollRect, including inactive ones,
        /// because the lookup takes element 0.
        /// </summary>
        private void SetUpChunkTooltipClosingEvents()
        {
            ScrollRect scroller = _communicationPresenter._tabCanvases[0].GetComponentsInChildren<ScrollRect>(true)[0];
            scroller.onValueChanged.AddListener(OnScrollingChat);

            scroller = _communicationPresenter._tabCanvases[2].GetComponentsInChildren<ScrollRect>(true)[0];
            scroller.onValueChanged.AddListener(OnScrollingChat);


            scroller = _communicationPresenter._tabCanvases[1].GetComponentsInChildren<ScrollRect>(true)[0];
            scroller.onValueChanged.AddListener(ApplicationManager.ChunkInfoWindowTool.CloseWindow);

            (_appPresenter as TabbedWindowPresenter)._tabButtons[(int)Tab.Bookmarks].onClick.AddListener(ApplicationManager.ChunkInfoWindowTool.CloseWindow);
        }

	    private void OnScrollingChat(Vector2 v)
	    {
	        // Only reacts while the app is open and a chat or call is the shown document.
	        if (ApplicationManager.GetInstance().IsOpened(this) && _isChatVisible)
	        {
                //when chat list is empty v is (0,0)
	            if (v == Vector2.zero)
	            {
	                return;
	            }
                //when messages are more than a screen, v is (0,1)
	            if (v.y == 1 && v.x == 0)
	            {
	                return;
	            }
                // Any other scroll position closes the tooltip.
                ApplicationManager.ChunkInfoWindowTool.CloseWindow();
            }
	    }

	    #region Communication Handling

		public override void Open()
		{
			// Closes any open chunk tooltip before the app window opens.
			ApplicationManager.ChunkInfoWindowTool.CloseWindow();
			base.Open();
		}

	    /// <summary>
	    /// Tries the chat and call registry first, then mails by the numeric form of the id. Ids
	    /// found in neither are only logged.
	    /// </summary>
	    public void OpenCommunication(string id, bool fastForwardMode = false)
	    {
            if (_chatsCreated.TryGetValue(id, out Chat chat))
	        {
                OpenChat(id, chat._isCall, fastForwardMode);
	        }
	        else if (_mailsCreated.TryGetValue(Convert.ToInt64(id), out Mail mail))
	        {
	            OpenMail(mail);
	        }
	        else
	        {
	            Debug.LogError(this + ": you are trying to open a document which wasn't created as bookmark before.");
	        }
	    }

		#region Open and Handling Chats and Calls

		/// <param name="chatId">This is the id/name of the to Person talking GameObject, not the bookmarkIntro or communication they are defining by creating it.</param>
		/// <param name="isCall">Is it a call</param>
		/// <param name="loadingSaveGameOrFastForwardMode">If true, the method is called when the player wants to continue from a save game. => Don't display players choices.</param>
		public void OpenChat(string chatId, bool isCall, bool loadingSaveGameOrFastForwardMode = false)
		{
			// In normal mode, opening a chat also brings the app up. During save loading or
			// fast-forward the chat is prepared silently.
			if(!loadingSaveGameOrFastForwardMode && !_currentlyOpened)
			{
			    ApplicationManager.GetInstance().OpenApplication(AppType.Listener);
			}
			if (!_chatsCreated.TryGetValue(chatId, out Chat chat))
			{
		        Debug.LogWarning("Listener: Trying to open a chat which wasn't created.");
		        return;
			}

		    // Visible work: mark the chat viewed, switch to the content tab and show the chat or
		    // call view. All of it is skipped while loading.
		    if (!loadingSaveGameOrFastForwardMode)
		    {
                chat.WasViewed = true;
		        _isChatVisible = true;

                //only show chatpresenter button in normalmode (not during saveGame loading to prevent flickering)		  
                TabbedWindowPresenter tabbedPresenter = _appPresenter as TabbedWindowPresenter;
                if (NoCommunicationOpenedYet())
		            tabbedPresenter.ShowTabButton((int)Tab.Content);
                tabbedPresenter.ShowTabContent((int)Tab.Content);

		        // When offline, the content tab is shown but the chat is not selected, marked seen
		        // or started. Opening it again once connected does that work.
		        if (!ApplicationManager.GetInstance().ConnectedToOrwellServer)
		        {
		            return;
		        }

                _currentCommunicationId = chatId;

		        if (isCall)
		        {
		            // Call view: switch to tab 2 and hide the chat view, so only one conversation
		            // is shown.
		            _communicationPresenter.ShowTabContent(2, false);
                    CallPresenter.ShowChat(chatId);
                    ChatPresenter.HideCurrentChat();
		            _tabHeader.SetDocumentIconAndText(CommunicationType.Call);
                }
		        else
		        {
		            _communicationPresenter.ShowTabContent(0, false);
                    ChatPresenter.ShowChat(chatId);
                    CallPresenter.HideCurrentChat();
		            _tabHeader.SetDocumentIconAndText(CommunicationType.Chat);
				}
		    }

		    // Removes the bookmark from the unviewed set even when loading, so restored chats do
		    // not raise their notification again.
		    MarkBookmarkAsSeen(chatId);

		    // A chat's sequence starts only once; later opens just display it. Starting it also
		    // swaps the bookmark's notification animation for the in-progress animation.
		    if (!chat.WasSequenceStarted)
		    {
		        StartChatProgress(chat, chatId, isCall, loadingSaveGameOrFastForwardMode);

                ChatBookmarkPresenter.StopBookmarkNotificationAnimation(chatId);
		       
                ChatBookmarkPresenter.StartInProgressAnimation(chatId);
		    }
		

		    _notificationWebsitesTab.SetActive(false);

		    // if this is the last unseen element;
		    if (!UnseenChatExist() && !UnseenMailExist()) 
		    {
		        // Tab and app notifications are cleared only when every chat has started and every
		        // mail has been viewed.
		        HideTabNotificationIcon();
		        HideAppNotificationIcon();
		    }
		}

	    /// <summary>
	    /// Records the start time and adds the chat FSM to the ticked set, then gives it its first
	    /// tick. For calls in normal mode that tick waits until the telephone animation finishes,
	    /// and every call registers its voice-over as playing. WasSequenceStarted is set
	    /// synchronously at the end, so it is already true before a delayed call tick runs.
	    /// </summary>
	    private void StartChatProgress(Chat chat, string chatId, bool isCall, bool loadingSaveGameOrFastForwardMode)
	    {
	        CallPresenter.AddStartingTime(chatId, Time.time);

            chat.ChatState.AddChatFSMToBeTicked();
            if (isCall)
	        {
	            if (loadingSaveGameOrFastForwardMode)
	            {
	                chat.ChatState.TickFSM();
	            }
	            else
	            {
	                // WasSequenceStarted is still false at this point, because it is set after
	                // this call.
	                StartCoroutine(chat.GetComponentInChildren<TelephoneCallAnimation>().LaunchAnimation(chat.WasSequenceStarted, () =>
	                {
	                    chat.ChatState.TickFSM();
                    }));
                }

                CallVoiceOverController.Instance.RegisterCallVOPlaying(chatId);
            }
	        else
	        {
	            chat.ChatState.TickFSM();
            }

	        chat.WasSequenceStarted = true;
        }

        public void HideAppNotificationIcon()
	    {
	        // Only acts when the app has an icon presenter.
	        if (HasIconPresenter())
	        {
	            _appIconPresenter.HideNotificationIcon();
	        }
	    }

	    public void HideTabNotificationIcon()
		{
			_notificationBookmarkTab.SetActive(false);
		}

		#endregion Open and Handling Chats and Calls


		#region Open and Handling Mails

		/// <summary>
		/// Mirrors OpenChat for mails but always runs the visible steps and has no loading mode. It
		/// clears _isChatVisible so the chat scroll and message handlers stop treating the view as
		/// a chat.
		/// </summary>
		public void OpenMail(Mail mail)
        {
            _isChatVisible = false;
            mail.WasViewed = true;

            if (NoCommunicationOpenedYet())
                (_appPresenter as TabbedWindowPresenter).ShowTabButton((int)Tab.Content);

            _tabHeader.SetDocumentIconAndText(CommunicationType.Mail);
            _communicationPresenter.ShowTabContent(1);
            (_appPresenter as TabbedWindowPresenter).ShowTabContent((int)Tab.Content);

            // When offline, only the tab is switched; the mail is not selected, shown or marked
            // seen.
            if (!ApplicationManager.GetInstance().ConnectedToOrwellServer)
            {
                return;
            }
            _currentMailId = mail.MailId;
            MailPresenter.ShowMail(mail);

            // Bookmarks are keyed by the mail id as a string, so mail 42 uses "42".
            ChatBookmarkPresenter.StopBookmarkNotificationAnimation(mail.MailId.ToString());

            MarkBookmarkAsSeen(mail.MailId.ToString());

            _notificationWebsitesTab.SetActive(false);
            
            if (!UnseenMailExist() && !UnseenChatExist())
            {
                _notificationBookmarkTab.SetActive(false);
                if (HasIconPresenter())
                {
                    _appIconPresenter.HideNotificationIcon();
                }
            }
		}
		#endregion Open and Handling Mails

		#endregion Communication Handling


		#region Bookmark Handling

		/// <summary>
		/// Registers a mail from Cosmos as a bookmark and a document. The mail counts as overheard
		/// when its channel owner is not the sender; that flag picks the bookmark style and sets
		/// IsIncomingMail. Adding the same id twice makes Dictionary.Add throw, so each mail id
		/// must be added only once.
		/// </summary>
		public void AddMail(long mailId)
        {
            // eigensicht: mail.ChannelOwnerId == mail.From
            Mail mail = Cosmos.GetInstance().GetMail(mailId);
            if (mail == null)
            {
                Debug.LogError("Listener: Can't add a mail bookmark because the mail isn't known by cosmos.");
                return;
            }

            bool overhearing = mail.ChannelOwnerId != mail.From;

            Bookmark newBookmark = ChatBookmarkPresenter.CreateMailBookmark(mailId.ToString(), mail.ChannelOwnerId, mail.From, mail.Subject, CommunicationType.Mail, overhearing);

            if (_unviewedBookmarks == null)
                _unviewedBookmarks = new Dictionary<string, Bookmark>();

            _unviewedBookmarks.Add(mailId.ToString(), newBookmark);

		    // Hands the sender label and portrait to the name resolver and portrait manager so
		    // they can keep them updated.
		    NameResolver.Instance.RegisterAndUpdateName(mail.FromLabel, mail.From, NameOccurrence.DocumentType.Mail);
		    mail.UpdateFromPortrait();
		    PortraitManager.GetInstance().RegisterPortraitToBeUpdated(mail.From, mail._fromPortrait);

			// For one specific subject, compared in lower case, the recipient label is replaced by
			// a fixed list before it is registered with the name resolver.
			if (mail.Subject.ToLower()  == "thought must gather once again")
			{
			    mail.ToLabel.text = "Cassandra Watergate, Josef Langley, Juliet Kerrington, Harrison O'Donnell, Nina Maternova";
		    }

            NameResolver.Instance.RegisterAndUpdateNames(mail.ToLabel, NameOccurrence.DocumentType.Mail);



            // Add to mailDictionary for latter access:
            if (_mailsCreated == null)
                _mailsCreated = new Dictionary<long, Mail>();
            _mailsCreated.Add(mailId, mail);

		    mail.BookmarkCreated = true;
		    mail.IsIncomingMail = overhearing;
		    // The date is taken from the in-game date tool when the bookmark is created, in "MMM
		    // dd" form.
		    mail.Date = ApplicationManager.DateTool.GetDate("MMM dd");

            _notificationBookmarkTab.SetActive(true);

		    // In normal play this raises the app icon, or remembers it until the app is unlocked,
		    // and animates the bookmarks tab. In fast-forward the mail is treated as already read.
		    // The tab marker set above is then cleared by MarkBookmarkAsSeen only if no other
		    // bookmark is unviewed.
		    if (!FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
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

		        PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);
			}
		    else
		    {
		        mail.WasViewed = true;
		        MarkBookmarkAsSeen(mailId.ToString());
		    }

            AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerNewMail, false, 1);
        }

        /// <summary>
        /// Registers a chat or call from its flow state. It creates the bookmark and an empty view,
        /// links the Cosmos chat to the state, then decides whether to notify, start, open or
        /// prompt. A repeated id is ignored with a warning.
        /// </summary>
        public void AddChat(NewChatState newChat, bool openChat)
        {
            FlowOptions flowOptions = FlowFSMController.GetInstance().GetCurrentFlowOptions();

            if (_chatSequences == null)
                _chatSequences = new List<NewChatState>();
            if (_chatsCreated == null)
                _chatsCreated = new Dictionary<string, Chat>();

            if (_chatsCreated.TryGetValue(newChat.Id, out Chat chat))
            {
                Debug.LogWarning("Trying to create a new chat which was already created. Aborting.");
                return;
            }

            // Overheard means the channel owner is not the one who started the conversation.
            bool overhearing = newChat.ChannelOwnerId != newChat.From;
            Bookmark newBookmark = ChatBookmarkPresenter.CreateChatBookmark(newChat.Id, newChat.ChannelOwnerId, newChat.From, newChat.AllRecipientsExceptOwner, newChat.Type, overhearing);

            if (_unviewedBookmarks == null)
                _unviewedBookmarks = new Dictionary<string, Bookmark>();

            _unviewedBookmarks.Add(newChat.Id, newBookmark);

            if (newChat.Type == CommunicationType.Chat)
            {
                ChatPresenter.CreateEmptyChatObject(newChat.Id);
            }
            else if (newChat.Type == CommunicationType.Call)
            {
                // Calls also get their caller and recipient list set on their view.
                List<string> recipients = newChat.GetToRecipients();

                CallPresenter.CreateEmptyChatObject(newChat.Id, overhearing);
                CallPresenter.SetCallParameter(newChat.Id, newChat.From, recipients);
            }

			// The chat document must already exist in Cosmos. It takes this state, and the state
			// inherits the chat's day index, which CreateChatMessage passes to the presenter.
			chat = Cosmos.GetInstance().GetChat(newChat.Id);
            chat.ChatState = newChat;

		    chat.ChatState._dayIndex = chat._dayIndex;

		    chat.BookmarkCreated = true;
		    chat.IsIncomingChat = overhearing;
		    chat.Date = ApplicationManager.DateTool.GetDate("MMM dd");

            _chatsCreated.Add(newChat.Id, chat);
            _notificationBookmarkTab.SetActive(true);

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

            PlayNewEventInTabAndIconAnimation((int)Tab.Bookmarks);

			// In normal play the bookmark is animated and a chat or call sound plays; for calls
			// the last argument is 1 in the chat's fast-forward mode and 3 otherwise. In
			// fast-forward the chat is opened silently, which also starts its sequence.
			if (!flowOptions._fastForwardMode)
            {
                ChatBookmarkPresenter.PlayBookmarkNotificationAnimation(newChat.Id);

                if (newChat.Type == CommunicationType.Chat)
                {
                    AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerNewChat, false, 1);
                }
                else if (newChat.Type == CommunicationType.Call)
                {
                    AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerNewCall, false, newChat.UseFastForwardMode ? 1 : 3);
                }
            }
            else
            {
                OpenChat(newChat.Id, chat._isCall, true);
            }

            // A chat in its own fast-forward mode starts even when it is not opened. The
            // WasSequenceStarted check keeps the sequence from starting twice.
            if (newChat.UseFastForwardMode && !chat.WasSequenceStarted)
            {
                StartChatProgress(chat, newChat.Id, chat._isCall, true);
            }
			// The chat opens silently here. OpenChat does not restart a sequence that has already
			// started.
			if (openChat)
			{
				OpenChat(newChat.Id, chat._isCall, true);
			}
			else
			{
				// Otherwise a tune-in prompt appears, except during save loading or for
				// fast-forward chats. Upload time is paused only when no prompt is already
				// pending, so a second prompt does not pause it again.
				if (!Orwell.Saving.SaveGameManager.Instance.UpdatingGameFromSaveGame && !newChat.UseFastForwardMode)
				{
				    if (_promptedCommunication == null)
				    {
				        PauseUploadTime();
				    }
					ShowTuneInPrompt(chat);
					// saves SavePoint in SaveGameManager
					SaveGameManager.Instance.SavePromptedCall(newChat.Id);
				}
			}


		}

        #endregion Bookmark Handling

		#region Prompting Calls

		/// <summary>
		/// Builds the prompt text from the known names of the sender and of the first recipient, so
		/// the state needs at least one recipient. It then records the chat as the prompted
		/// communication, replacing any earlier one after logging it.
		/// </summary>
		public void ShowTuneInPrompt(Chat chat)
		{
			Debug.LogError("          ---------------- ShowTuneInPrompt! SaveGameManager.Instance.UpdatingGameFromSaveGame: " + SaveGameManager.Instance.UpdatingGameFromSaveGame);

			if (chat.ChatState == null)
			{
				Debug.LogErrorFormat("Trying to ShowTuneInPrompt for chat '{0}' but the respective chatState wasn't yet executed", chat._id);
			}

			string person1Name = NameResolver.Instance.GetKnownName(chat.ChatState.From, null);
		    string person2Name = NameResolver.Instance.GetKnownName(chat.ChatState.GetToRecipients()[0], null);


            Sprite bookmarkPortrait = ChatBookmarkPresenter.GetSprite(chat.ChatState.From, chat._isCall ? CommunicationType.Call : CommunicationType.Chat);

			ShowPickupPrompt(chat.ChatState.DontShowArchiveOption, chat._isCall, person1Name, person2Name, bookmarkPortrait, false);
			if (_promptedCommunication != null)
			{
				Debug.LogError("Severe error: There is a new CallPickupPrompt ('" +
							   chat._id + "') while another prompted call is running ('" + _promptedCommunication + "').");
			}
			_promptedCommunication = chat;
		}

		public void SetPromptedCommunication(Chat chat)
		{
			_promptedCommunication = chat;
		}

		/// <summary>
		/// Call and chat prompts differ only in mode, wording and button labels. An empty no-button
		/// text is passed when the archive option is suppressed. Both prompts use
		/// OnCallPickupPromptCancel as the cancel callback.
		/// </summary>
		private void ShowPickupPrompt(bool dontShowArchiveOption, bool isCall, string person1, string person2, Sprite portrait, bool isConferenceCall)
		{
			if (isCall)
			{
				MenuPopUp.Instance.ShowPopUp(MenuPopUp.PopUpMode.CallPickupPrompt,
					new MenuPopUp.PopUpStrings()
					{
						TitleText = "Incoming Call",
                        DialogueRow1Text = isConferenceCall ? person1 + " is starting a conference call." : person1 + " calling " + person2,
						DialogueRow2Text = "Do you want to tune in now?",
						NoButtonText = dontShowArchiveOption ? String.Empty : "Archive for later",
						YesButtonText = "Tune in"
					},
					portrait,
					OnCallPickupPromptCancel, 0.1f);
			}
			else
			{
				MenuPopUp.Instance.ShowPopUp(MenuPopUp.PopUpMode.ChatPickupPrompt,
					new MenuPopUp.PopUpStrings()
					{
						TitleText = "Incoming Chat",
						DialogueRow1Text = person1 + " messaging " + person2,
						DialogueRow2Text = "Do you want to tune in now?",
						NoButtonText = dontShowArchiveOption ? String.Empty : "Archive for later",
						YesButtonText = "Read Messages"
					},
					portrait,
					OnCallPickupPromptCancel, 0.1f);
			}
			// can't ticks the FSM because this way the whole sequence would start, regardless if a communication got opened.
		}

		/// <summary>
		/// Stops the upload clock and greys out everything except chunk evaluation while a prompt
		/// is pending.
		/// </summary>
		public void PauseUploadTime()
		{
			TimeManager.Pause(TimeManager.TimeType.UploadTime);
            GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, false);
        }

		/// <summary>
		/// Archiving applies the clock advance the chat would give on completion now, then disables
		/// it so the advance happens only once. Upload time resumes and the prompt record is
		/// cleared.
		/// </summary>
		private void OnCallPickupPromptCancel()
		{
			if (_promptedCommunication != null)
			{
				CheckAndAdvanceTime(_promptedCommunication);
				TimeManager.Resume(TimeManager.TimeType.UploadTime);
				_promptedCommunication.AdvancesClockAfterCompletion = false;
				_promptedCommunication = null;
				// deletes castSavePoint from SaveGameManager
				SaveGameManager.Instance.SavePromptedCall(null);
                // can't tick the FSM because otherwise the chatBookmark would be forced to open.
			}
			else
			{
				Debug.LogError("There is an error: you are trying to resume the upload time but there is no prompted set.");
			}
        }

		/// <summary>
		/// Advances the in-game clock by one step when the chat is flagged to do so and a TimeTool
		/// exists. A null chat is only logged.
		/// </summary>
		private void CheckAndAdvanceTime(Chat chat)
		{
			if (chat == null)
			{
				Debug.LogError("There is an error: you are trying to resume the upload time but the referenced chat is null.");
			}
			else
			{
				if (chat.AdvancesClockAfterCompletion)
				{
				    if (TimeTool.Instance != null)
				        TimeTool.Instance.AddTimeSteps(1);
				}
			}
		}

		/// <summary>
		/// Requires a pending prompt. It opens the prompted chat in normal mode, which brings up
		/// the app and starts the sequence.
		/// </summary>
		public void OpenPromptedCall()
		{
			OpenChat(_promptedCommunication._id, _promptedCommunication._isCall);
		}
		#endregion Prompting Calls


	    /// <summary>
	    /// When the given flow state exists and its conditions are not met, removes the character
	    /// from the recipient list. A missing state, or a name not in the list, is logged instead.
	    /// </summary>
	    private void RemoveEntriesIfStateNotConditionsMet(List<string> additionalRecipients, FlowState currentState, string charToRemove)
	    {
	        if (currentState != null)
	        {
	            if (!currentState.ConditionsMet)
	            {
	                if (!additionalRecipients.Remove(charToRemove))
	                {
						Debug.LogError("FIFTH DAY HACK: couldn't remove '" + charToRemove + "' from the recipients.");
					}
	            }
	        }
	        else
	        {
	            Debug.LogError("FIFTH DAY HACK: couldn't check whether '" + charToRemove + "' is present at the gathering call.");
	        }
	    }

	    /// <summary>
	    /// Ids with no unviewed bookmark are ignored. Removing the last unviewed bookmark hides the
	    /// tab marker and the app icon.
	    /// </summary>
	    public void MarkBookmarkAsSeen(string documentId)
		{
            if (_unviewedBookmarks != null)
			{
			    if (_unviewedBookmarks.TryGetValue(documentId, out Bookmark unviewedBookmark))
			    {
			        unviewedBookmark.MarkAsUpToDate(true);

			        if (_unviewedBookmarks.Remove(documentId))
			        {
			            if (_unviewedBookmarks.Count == 0)
			            {
			                _notificationBookmarkTab.SetActive(false);

			                if (HasIconPresenter())
			                {
			                    _appIconPresenter.HideNotificationIcon();
			                }
			            }
			        }
			    }
			}
		}

        #region Filling Chats and Calls with life
		public void ShowChatMessage(NewChatState chat, NewChatMessageState message, bool isFirstInChat, float voDurationMod)
		{
			// Runs as a coroutine on this component, so the message appears over several frames
			// and the chat FSM is ticked only after it is shown.
			StartCoroutine(ShowChatMessageRoutine(chat, message, isFirstInChat, voDurationMod));
		}

		/// <summary>
		/// Chats put the channel owner's messages on the left; calls put the caller's there. The
		/// first call message waits 1.8 seconds in normal play. Ticking the state only after
		/// display keeps the next step from running before this message is visible.
		/// </summary>
		private IEnumerator ShowChatMessageRoutine(NewChatState chatState, NewChatMessageState message, bool isFirstInChat, float voDurationMod)
		{
			if (message == null)
			{
				yield break;
			}
			
			bool isChat = chatState.Type == CommunicationType.Chat;
			if (isChat)
			{
				bool isLeftSidedMessage = message.Speaker == chatState.ChannelOwnerId;
				yield return StartCoroutine(CreateChatMessage(chatState.Id, message, isLeftSidedMessage));
			}
			else
			{
				bool isLeftSidedMessage = message.Speaker == chatState.From;
                if (isFirstInChat && !SaveGameManager.Instance.UpdatingGameFromSaveGame && !chatState.UseFastForwardMode)
                {
                    yield return new WaitForSeconds(1.8f);
                }
                yield return StartCoroutine(CreateTelephoneCallMessage(chatState.Id, message, isLeftSidedMessage, chatState.UseFastForwardMode, voDurationMod));
            }

			message.WasDisplayed = true;
			chatState.TickFSM();
		}

		/// <summary>
		/// Ends a chat one second after the request, and only if every message was executed and
		/// shown and the chat has not ended yet. Repeated requests therefore end it only once.
		/// </summary>
		private IEnumerator TryToEndChatDelayed(NewChatState chatState)
		{
			// can't leave the chat, because the chat might wants to end at the same moment. 
			yield return new WaitForSeconds(1f);

			if (chatState.WereAllMessagesExecuted && chatState.WereAllMessagesShown() && !chatState.HasEnded)
			{

				Chat chat = Cosmos.GetInstance().GetChat(chatState.Id);

				bool isChat = chatState.Type == CommunicationType.Chat;

				// end animations
				if (isChat)
				{
					// The session label belongs to the shown chat view, so it is updated only for
					// the current chat.
					if (_currentCommunicationId == chatState.Id)
					{
						ChatPresenter.UpdateSessionInProgressLabel(false);
					}

                    AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerChatStop, false, 1);
                }
				else
				{
					CallPresenter.UpdateSessionInProgressLabel(chatState.Id, false);

					//exceptions
					if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
					{
						if (!chat.WasViewed)
						{
							// could come from save game or from normal play
							chat.GetComponentsInChildren<TelephoneCallAnimation>(true)[0].CreatePiecesWithoutAnimation(4);
						}
						else
						{
							chat.GetComponentInChildren<TelephoneCallAnimation>().StopAndLaunchEndAnimations();
						}
					}
					else
					{
						// end creating call when in progressAnimation, so when the bookmarkIntro was open previously.
						chat.GetComponentsInChildren<TelephoneCallAnimation>(true)[0].CreatePiecesWithoutAnimation(4);
					}                
				}

				chat.HasEnded = true;

				ChatBookmarkPresenter.StartInProgressAnimation(chat._id, false);

				// While loading, ended chats other than the shown one are deactivated.
				if (SaveGameManager.Instance.UpdatingGameFromSaveGame && _currentCommunicationId != chat._id)
				{
					chat.gameObject.SetActive(false);
				}

				chatState.OnChatEnded();

			    CallVoiceOverController.Instance.UnregisterCallVOPlaying(chatState.Id);

                _notificationWebsitesTab.SetActive(false);


				// The global flow FSM is ticked after the chat is marked ended, so flow conditions
				// see the finished chat.
				FlowFSMController.GetInstance().Tick();
				
				// check advance time
				if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
				{
					CheckAndAdvanceTime(chat);
				}

				// One second later, if this was the live prompted call, upload time resumes and
				// the prompt record is cleared. The Influencer app is reopened when it is
				// uploading data.
				yield return new WaitForSeconds(1f);

				if (IsCallLive(chatState.Id))
				{
					if (ApplicationManager.Influencer.IsUploadingData)
					{
						ApplicationManager.GetInstance().OpenApplication(AppType.Influencer);
					}
					TimeManager.Resume(TimeManager.TimeType.UploadTime);
					_promptedCommunication = null;
					SaveGameManager.Instance.SavePromptedCall(null);
				}

			}
		}

		public bool IsCallLive(string chatId)
		{
			// True only for the chat currently held as the prompted communication.
			return _promptedCommunication != null && _promptedCommunication._id == chatId;
		}

		public void TryToEndChat(NewChatState chatState)
		{
			StartCoroutine(TryToEndChatDelayed(chatState));
		}

		/// <summary>
		/// In normal play a '...' bubble appears after _displayDelayIsTypingLabel, is replaced by
		/// the text after the typing time, and the same delay follows. For example, 100 letters
		/// take about 0.3 + 6.24 + 0.3 = 6.84 seconds. In fast-forward or save loading the full
		/// text appears at once. Right-sided messages also get chunk boxes drawn.
		/// </summary>
		public IEnumerator CreateChatMessage(string chatId, NewChatMessageState message, bool isLeftSidedMessage)
		{
			FlowOptions flowOptions = FlowFSMController.GetInstance().GetCurrentFlowOptions();
			// Auto-scrolls only when the app is open and this chat is the shown one.
			bool updateScrollbar = _currentlyOpened && IsCommunicationOpened(chatId);

			ChatMessageEntry messageEntry = null;

			if (!flowOptions._fastForwardMode && !SaveGameManager.Instance.UpdatingGameFromSaveGame)
			{
				yield return new WaitForSeconds(_displayDelayIsTypingLabel);
				messageEntry = ChatPresenter.CreateChatMessage(chatId, message.Speaker, "...", isLeftSidedMessage, updateScrollbar, false, message.ParentChatState.AllRecipientsExceptOwner, message.ParentChatState._dayIndex);
				float delay = GetTypingTimeLimitedGroth(message.Text.Length);
				yield return new WaitForSeconds(delay);
				ChatPresenter.SetMessageText(messageEntry, message.Text, isLeftSidedMessage);
				if (!isLeftSidedMessage)
				{
					ChatPresenter.StopDynamicBubblePadding(messageEntry.gameObject);
					ChatPresenter.DrawChunkBoxesDelayed(messageEntry.gameObject, message.Text);
				}
				AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerNewChatMessage, false, 1);
				yield return new WaitForSeconds(_displayDelayIsTypingLabel);
				
			}
			else
			{
				// show the left border (this is marked as something the job needs to verify
				messageEntry = ChatPresenter.CreateChatMessage(chatId, message.Speaker, message.Text, isLeftSidedMessage, updateScrollbar, isLeftSidedMessage, message.ParentChatState.AllRecipientsExceptOwner, message.ParentChatState._dayIndex);
				if (!isLeftSidedMessage)
				{
					ChatPresenter.StopDynamicBubblePadding(messageEntry.gameObject);
					ChatPresenter.DrawChunkBoxesDelayed(messageEntry.gameObject, message.Text);
				}
			}

			// Marks the content tab when the message landed in the visible conversation.
			if (_isChatVisible && IsCommunicationOpened(chatId))
			{
				_notificationWebsitesTab.SetActive(true);
			}

		}

		/// <summary>
		/// Raises the content-tab marker first, then hands timing and voice-over to the call
		/// presenter and waits for it.
		/// </summary>
		private IEnumerator CreateTelephoneCallMessage(string chatId, NewChatMessageState message, bool isLeftSidedMessage, bool noDelay, float voDurationMod)
		{
			bool updateScrollbar = _currentlyOpened && IsCommunicationOpened(chatId);

			if (_isChatVisible && IsCommunicationOpened(chatId))
			{
				_notificationWebsitesTab.SetActive(true);
			}

			yield return StartCoroutine(CallPresenter.CreateDelayedPhoneCallMessage(chatId, message.VoiceOverIdFull, 
				message.VoiceOverIdFull, message.Speaker, message.Text,
				isLeftSidedMessage, updateScrollbar, noDelay, message.ParentChatState.AllRecipientsExceptOwner, voDurationMod));
		}
		
		private float GetTypingTimeLinear(int letterCount)
		{
			// Linear model: 50 letters give 50 * 0.08 + 0.4 = 4.4 seconds.
			return letterCount * _delayPerTypedLetter + _minChatMessageTypingTime;
		}

	    /// <summary>
	    /// Saturating model: 0.4 s at 0 letters, about 6.24 s at 100, and never above 12 s, so long
	    /// messages cannot stall the chat indefinitely.
	    /// </summary>
	    private float GetTypingTimeLimitedGroth(int letterCount)
	    {
	        return _maxChatMessageTypingTime - (_maxChatMessageTypingTime - _minChatMessageTypingTime) *
	               (float)Math.Pow(Math.E, -(_typingTimeGrowthContant * letterCount));
	    }

        #endregion Filling Chats and Calls with life

		#region Chunk Logic
		public void UpdateUndiscoveredChunkAndUnvisitedLinkCount(string chatId)
        {
            // When the bookmark's count update returns true, the icon is shown. Otherwise the icon
            // is hidden only when no bookmark has undiscovered chunks or links left.
            if (ChatBookmarkPresenter.UpdateActiveChunkCount(chatId))
            {
                if (HasIconPresenter())
                {
                    _appIconPresenter.ShowNotificationIcon();
                }
            }
            else if (!ChatBookmarkPresenter.HasUndiscoveredChunksOrLinks() && HasIconPresenter())
            {
                _appIconPresenter.HideNotificationIcon();
            }
        }

        public void UpdateUndiscoveredChunkAndUnvisitedLinkCount(long mailId)
        {
            // Mail overload. Bookmarks are keyed by the mail id's string form.
            if (ChatBookmarkPresenter.UpdateActiveChunkCount(mailId.ToString()))
            {
                if (HasIconPresenter())
                {
                    _appIconPresenter.ShowNotificationIcon();
                }
            }
            else if (!ChatBookmarkPresenter.HasUndiscoveredChunksOrLinks() && HasIconPresenter())
            {
                _appIconPresenter.HideNotificationIcon();
            }
        }

        public void UpdateIgnoredChunkCount(string chatId)
        {
            ChatBookmarkPresenter.UpdateIgnoredChunkCount(chatId);
        }

        public void UpdateIgnoredChunkCount(long mailId)
        {
            ChatBookmarkPresenter.UpdateIgnoredChunkCount(mailId.ToString());
        }

        public void UpdateUnprocessedChunkCount(string chatId)
        {
            ChatBookmarkPresenter.UpdateUnprocessedChunkCount(chatId);
        }

        public void UpdateUnprocessedChunkCount(long mailId)
        {
            ChatBookmarkPresenter.UpdateUnprocessedChunkCount(mailId.ToString());
        }
		#endregion Chunk Logic

		#region External Interfaces

		/// <summary>
		/// Introduced to prevent chat-ticking  when more than one chat is open.
		/// </summary>
		public bool IsCommunicationOpened(string communicationId)
        {
            return _currentCommunicationId == communicationId;
        }

        private bool NoCommunicationOpenedYet()
        {
            // True only when neither a chat nor a mail has been shown since the last reset.
            return !(!string.IsNullOrEmpty(_currentCommunicationId) || _currentMailId != null);
        }

        private bool UnseenMailExist()
        {
            // A mail counts as unseen until it is opened or fast-forwarded. No mails means none
            // are unseen.
            if (_mailsCreated == null)
            {
                return false;
            }

            foreach (Mail mail in _mailsCreated.Values)
            {
                if (!mail.WasViewed)
                {
                    return true;
                }
            }
            return false;
        }

        private bool UnseenChatExist()
        {
            // A chat counts as unseen until its sequence has started, not merely until it is
            // viewed.
            foreach (Chat chat in _chatsCreated.Values)
            {
                if (!chat.WasSequenceStarted)
                {
                    return true;
                }
            }
            return false;
        }

		public void ScrollRectToTarget(RectTransform target, Orwell.Documents.Document document)
        {
            // Routes to the presenter for the document's kind. Other document types are ignored.
            if (document is Orwell.Documents.Chat)
            {
                if ((document as Orwell.Documents.Chat)._isCall)
                {
                    CallPresenter.ScrollRectToTarget(target);
                }
                else
                {
                    ChatPresenter.ScrollRectToTarget(target);
                }
            }
            else if (document is Orwell.Documents.Mail)
            {
                MailPresenter.ScrollRectToTarget(target);
            }
        }

		#region Button Logic

		protected override void SetWindowTarget()
		{
			// Places the app in the right window slot.
			Window = WindowTarget.Right;
		}
		protected override void SetAppType()
		{
			Type = AppType.Listener;
		}
		#endregion Button Logic
		public override void SetOrwellServerConnection(bool isOnline)
		{
			// Only the chat view gets the offline overlay.
			ChatPresenter.ShowOrwellOfflineOverlay(!isOnline);
		}

	    public override bool DocumentOrPersonCurrentlyVisible(Orwell.Documents.Document document, Person person)
	    {
	        // True only when the content tab is active and the document is the chat or mail
	        // currently shown.
	        if (document == null)
	        {
	            return false;
	        }
            SwipeTabbedPresenter tabbedPresenter = _appPresenter as SwipeTabbedPresenter;
	        if (tabbedPresenter._currentTabIndex != (int)Tab.Content)
	        {
	            return false;
	        }
            if (document._documentType == Documents.Document.DocumentType.Mail)
	        {
	            if (document is Orwell.Documents.Mail mailDoc)
	            {
	                if (_currentMailId != null)
	                {
	                    return _currentMailId.Value == mailDoc.MailId;
	                }
                }
	        }
	        else if (document._documentType == Documents.Document.DocumentType.Chat)
	        {
	            if (document is Orwell.Documents.Chat chatDoc)
	            {
	                if (_currentCommunicationId != null)
	                {
	                    return _currentCommunicationId == chatDoc._id;
	                }
	            }
	        }
	        return false;
	    }
        #endregion External Interfaces
    }
}
