/*
 * A Unity bookmark entry for an Insider document that shows three text labels, a document-type
 * icon and notification images, and has an online and an offline look. SetBookmarkOnlineStatus
 * disables the link and button when offline, greys the labels and moves each notification image's
 * visibility into a parallel offline image. The Show* methods then write to whichever image set
 * _deviceIsOnline selects. Visits are recorded in the save game under the Insider app type.
 */
using Orwell.Applications;
using Orwell.Applications.Presenter;
using Orwell.Documents;
using Orwell.Saving;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InsiderDocumentBookmark : Bookmark
{
    public TextMeshProUGUI _labelLeft;
    public TextMeshProUGUI _labelMiddle;
    public TextMeshProUGUI _labelRight;

    public Image _documentTypeImage;

    public Image _ignoredChunkImageOffline;
    public Image _unprocessedChunkImageOffline;
    public Image _undiscoveredChunkImageOffline;
    public Image _undiscoveredVerticalLineOffline;

    private static readonly Color DOCUMENT_ICON_COLOR_ONLINE = Color.white;
    private static readonly Color DOCUMENT_ICON_COLOR_OFFLINE = Color.white;

    /// <summary>
    /// Light grey label colour used while offline; online labels take the colour from
    /// InsiderDeviceHeader.
    /// </summary>
    private static readonly Color LABEL_FONT_COLOR_OFFLINE = new Color(0.85098039215686f, 0.85098039215686f, 0.85098039215686f);

    /// <summary>
    /// Starts true, so the online image set is the active one until SetBookmarkOnlineStatus(false)
    /// is called.
    /// </summary>
    private bool _deviceIsOnline = true;

    protected override void SaveBookmarkAsVisited()
    {
        // The document id is everything after the first colon, e.g. "dev:doc7" gives "doc7". With
        // no colon, IndexOf returns -1 and Substring(0) keeps the whole id.
        int colonIndex = _link._documentLinkId.IndexOf(":");
        string documentId = _link._documentLinkId.Substring(colonIndex + 1);
        SaveGameManager.Instance.UpdateSessionBookmarkVisitedState(documentId, App.AppType.Insider, true);
    }

    public void SetBookmarkOnlineStatus(bool toOnline)
    {
        _link.Disabled = !toOnline;
        _button.interactable = toOnline;

        // Update the text manually
        if (_deviceIsOnline != toOnline)
        {
            // The swap runs only on a real change. Running it again in the same state would copy
            // the already hidden images over the shown ones and lose their visibility.
            SetTextFontColor(toOnline);
            SwitchNotificationIconColors(toOnline);
        }
        // The icon colour is set on every call, even when the state is unchanged.
        SetDocumentIconColor(toOnline);

        // This is stored after the swap so that later Show* calls go to the image set that now
        // holds the visibility.
        _deviceIsOnline = toOnline;
    }

    private void SetDocumentIconColor(bool toOnline)
    {
        _documentTypeImage.color = toOnline ? DOCUMENT_ICON_COLOR_ONLINE : DOCUMENT_ICON_COLOR_OFFLINE;
    }

    public void SetDocumentIcon(InsiderDocument.InsiderDocumentType documentType, InsiderDevice.DeviceType deviceType)
    {
        InsiderDocumentBookmarkPresenter.SetDocumentIcon(_documentTypeImage, documentType, deviceType);
    }

    private void SetTextFontColor(bool toOnline)
    {
        _labelLeft.color = toOnline ? InsiderDeviceHeader.DEVICE_LABEL_FONT_COLOR_ONLINE : LABEL_FONT_COLOR_OFFLINE;
        _labelMiddle.color = toOnline ? InsiderDeviceHeader.DEVICE_LABEL_FONT_COLOR_ONLINE : LABEL_FONT_COLOR_OFFLINE;
        _labelRight.color = toOnline ? InsiderDeviceHeader.DEVICE_LABEL_FONT_COLOR_ONLINE : LABEL_FONT_COLOR_OFFLINE;
    }

    private void SwitchNotificationIconColors(bool toOnline)
    {
        // Each online image takes its offline twin's enabled state and the twin is hidden, so at
        // most one image of each pair shows.
        if (toOnline)
        {
            _ignoredChunkImage.enabled = _ignoredChunkImageOffline.enabled;
            _ignoredChunkImageOffline.enabled = false;

            _unprocessedChunkImage.enabled = _unprocessedChunkImageOffline.enabled;
            _unprocessedChunkImageOffline.enabled = false;

            _undiscoveredChunkImage.enabled = _undiscoveredChunkImageOffline.enabled;
            _undiscoveredChunkImageOffline.enabled = false;

            _undiscoveredVerticalLine.enabled = _undiscoveredVerticalLineOffline.enabled;
            _undiscoveredVerticalLineOffline.enabled = false;
        }
        else
        {
            _ignoredChunkImageOffline.enabled = _ignoredChunkImage.enabled;
            _ignoredChunkImage.enabled = false;

            _unprocessedChunkImageOffline.enabled = _unprocessedChunkImage.enabled;
            _unprocessedChunkImage.enabled = false;

            _undiscoveredChunkImageOffline.enabled = _undiscoveredChunkImage.enabled;
            _undiscoveredChunkImage.enabled = false;

            _undiscoveredVerticalLineOffline.enabled = _undiscoveredVerticalLine.enabled;
            _undiscoveredVerticalLine.enabled = false;

        }
    }

    public override void ShowIgnoredChunkImage(bool visible)
    {
        // This writes to the active set only. The inactive image stays hidden until the next swap
        // carries this value over.
        if (_deviceIsOnline)
        {
            _ignoredChunkImage.enabled = visible;
        }
        else
        {
            _ignoredChunkImageOffline.enabled = visible;
        }
    }

    public void ShowEncryptionImage(bool visible)
    {
        // There is a single encryption image that is shown the same way online and offline.
        _encryptedDocumentImage.enabled = visible;
    }

    public override void ShowUnprocessedChunkImage(bool visible)
    {
        if (_deviceIsOnline)
        {
            _unprocessedChunkImage.enabled = visible;
        }
        else
        {
            _unprocessedChunkImageOffline.enabled = visible;
        }
    }

    public override void ShowUndiscoveredChunkImage(bool visible)
    {
        // The vertical line always follows the undiscovered chunk image in both sets.
        if (_deviceIsOnline)
        {
            _undiscoveredChunkImage.enabled = visible;
            _undiscoveredVerticalLine.enabled = visible;
        }
        else
        {
            _undiscoveredChunkImageOffline.enabled = visible;
            _undiscoveredVerticalLineOffline.enabled = visible;
        }
    }

    public void SetLabelTexts(string left, string middle, string right)
    {
        // This sets only the text; label colours are handled by SetTextFontColor.
        _labelLeft.text = left;
        _labelMiddle.text = middle;
        _labelRight.text = right;
    }

}
