/*
 * Controls the header above a chat. It shows or hides the whole interface and marks the direction,
 * enabling either the incoming or the outgoing arrow and label, never both. It also sets the date
 * text and toggles the session labels. Show always turns both session labels on, so a caller
 * wanting neither, like the call view, must call HideBottom afterwards. SetSessionInProgressLabel
 * instead leaves exactly one of the two session labels visible.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Orwell.Applications.Presenter
{
    public class ChatHeader : MonoBehaviour
    {
        public GameObject _interfaceObject;

        public Image _incomingArrow;
        public Image _outgoingArrow;
        
        public TMPro.TextMeshProUGUI _incomingLabel;
        public TMPro.TextMeshProUGUI _outgoingLabel;
        public TMPro.TextMeshProUGUI _dateLabel;

        public TMPro.TextMeshProUGUI _sessionInProgressLabel;
        public TMPro.TextMeshProUGUI _sessionEndedLabel;
        
        public void Show()
        {
            _interfaceObject.SetActive(true);
            ShowBottom();
        }

        public void Hide()
        {
            _interfaceObject.SetActive(false);
        }

        public void HideBottom()
        {
            _sessionInProgressLabel.gameObject.SetActive(false);
            _sessionEndedLabel.gameObject.SetActive(false);
        }

        void ShowBottom()
        {
            _sessionInProgressLabel.gameObject.SetActive(true);
            _sessionEndedLabel.gameObject.SetActive(true);
        }

        public void SetIncomingChatUI(bool isIncoming)
        {
            // Toggles the components' enabled flags rather than their objects, so hidden elements
            // remain active in the hierarchy.
            _incomingArrow.enabled = isIncoming;
            _incomingLabel.enabled = isIncoming;
            _outgoingArrow.enabled = !isIncoming;
            _outgoingLabel.enabled = !isIncoming;
        }

        public void SetDateLabel(string dateText)
        {
            _dateLabel.text = dateText;
        }

        public void SetSessionInProgressLabel(bool isInProgress)
        {
            _sessionInProgressLabel.gameObject.SetActive(isInProgress);
            _sessionEndedLabel.gameObject.SetActive(!isInProgress);
        }

        public void SetUIType(Listener.CommunicationType type)
        {
            switch (type)
            {
                case Listener.CommunicationType.Call:
                    break;
                case Listener.CommunicationType.Mail:
                    break;
                case Listener.CommunicationType.Chat:
                    break;
            }
        }
    }
}
