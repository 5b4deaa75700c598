/*
 * Builds and runs the on-screen protocol of phone calls, one hidden chat object per call id.
 * CreateEmptyChatObject must come first: it fills the per-id dictionaries of top bubbles and call
 * headers that every later lookup indexes directly. A spoken line goes through
 * CreateDelayedPhoneCallMessage, which fills the top bubble on the speaker's side, highlights the
 * speaker and animates the words (timed to voice-over when a clip plays). AddBubbleToProtocol then
 * copies the line into a new bubble below and clears the top bubble. The latest protocol bubble
 * and separator line per chat are remembered so a following line by the same speaker can be merged
 * visually. ShowChat activates one call and syncs the header and top-bubble state. Elapsed-time
 * labels need AddStartingTime to have been called for the id.
 */
using System.Linq;
using Orwell.Documents;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Orwell.Applications.Presenter
{
    public class CallPresenter : SimpleWindowPresenter
    {
        public Scrollbar _scrollbar;

        [Header("Prefabs")] public GameObject _chatParent;

        public GameObject _chatPrefab;

        public GameObject _bubbleTopLeft;
        public GameObject _bubbleTopRight;
        public GameObject _bubbleBottomLeft;
        public GameObject _bubbleBottomRight;

        public GameObject _chatEndedLabel;

        public GameObject _lineHorizontal;
        public GameObject _lineHorizontalSmall;
        public ChatHeader _chatHeader;

        public float _delayBeforeInsertingToProtocol;

        public Color _leftBubbleBackgroundColor;
        public Color[] _leftBubbleBackgroundColors;

        /// <summary>
        /// Created lazily by the first CreateEmptyChatObject; until then the show and hide methods
        /// do nothing.
        /// </summary>
        Dictionary<string, GameObject> _chatObjects;

        Dictionary<string, GameObject> _chatIsTypingLabels;

        private Dictionary<string, CallHeader> _callHeaders = new Dictionary<string, CallHeader>();

        /// <summary>
        /// Per chat, the most recently added protocol bubble and separator line, used when merging
        /// consecutive lines by one speaker.
        /// </summary>
        private Dictionary<string, ChatMessageEntry> _lastBubblesInChat = new Dictionary<string, ChatMessageEntry>();
        private Dictionary<string, GameObject> _lastLinesInChat = new Dictionary<string, GameObject>();
        /// <summary>
        /// Top bubbles per chat id, one per side; every created chat has an entry in both.
        /// </summary>
        private Dictionary<string, CallMessageTopEntry> _leftTopBubbles = new Dictionary<string, CallMessageTopEntry>();
        private Dictionary<string, CallMessageTopEntry> _rightTopBubbles = new Dictionary<string, CallMessageTopEntry>();

        /// <summary>
        /// Used only for words without voice-over timing: a word of n glyphs waits n × 0.02 s, then
        /// a further 0.08 s before the next word.
        /// </summary>
        public float _delayPerGlyphInSpokenWord = 0.02f;
        public float _delayBetweenSpokenWords = 0.08f;
        public OverlayController _noConnectionToOrwellOverlay;
        public float _messagePortraitHeight = 260;

        /// <summary>
        /// Time.time at which each call started, the base for the mm:ss labels.
        /// </summary>
        private Dictionary<string, float> _startingTimes = new Dictionary<string, float>();

        public void ShowChat(string chatId)
        {
            if (_chatObjects == null)
            {
                return;
            }

            foreach (KeyValuePair<string, GameObject> chatObject in _chatObjects)
            {
                // Exactly one chat stays active; any id not in the dictionary hides all chats, but
                // the lookups below still run with it.
                chatObject.Value.SetActive(chatObject.Key == chatId);

                //remove introduction elements
                if (chatObject.Key == chatId)
                {
                    // Objects are created with an ignored LayoutElement and a zero-alpha
                    // CanvasGroup. The first show removes both, and since Destroy finishes only
                    // after the frame, the layout and alpha are restored first so the chat is
                    // visible and laid out at once.
                    LayoutElement layoutElement = chatObject.Value.GetComponent<LayoutElement>();
                    if (layoutElement != null)
                    {
                        layoutElement.ignoreLayout = false;
                        GameObject.Destroy(layoutElement);
                    }

                    CanvasGroup canvasGroup = chatObject.Value.GetComponent<CanvasGroup>();
                    if (canvasGroup != null)
                    {
                        canvasGroup.alpha = 1;
                        GameObject.Destroy(canvasGroup);
                    }
                }
            }

            Chat chat = Cosmos.GetInstance().GetChat(chatId);

            _chatHeader.SetIncomingChatUI(chat.IsIncomingChat);
            _chatHeader.SetDateLabel(chat.Date);

            ShowCallHeaderInterface();
            // Sides are relative to direction: for an incoming call the incoming side is the left
            // bubble.
            CallMessageTopEntry incomingSide = GetTopBubble(chatId, chat.IsIncomingChat);
            CallMessageTopEntry outgoingSide = GetTopBubble(chatId, !chat.IsIncomingChat);
            outgoingSide.ShowActiveLabel(!chat.HasEnded);
            incomingSide.ShowActiveLabel(!chat.HasEnded);

            // A call whose sequence has not started yet gets its outgoing side faded in.
            if (!chat.WasSequenceStarted)
            {
                StartCoroutine(outgoingSide.FadeToActiveRoutine(true));
            }

            if (!chat.HasEnded)
            {
                // A live call ticks both time labels each second; a non-live one shows the
                // archived text on the outgoing side only.
                if (ApplicationManager.Listener.IsCallLive(chatId))
                {
                    outgoingSide.UpdateTimeStamp(true, chatId);
                    incomingSide.UpdateTimeStamp(true, chatId);
                }
                else
                {
                    outgoingSide.SetArchivedTimeStamp();
                }
            }

            SetScrollbarToTop();
        }

        public void HideCurrentChat()
        {
            if (_chatObjects == null)
            {
                return;
            }
            foreach (KeyValuePair<string, GameObject> chatObject in _chatObjects)
            {
                chatObject.Value.SetActive(false);
            }
        }


        public void ShowCallHeaderInterface()
        {
            _chatHeader.Show();
            _chatHeader.HideBottom();
        }

        public void UpdateSessionInProgressLabel(string chatId, bool isInProgress)
        {
            // Fetches by side (left = true) rather than by direction; both bubbles fade to the
            // same state and stop their timers.
            CallMessageTopEntry incomingTopEntry = GetTopBubble(chatId, true);
            CallMessageTopEntry outgoingTopEntry = GetTopBubble(chatId, false);

            StartCoroutine(incomingTopEntry.FadeToActiveRoutine(isInProgress));
            StartCoroutine(outgoingTopEntry.FadeToActiveRoutine(isInProgress));

            incomingTopEntry.UpdateTimeStamp(false, chatId);
            outgoingTopEntry.UpdateTimeStamp(false, chatId);
        }



        public void CreateEmptyChatObject(string chatId, bool isIncomingCommunication)
        {
            if (_chatObjects == null)
            {
                _chatObjects = new Dictionary<string, GameObject>();
            }

            GameObject chatObject = null;

            // Repeated calls for an id already present do nothing, which also keeps the Add calls
            // below from meeting duplicate keys.
            if (!_chatObjects.TryGetValue(chatId, out chatObject))
            {
                chatObject = Instantiate(_chatPrefab);

                //left top bubble
                CreateTopBubble(chatId, chatObject.transform, true);

                //right top bubble
                CreateTopBubble(chatId, chatObject.transform, false);

                //to make sure non existing informations are non existent
                ShowTopBubbleOnSide(chatId, !isIncomingCommunication);

                chatObject.name = chatId;
                chatObject.transform.SetParent(_chatParent.transform, false);
                chatObject.SetActive(false);

                // Hidden introduction state, removed again by the first ShowChat.
                LayoutElement layoutElement = chatObject.AddComponent<LayoutElement>();
                layoutElement.ignoreLayout = true;

                CanvasGroup canvasGroup = chatObject.AddComponent<CanvasGroup>();
                canvasGroup.alpha = 0;
                
                _chatObjects.Add(chatId, chatObject);

                //adding the call header related to this call
                _callHeaders.Add(chatId, chatObject.GetComponentsInChildren<CallHeader>(true)[0]);

                DocumentCreator.CreateChat(chatObject, chatId, true);
            }
        }

        public void SetCallParameter(string chatId, string fromSpeakerId, List<string> _toRecipients)
        {
            // Throws if CreateEmptyChatObject was not called for this id.
            CallHeader callHeader = _callHeaders[chatId];

            callHeader.SetFromParticipant(fromSpeakerId);
            callHeader.SetToParticipants(_toRecipients);
            callHeader.SetChannelOwnerPhoneNumber("0-123456-789 TODO");
        }

        private void SetBubbleBackgroundColor(ChatMessageEntry entry, bool chatMessageLeftSided, string speaker,
            List<string> to)
        {
            if (chatMessageLeftSided)
            {
                // The colour follows the speaker's position in the recipient list: the second
                // recipient takes the second colour. Speakers not in the list, or past the end of
                // the colour array, keep the prefab colour and a message is logged.
                int index = GetChatSpeakerIndex(speaker, to);
                if (index != -1 && _leftBubbleBackgroundColors.Length > index)
                {
                    entry._bubbleBackground.color = _leftBubbleBackgroundColors[index];
                }
                else
                {
                    Debug.Log(this + ": there are not enough colors for the chat bubbles backgrounds set " +
                              "or the speaker wasn't found in all chat speakers.");
                }
            }
            else
            {
                //so far all right bubbles have the same color
            }
        }

        /// <summary>
        /// Linear search returning the first match, or -1; for example "b" in ["a", "b", "b"] gives
        /// 1.
        /// </summary>
        private int GetChatSpeakerIndex(string speaker, List<string> allChatSpeakerExceptOwner)
        {
            for (int i = 0; i < allChatSpeakerExceptOwner.Count; i++)
            {
                if (speaker == allChatSpeakerExceptOwner[i])
                {
                    return i;
                }
            }

            return -1;
        }

        private void SaveLatestProtocolMessage(string chatId, ChatMessageEntry entry)
        {
            ChatMessageEntry latestEntry = null;
            // Ensures the key exists and then overwrites it, so the net effect is storing the
            // newest entry.
            if (!_lastBubblesInChat.TryGetValue(chatId, out latestEntry))
            {
                _lastBubblesInChat.Add(chatId, latestEntry);
            }

            _lastBubblesInChat[chatId] = entry;
        }

        private void SaveLatestProtocolLine(string chatId, GameObject line)
        {
            GameObject latestLine = null;
            if (!_lastLinesInChat.TryGetValue(chatId, out latestLine))
            {
                _lastLinesInChat.Add(chatId, latestLine);
            }

            _lastLinesInChat[chatId] = line;
        }

        /// <summary>
        /// Both speaker checks compare with the last protocol bubble regardless of side, and return
        /// false for a chat with no bubble yet.
        /// </summary>
        private bool IsSameSpeakerAsLastMessage(string chatId, ChatMessageEntry currentMessage)
        {
            ChatMessageEntry latestMessage = GetLatestMessage(chatId);

            if (latestMessage == null)
            {
                return false;
            }

            return latestMessage._speaker == currentMessage._speaker;
        }

        private bool IsSameSpeakerAsLastRightMessage(string chatId, ChatMessageEntry currentMessage)
        {
            ChatMessageEntry latestMessage = GetLatestMessage(chatId);

            if (latestMessage == null)
            {
                return false;
            }

            return latestMessage._speaker == currentMessage._speaker;
        }

        private bool IsOnSameSideAsLastMessage(string chatId, ChatMessageEntry currentMessage)
        {
            ChatMessageEntry latestMessage = GetLatestMessage(chatId);

            if (latestMessage == null)
            {
                return false;
            }

            return latestMessage._isOnLeftSide == currentMessage._isOnLeftSide;
        }

        private ChatMessageEntry GetLatestMessage(string chatId)
        {
            if (_lastBubblesInChat == null)
            {
                return null;
            }

            ChatMessageEntry latestMessage = null;
            if (!_lastBubblesInChat.TryGetValue(chatId, out latestMessage))
            {
                return null;
            }

            return latestMessage;
        }

        private GameObject GetLatestLine(string chatId)
        {
            if (_lastLinesInChat == null)
            {
                return null;
            }

            GameObject latestLine = null;
            if (!_lastLinesInChat.TryGetValue(chatId, out latestLine))
            {
                return null;
            }

            return latestLine;
        }

        /// <summary>
        /// Coroutine for one spoken line. With noDelay the side switch, highlighting and animation
        /// are skipped and the line goes straight into the protocol. Fast-forward and save-game
        /// loading skip the animation as well.
        /// </summary>
        public IEnumerator CreateDelayedPhoneCallMessage(string chatId, string voiceOverId, string messageVOId, string speaker, string text,
            bool chatMessageLeftSided, bool updateScrollbar, bool noDelay, List<string> to, float voDurationMod)
        {
            GameObject chatObject = null;

            if (!_chatObjects.TryGetValue(chatId, out chatObject))
            {
                Debug.LogWarning("CreateChatMessage: trying to add a message to a non-existing chat.");
                yield break;
            }

            if (!noDelay)
            {
                ShowTopBubbleOnSide(chatId, chatMessageLeftSided);
            }

            CallMessageTopEntry chatMessage = GetTopBubble(chatId, chatMessageLeftSided);
            // Read once here and used both for the archived label and for the generic protocol
            // timestamp.
            bool isLive = ApplicationManager.Listener.IsCallLive(chatId);
            
            if (!isLive)
            {
                chatMessage.SetArchivedTimeStamp();
            }

            chatMessage._speakerNameLabel.text = NameResolver.Instance.GetKnownName(speaker, null, NameOccurrence.DocumentType.Telephone);

            chatMessage._speaker = speaker;
            chatMessage._portrait.sprite =
                ChatBookmarkPresenter.GetSprite(speaker, Listener.CommunicationType.Call, true, false);
            // Undoes any tint left by a fade to inactive.
            chatMessage._portrait.color = Color.white;

            chatMessage._isOnLeftSide = chatMessageLeftSided;

            if (!noDelay)
            {
                FlowOptions flowOptions = FlowFSMController.GetInstance().GetCurrentFlowOptions();
                if (!flowOptions._fastForwardMode && !SaveGameManager.Instance.UpdatingGameFromSaveGame)
                {
                    HighlightSpeakingParticipant(chatId, speaker, chatMessageLeftSided, true);
                    
                    float voClipLength = CallVoiceOverController.Instance.PlayCallVoiceOver(voiceOverId, chatId);
                    // A zero-length clip means there is no voice-over, so the text animation alone
                    // sets the pace and runs to its end.
                    if (voClipLength == 0)
                    {
                        yield return StartCoroutine(AnimatePhoneCallText(text, chatMessage._messageLabel, chatObject, messageVOId));
                    }
                    else
                    {
                        // With a clip, the text runs alongside the audio and is cut off once the
                        // clip time plus voDurationMod has passed. The protocol copy still
                        // receives the full text.
                        Coroutine wordAnimation = StartCoroutine(AnimatePhoneCallText(text, chatMessage._messageLabel, chatObject, messageVOId));
                        yield return new WaitForSecondsVoiceOverTime(voClipLength + voDurationMod);
                        StopCoroutine(wordAnimation);
                    }

                    AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerNewChatMessage, false, 1);
                    HighlightSpeakingParticipant(chatId, speaker, chatMessageLeftSided, false);
                }
            }

            // Speaker index among recipients, used by the protocol bubble to pick its colour.
            int rightBubbleColorIndex = GetChatSpeakerIndex(speaker, to);

            // The protocol bubble shows "earlier" when the line was inserted without delay or the
            // call is not live.
            AddBubbleToProtocol(chatId, chatMessage, chatObject.transform, text, rightBubbleColorIndex, noDelay || isLive == false);
        }

        private void HighlightSpeakingParticipant(string chatId, string speakerId, bool chatMessageLeftSided, bool show)
        {
            //from side speaking
            if (chatMessageLeftSided)
            {
                // The from side highlights or unhighlights the given speaker; the to side
                // highlights one participant but, when hiding, clears all of them.
                _callHeaders[chatId].ShowFromSpeakingHighlight(speakerId, show);
            }
            //to side speaking
            else
            {
                if (show)
                {
                    _callHeaders[chatId].ShowToParticipantSpeakingHighlight(speakerId);
                }
                else
                {
                    _callHeaders[chatId].HideAllToParticipantSpeakingHighlight();
                }
            }
        }

        private void ShowTopBubbleOnSide(string chatId, bool isNewChatMessageLeftSided)
        {
            // Exactly one of the two top bubbles is visible afterwards.
            GetTopBubble(chatId, isNewChatMessageLeftSided).gameObject.SetActive(true);
            GetTopBubble(chatId, !isNewChatMessageLeftSided).gameObject.SetActive(false);
        }

        private void CreateTopBubble(string chatId, Transform parent, bool chatMessageLeftSided)
        {
            CallMessageTopEntry entry = null;
            if (chatMessageLeftSided)
            {
                GameObject bubbleObject = Instantiate(_bubbleTopLeft);
                // Only the first CallMessageTopEntry in the instantiated prefab is registered and
                // reparented.
                entry = bubbleObject.GetComponentsInChildren<CallMessageTopEntry>(true)[0];

                _leftTopBubbles.Add(chatId, entry);
            }
            else
            {
                GameObject bubbleObject = Instantiate(_bubbleTopRight);
                entry = bubbleObject.GetComponentsInChildren<CallMessageTopEntry>(true)[0];

                _rightTopBubbles.Add(chatId, entry);
            }

            entry.transform.SetParent(parent, false);
            // Since the left bubble is created first, the right bubble ends up at index 0 and the
            // left one at index 1.
            entry.transform.SetAsFirstSibling();
        }

        private CallMessageTopEntry GetTopBubble(string chatId, bool isChatMessageLeftSided)
        {
            // Throws for an id that CreateEmptyChatObject has not registered.
            return isChatMessageLeftSided ? _leftTopBubbles[chatId] : _rightTopBubbles[chatId];
        }

        private void AddBubbleToProtocol(string chatId, ChatMessageEntry entry, Transform chatObject,
            string textWithMarkup, int rightBubbleColorIndex, bool useGenericTimestamp)
        {
            CreateProtocolMessage(chatId, entry, chatObject, textWithMarkup, rightBubbleColorIndex, useGenericTimestamp);

            // While loading from a save the top bubble keeps its contents; otherwise it is emptied
            // for the next line.
            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                RemoveBubbleContents(entry);
            }
        }

        //this method creates a copy of the given chat message
        private void CreateProtocolMessage(string chatId, ChatMessageEntry topEntry, Transform chatObject,
            string textWithMarkup, int rightBubbleColorIndex, bool useGenericTimestamp)
        {
            GameObject bubbleBottom = topEntry._isOnLeftSide ? _bubbleBottomLeft : _bubbleBottomRight;
            GameObject entry = Instantiate(bubbleBottom);

            entry.transform.SetParent(chatObject);
            entry.transform.localPosition = Vector3.zero;
            // Each new bubble goes to child index 3, pushing older bubbles down, so the newest
            // line is listed first.
            entry.transform.SetSiblingIndex(3);
            entry.transform.localScale = Vector3.one;

            ChatMessageEntry messageEntry = entry.GetComponentsInChildren<ChatMessageEntry>(true)[0];

            CopyBubbleContents(messageEntry, topEntry);

            if (SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                // Loaded lines never get an elapsed time, because the starting time from the
                // loaded session is not meaningful.
                messageEntry._timeLabel.text = "earlier";
            }
            else
            {
                messageEntry._timeLabel.text = useGenericTimestamp ? "earlier" : GetTimeText(chatId);
            }

            messageEntry._messageLabel.text = textWithMarkup;

            // Read before SaveLatestProtocolMessage at the end, so this is the previous bubble, or
            // null for the first line.
            ChatMessageEntry latestEntry = GetLatestMessage(chatId);

            bool isSpeakerSame = IsSameSpeakerAsLastMessage(chatId, messageEntry);

            if (latestEntry != null)
            {
                // The separator goes to index 4, directly below the new bubble at 3, so it sits
                // between the new and the previous line; the small variant marks a repeat speaker.
                CreateLineHorizontal(chatId, chatObject, isSpeakerSame);
            }

            // Right-sided bubbles take their colour from the same array, indexed by speaker
            // position; out-of-range or unknown speakers keep the prefab colour.
            if (!messageEntry._isOnLeftSide && rightBubbleColorIndex != -1 &&
                _leftBubbleBackgroundColors.Length > rightBubbleColorIndex)
            {
                messageEntry._bubbleBackground.color = _leftBubbleBackgroundColors[rightBubbleColorIndex];
            }

            // special comment treatment for multiple comments aligned
            if (isSpeakerSame)
            {
                if (messageEntry._isOnLeftSide)
                {
                    // Left-side merge: the previous bubble loses its portrait and gains spacing.
                    // The new bubble's portrait is pinned top-left at (20, -20) outside the
                    // layout.
                    latestEntry._additionalYSpacing.SetActive(true);
                    latestEntry._additionalYSpacing.GetComponentsInChildren<LayoutElement>(true)[0].minHeight = 0;

                    latestEntry._portrait.transform.parent.gameObject.SetActive(false);

                    RectTransform rect = messageEntry._portrait.transform.parent as RectTransform;
                    rect.anchorMin = new Vector2(0, 1);
                    rect.anchorMax = new Vector2(0, 1);
                    rect.localPosition = new Vector2(20, -20);

                    messageEntry._layoutElement.ignoreLayout = true;

                    messageEntry._additionalYSpacing.SetActive(true);

                    // This is the separator created just above, since CreateLineHorizontal ran
                    // first. It is indented by 220 and widened to 1680 (1120 + 560).
                    GameObject latestLine = GetLatestLine(chatId);
                    latestLine.GetComponentsInChildren<HorizontalLayoutGroup>(true)[0].padding.left = 220;

                    latestLine.GetComponentsInChildren<LayoutElement>(true)[0].preferredWidth = 1120 + 560;
                }
                else
                {
                    // Right-side merge: the gap between the two bubbles is closed and the earlier
                    // portrait hidden.
                    RemoveGapBetweenChatMessages(latestEntry, messageEntry);
                    latestEntry._portrait.gameObject.SetActive(false);
                    latestEntry._layoutElement.minHeight = 0;
                    messageEntry._layoutElement.minHeight = 0;
                }
            }

            // The markup is parsed into a paragraph and rendered under the message label's parent,
            // alongside the raw markup text set above.
            List<TextContent> textContents = FileImportTools.ParseXmlTextContents(textWithMarkup);
            TextParagraph textParagrapgh = new TextParagraph();
            textParagrapgh.AddTextContents(textContents);

            FileImportTools.PopulateTextAndImages(new List<IInteractiveElement>() {textParagrapgh},
                messageEntry._messageLabel.transform.parent.gameObject, false, true, string.Empty, true);

            SaveLatestProtocolMessage(chatId, messageEntry);
        }

        private void RemoveGapBetweenChatMessages(ChatMessageEntry precedingEntry, ChatMessageEntry entry)
        {
            // Only the first LayoutGroup found in each entry is changed: the earlier one loses its
            // top padding and the new one gets −4 bottom padding.
            LayoutGroup group =
                precedingEntry.GetComponentsInChildren<LayoutGroup>(true)[0];
            group.padding.top = 0;

            group = entry.GetComponentsInChildren<LayoutGroup>(true)[0];
            group.padding.bottom = -4;
        }

        private void CreateLineHorizontal(string chatId, Transform parent, bool small)
        {
            GameObject newLineObject = Instantiate(small ? _lineHorizontalSmall : _lineHorizontal);
            newLineObject.transform.SetParent(parent);
            newLineObject.transform.SetSiblingIndex(4);
            newLineObject.transform.localScale = Vector3.one;

            SaveLatestProtocolLine(chatId, newLineObject);
        }

        private void CopyBubbleContents(ChatMessageEntry to, ChatMessageEntry from)
        {
            to._isOnLeftSide = from._isOnLeftSide;

            to._portrait.sprite = from._portrait.sprite;

            to._speaker = from._speaker;
            // Registers the copied portrait and name with their managers so later updates to the
            // speaker reach the protocol bubble too.
            PortraitManager.GetInstance().RegisterPortraitToBeUpdated(to._speaker, to._portrait);
            NameResolver.Instance.RegisterAndUpdateName(to._speakerNameLabel, from._speaker,
                NameOccurrence.DocumentType.Telephone);
        }

        private void RemoveBubbleContents(ChatMessageEntry entry)
        {
            entry._portrait.sprite = null;

            entry._speakerNameLabel.text = string.Empty;

            entry._messageLabel.text = string.Empty;
        }

        /// <summary>
        /// Appends words to whatever the label already holds, which RemoveBubbleContents leaves
        /// empty between lines.
        /// </summary>
        private IEnumerator AnimatePhoneCallText(string text, TMPro.TextMeshProUGUI textComponent, GameObject chatObject, string messageId)
        {
            List<TextContent> _textContents = FileImportTools.ParseXmlTextContents(text);
            TextParagraph paragraph = new TextParagraph();
            paragraph.AddTextContents(_textContents);

            // Text wrapped in square brackets is shown at once and held for 0.9 s instead of being
            // animated.
            if (paragraph.RawText.StartsWith("[") && paragraph.RawText.EndsWith("]"))
            {
                textComponent.text = paragraph.RawText;
                yield return new WaitForSeconds(0.9f);
                yield break;                
            }
            
            string[] words = paragraph.RawText.Split(' ');

            float timeElapsed = 0;
            float delay = .1f;

            for (int i = 0; i < words.Length; i++)
            {
                bool hasTiming = false;
                // Voice-over timings are offsets from the start of the line. Subtracting the time
                // already waited turns them into per-word waits: timings 0.5 and 1.2 give waits of
                // 0.5 and 0.7.
                delay = VoiceOverTimings.GetTiming(messageId, i, out hasTiming);
                if (hasTiming)
                {
                    delay -= timeElapsed; 
                }
                else
                {
                    // Without timing the first word appears at once; later words wait by length,
                    // so "hello" waits 5 × 0.02 = 0.1 s.
                    delay = i == 0 ? 0 : words[i].Length * _delayPerGlyphInSpokenWord;
                }
                yield return new WaitForSeconds(delay);
                textComponent.text = textComponent.text + words[i] + " ";

                // Forces an immediate layout so the bubble grows as each word is added.
                Canvas.ForceUpdateCanvases();

                if (hasTiming)
                {
                    timeElapsed += delay;
                }
                else
                {
                    yield return new WaitForSeconds(_delayBetweenSpokenWords);
                }
            }

            // Closing pause before the caller moves the line to the protocol.
            yield return new WaitForSeconds(.6f);
        }

        private void SetScrollbarToTop()
        {
            (_chatParent.transform as RectTransform).localPosition = Vector3.zero;
        }

        private bool IsScrolledToTop()
        {
            // Any y offset below 1 counts as scrolled to the top.
            return (_chatParent.transform as RectTransform).localPosition.y < 1f;
        }

        public void ShowOrwellOfflineOverlay(bool show)
        {
            _noConnectionToOrwellOverlay.ShowOverlay(show);
        }

        public void AddStartingTime(string chatId, float time)
        {
            // A second starting time for the same id is logged and ignored, so the first one is
            // kept.
            if (_startingTimes.ContainsKey(chatId))
            {
                Debug.LogError("\n starting time for chat already contains: " + chatId);
            }
            else
            {
                _startingTimes.Add(chatId, time);
            }
        }

        public string GetTimeText(string chatId)
        {
            // Throws if AddStartingTime was not called for this id.
            float timeInSeconds = Time.time - _startingTimes[chatId];
            System.TimeSpan t = System.TimeSpan.FromSeconds(timeInSeconds);
            // Minutes and seconds only, so hours wrap: 75 s gives "01:15" and 3725 s gives
            // "02:05".
            return string.Format("{0:D2}:{1:D2}",
                t.Minutes,
                t.Seconds);
        }
    }
}
