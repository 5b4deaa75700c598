/*
 * Chat-session bookmark that stores its visited state in the save game under the Listener app and
 * shows either an incoming or an outgoing icon. It can pulse its background while a session is in
 * progress. After StartInProgressAnimation(true), Update blends the background between the normal
 * and pulsating colors each frame. Passing false stops the pulse and restores the normal color at
 * once. MarkAsUpToDate adds a reset of label, icon and background colors on top of the base
 * outline toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Orwell.Applications;
using Orwell.Saving;

public class ChatBookmark : Bookmark
{
    public Color _normalBackgroundColor;
    public Image _backgroundImage;
    public TextMeshProUGUI _dateLabel;
    public TextMeshProUGUI _sessionLabel;
    public TextMeshProUGUI _participantsLabel;

    public Image _incomingImage;
    public Image _outgoingImage;

    public Color _pulsatingBackgroundColor = Color.gray;
    private bool _colorPulsatingBackground = false;

    protected override void SaveBookmarkAsVisited()
    {
        // The session id is the link id after its first colon, so "listener:abc" gives "abc". With
        // no colon, IndexOf returns -1 and the whole id is used.
        SaveGameManager.Instance.UpdateSessionBookmarkVisitedState(_link._documentLinkId.Substring(_link._documentLinkId.IndexOf(":") + 1), App.AppType.Listener, true);
    }

    public override void MarkAsUpToDate(bool upToDate)
    {
        base.MarkAsUpToDate(upToDate);

        // Colors and background are reset only when up to date, so a running pulse or highlight
        // and the new entry's colors are kept for entries that are still new.
        if (upToDate)
        {
            _dateLabel.color = _fontColorNotNew;
            _sessionLabel.color = _fontColorNotNew;
            _participantsLabel.color = _fontColorNotNew;
            _backgroundImage.color = _normalBackgroundColor;
            _incomingImage.color = _incomingOutcomingIconColorNotNew;
            _outgoingImage.color = _incomingOutcomingIconColorNotNew;
        }
    }

    public void SetIncomingImage(bool incoming)
    {
        // Exactly one of the two direction icons is visible at a time.
        _incomingImage.enabled = incoming;
        _outgoingImage.enabled = !incoming;
    }

    public void StartInProgressAnimation(bool running)
    {
        // Update reads this flag every frame. Stopping also resets the color, so the background
        // does not stay frozen mid-blend.
        _colorPulsatingBackground = running;

        if (!running)
        {
            SetBackgroundColor(_normalBackgroundColor);
        }
    }

    private void SetBackgroundColor(Color color)
    {
        _backgroundImage.color = color;
    }

    private void Update()
    {
        if (_colorPulsatingBackground)
        {
            // PingPong(Time.time, 1) moves the blend factor 0 to 1 and back over two seconds. For
            // example, at t=0.5 and at t=1.5 the factor is 0.5, giving the midpoint color.
            SetBackgroundColor(Color.Lerp(_normalBackgroundColor, _pulsatingBackgroundColor, Mathf.PingPong(Time.time, 1)));
        }
    }
}
