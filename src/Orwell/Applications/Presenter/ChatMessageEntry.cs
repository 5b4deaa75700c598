using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// One chat or call bubble: speaker, portrait, text and time.
    /// </summary>
    public class ChatMessageEntry : MonoBehaviour
    {
        public Image _portrait;
        public Image _bubbleBackground;

        public string _speaker;

        public TextMeshProUGUI _speakerNameLabel;
        public TextMeshProUGUI _messageLabel;
        public TextMeshProUGUI _timeLabel;

        public bool _isOnLeftSide;

        /// <summary>
        /// Spacing shown when the next bubble comes from the same speaker.
        /// </summary>
        public GameObject _additionalYSpacing;

        public LayoutElement _layoutElement;
    }
}
