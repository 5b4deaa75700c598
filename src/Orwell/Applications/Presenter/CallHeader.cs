/*
 * The caller's label and every called person's label are registered with NameResolver as telephone
 * names, and the caller's portrait with PortraitManager. Called persons' labels are kept by person
 * id so speaking highlights can find them. The caller's single label is recoloured directly.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Participants above a call transcript: the caller, one label per called person and the
    /// channel owner's number; whoever speaks is highlighted.
    /// </summary>
    public class CallHeader : MonoBehaviour
    {
        public TextMeshProUGUI _fromLabel;
        public Image _fromPortrait;

        /// <summary>
        /// Copied once per called person under _toParent.
        /// </summary>
        public TextMeshProUGUI _toLabelPrefab;
        public Transform _toParent;

        public TextMeshProUGUI _phoneNumberLabel;

        public Color _speakingColor = Color.white;
        public Color _silentColor = Color.grey;

        /// <summary>
        /// Keyed by person id. A repeated id creates another label, and only the last one stays
        /// here to be highlighted.
        /// </summary>
        private Dictionary<string, TextMeshProUGUI> _toLabels = new Dictionary<string, TextMeshProUGUI>();

        public void SetFromParticipant(string personId)
        {
            NameResolver.Instance.RegisterAndUpdateName(_fromLabel, personId, NameOccurrence.DocumentType.Telephone);
            _fromPortrait.sprite = PortraitManager.GetPortrait(personId);
            PortraitManager.GetInstance().RegisterPortraitToBeUpdated(personId, _fromPortrait);
        }

        /// <summary>
        /// Appends to the labels from earlier calls. Each new label starts in the silent colour.
        /// </summary>
        public void SetToParticipants(List<string> personIds)
        {
            foreach (string personId in personIds)
            {
                TextMeshProUGUI label = Instantiate(_toLabelPrefab, _toParent);
                // The copy is shown whatever the prefab's active state is.
                label.gameObject.SetActive(true);
                label.color = _silentColor;
                NameResolver.Instance.RegisterAndUpdateName(label, personId, NameOccurrence.DocumentType.Telephone);
                _toLabels[personId] = label;
            }
        }

        public void SetChannelOwnerPhoneNumber(string phoneNumber)
        {
            _phoneNumberLabel.text = phoneNumber;
        }

        public void ShowFromSpeakingHighlight(string personId, bool show)
        {
            // Only show picks the colour; there is a single caller label.
            _fromLabel.color = show ? _speakingColor : _silentColor;
        }

        public void ShowToParticipantSpeakingHighlight(string personId)
        {
            TextMeshProUGUI label;
            // An unknown id changes nothing, and other labels keep their colour, so moving a
            // highlight needs HideAllToParticipantSpeakingHighlight first.
            if (_toLabels.TryGetValue(personId, out label))
            {
                label.color = _speakingColor;
            }
        }

        public void HideAllToParticipantSpeakingHighlight()
        {
            foreach (TextMeshProUGUI label in _toLabels.Values)
            {
                label.color = _silentColor;
            }
        }
    }
}
