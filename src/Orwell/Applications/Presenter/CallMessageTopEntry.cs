/*
 * Drives the top bubble of a call, which holds the line currently being spoken.
 * FadeToActiveRoutine blends the background and icon colours between their active and inactive
 * settings over one second. Only after the blend does it switch the label and the timestamp
 * colour. While a call is live, UpdateTimeStamp starts a one-second loop that copies the
 * presenter's elapsed call time into the time label. The _updateTimeStamp flag starts that loop,
 * and clearing it (directly or through SetArchivedTimeStamp) makes the loop end at its next tick.
 */
using System.Collections;
using Orwell.Documents;
using UnityEngine;
using UnityEngine.UI;


namespace Orwell.Applications.Presenter
{
    public class CallMessageTopEntry : ChatMessageEntry
    {
        private static readonly float FADE_DURATION = 1.0f;

        public Image _background;
        public Image _icon;

        public TMPro.TextMeshProUGUI _activeLabel;
        public TMPro.TextMeshProUGUI _inactiveLabel;

        private static readonly string ARCHIVED_TIME_STAMP_TEXT = "recorded earlier";

        /// <summary>
        /// Shared on/off switch read by the refresh loop on each tick.
        /// </summary>
        public bool _updateTimeStamp;

        public Color _activeBackgroundColor;
        public Color _inactiveBackgroundColor = Color.white;

        public Color _activeIconColor = new Color(139 / 255f, 187 / 255f, 210 / 255f);
        public Color _inactiveIconColor = Color.white;

        public Color _activeTimestampColor = new Color(110 / 255f, 170 / 255f, 200 / 255f);
        public Color _inactiveTimestampColor = Color.white;

        public IEnumerator FadeToActiveRoutine(bool toActive)
        {
            float elapsedTime = 0;
            // The blend always starts from the configured opposite colour, not the colour
            // currently shown, so the colours jump to that end first.
            Color currentBackgroundColor = toActive ? _inactiveBackgroundColor : _activeBackgroundColor;
            Color currentIconColor = toActive ? _inactiveIconColor : _activeIconColor;

            Color targetBackgroundColor = toActive ? _activeBackgroundColor : _inactiveBackgroundColor;
            Color targetIconColor = toActive ? _activeIconColor : _inactiveIconColor;

            while (elapsedTime < FADE_DURATION)
            {
                elapsedTime += Time.deltaTime;

                // The fraction exceeds 1 on the last frame (for example 1.016 after 61 frames at
                // 60 fps), and Color.Lerp clamps it to the target.
                Color backgroundColor = Color.Lerp(currentBackgroundColor, targetBackgroundColor,
                    elapsedTime / FADE_DURATION);
                Color iconColor = Color.Lerp(currentIconColor, targetIconColor, elapsedTime / FADE_DURATION);

                _background.color = backgroundColor;
                _icon.color = iconColor;

                // The portrait is tinted only when fading out; the presenter resets it to white
                // when a new line is assigned.
                if (!toActive)
                {
                    _portrait.color = backgroundColor;
                }

                yield return null;
            }

            // Labels and timestamp colour change only once the fade completes.
            ShowActiveLabel(toActive);
            SetTimeStampColor(toActive);
        }

        public void ShowActiveLabel(bool showActive)
        {
            _activeLabel.gameObject.SetActive(showActive);
            _inactiveLabel.gameObject.SetActive(!showActive);
        }

        private void SetTimeStampColor(bool active)
        {
            _timeLabel.color = active ? _activeTimestampColor : _inactiveTimestampColor;
        }

        public void UpdateTimeStamp(bool update, string chatId)
        {
            if (update)
            {
                // A loop is started only on a false-to-true change, so repeated true calls do not
                // stack loops.
                if (!_updateTimeStamp)
                {
                    _updateTimeStamp = true;
                    ApplicationManager.Listener.StartCoroutine(UpdateTopBubbleTimeStamp(chatId));
                }
            }
            else
            {
                _updateTimeStamp = false;
            }
        }

        public void SetArchivedTimeStamp()
        {
            _updateTimeStamp = false;
            _timeLabel.text = ARCHIVED_TIME_STAMP_TEXT;
        }

        /// <summary>
        /// Each tick waits a second and, if still enabled, writes the elapsed time (mm:ss) and
        /// schedules itself again on the Listener.
        /// </summary>
        private IEnumerator UpdateTopBubbleTimeStamp(string chatId)
        {
            yield return new WaitForSeconds(1.0f);

            if (_updateTimeStamp)
            {
                _timeLabel.text = ApplicationManager.Listener.CallPresenter.GetTimeText(chatId);
                ApplicationManager.Listener.StartCoroutine(UpdateTopBubbleTimeStamp(chatId));
            }
        }
    }
}
