using System.Collections.Generic;
using Orwell.Documents;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Presents chats: one chat object per chat id, its bubbles appended in the order they are
    /// written, owner's messages on the left.
    /// </summary>
    public class ChatPresenter : SimpleWindowPresenter
    {
        public GameObject _chatParent;
        public GameObject _chatPrefab;

        public GameObject _bubbleLeft;
        public GameObject _bubbleRight;

        public ChatHeader _chatHeader;

        /// <summary>
        /// Right bubbles are coloured by the speaker's position among the recipients.
        /// </summary>
        public Color[] _rightBubbleBackgroundColors;

        public OverlayController _noConnectionOverlay;

        private Dictionary<string, GameObject> _chatObjects = new Dictionary<string, GameObject>();

        public void ShowChat(string chatId)
        {
            foreach (KeyValuePair<string, GameObject> chatObject in _chatObjects)
            {
                chatObject.Value.SetActive(chatObject.Key == chatId);
            }

            Chat chat = Cosmos.GetInstance().GetChat(chatId);
            _chatHeader.Show();
            _chatHeader.SetIncomingChatUI(chat.IsIncomingChat);
            _chatHeader.SetDateLabel(chat.Date);
            _chatHeader.SetSessionInProgressLabel(!chat.HasEnded);
        }

        public void HideCurrentChat()
        {
            foreach (GameObject chatObject in _chatObjects.Values)
            {
                chatObject.SetActive(false);
            }
        }

        /// <summary>
        /// Creates the chat object and its Chat document once per id.
        /// </summary>
        public void CreateEmptyChatObject(string chatId)
        {
            if (_chatObjects.ContainsKey(chatId))
            {
                return;
            }

            GameObject chatObject = Instantiate(_chatPrefab);
            chatObject.name = chatId;
            chatObject.transform.SetParent(_chatParent.transform, false);
            chatObject.SetActive(false);
            _chatObjects.Add(chatId, chatObject);

            DocumentCreator.CreateChat(chatObject, chatId, false);
        }

        /// <summary>
        /// Messages of the current day tick from "just now", earlier days show their date, and
        /// replayed ones read "earlier".
        /// </summary>
        public ChatMessageEntry CreateChatMessage(string chatId, string speaker, string text, bool isLeftSided, bool updateScrollbar,
            bool showBorder, List<string> recipients, int dayIndex)
        {
            GameObject bubble = Instantiate(isLeftSided ? _bubbleLeft : _bubbleRight);
            bubble.transform.SetParent(_chatObjects[chatId].transform, false);
            bubble.transform.SetAsLastSibling();

            ChatMessageEntry entry = bubble.GetComponentsInChildren<ChatMessageEntry>(true)[0];
            entry._speaker = speaker;
            entry._isOnLeftSide = isLeftSided;
            entry._portrait.sprite = ChatBookmarkPresenter.GetSprite(speaker, Listener.CommunicationType.Chat, true);
            PortraitManager.GetInstance().RegisterPortraitToBeUpdated(speaker, entry._portrait);
            NameResolver.Instance.RegisterAndUpdateName(entry._speakerNameLabel, speaker, NameOccurrence.DocumentType.Chat);

            int colorIndex = recipients.IndexOf(speaker);
            if (!isLeftSided && colorIndex != -1 && colorIndex < _rightBubbleBackgroundColors.Length)
            {
                entry._bubbleBackground.color = _rightBubbleBackgroundColors[colorIndex];
            }

            SetMessageText(entry, text, showBorder);

            ChatBubbleTimeStamp timeStamp = bubble.GetComponentsInChildren<ChatBubbleTimeStamp>(true)[0];
            if (dayIndex != ApplicationManager.DateTool.DateIndex)
            {
                timeStamp.DayIndex = dayIndex;
            }
            timeStamp.SetTimeStamp(SaveGameManager.Instance.UpdatingGameFromSaveGame);

            if (updateScrollbar)
            {
                ScrollRectToTarget(entry.transform as RectTransform);
            }

            return entry;
        }

        /// <summary>
        /// The border (an Outline on the bubble) marks a message whose text is final.
        /// </summary>
        public void SetMessageText(ChatMessageEntry entry, string text, bool showBorder)
        {
            entry._messageLabel.text = text;

            Outline border = entry._bubbleBackground.GetComponent<Outline>();
            if (border != null)
            {
                border.enabled = showBorder;
            }
        }

        public void StopDynamicBubblePadding(GameObject bubble)
        {
            foreach (SetDynamicLeftPadding padding in bubble.GetComponentsInChildren<SetDynamicLeftPadding>(true))
            {
                padding.DeleteAfterNextUpdate();
            }
        }

        /// <summary>
        /// Links and chunk boxes need the laid-out text, so they are drawn after the next update.
        /// </summary>
        public void DrawChunkBoxesDelayed(GameObject bubble, string textWithMarkup)
        {
            DelayedChunkBoxDrawing drawing = bubble.AddComponent<DelayedChunkBoxDrawing>();
            drawing._textfield = bubble.GetComponentsInChildren<ChatMessageEntry>(true)[0]._messageLabel;
            drawing.DrawBoxesAfterNextUpdate(textWithMarkup);
        }

        public void UpdateSessionInProgressLabel(bool isInProgress)
        {
            _chatHeader.SetSessionInProgressLabel(isInProgress);
        }

        public void ShowOrwellOfflineOverlay(bool show)
        {
            _noConnectionOverlay.ShowOverlay(show);
        }
    }
}
