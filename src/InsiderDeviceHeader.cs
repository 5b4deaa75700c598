/*
 * Switches a device header between an online and an offline look and shows a new-content badge.
 * SetNotificationIcon stores whether something is new, and ShowOfflineUI reads that stored flag to
 * pick which offline overlay and which badge to show.
 */
using TMPro;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Device header for document browser list.
/// </summary>
public class InsiderDeviceHeader : MonoBehaviour
{
    public TextMeshProUGUI _nameLabel;
    public Image _bgOnline;
    public Image _bgOnlineNewNotification;
    public Image _bgOffline;
    public GameObject _offlineOverlay;
    public GameObject _offlineOverlayNewNotification;
    public Image _newNotificationsOnline;
    public Image _newNotificationsOffline;
    public Image _arrowImageCollapsed;
    public Image _arrowImageExpanded;
    public Button _toggleExpandButton;

    public static readonly Color DEVICE_LABEL_FONT_COLOR_OFFLINE = Color.white;
    public static readonly Color DEVICE_LABEL_FONT_COLOR_ONLINE = Color.white;

    /// <summary>
    /// Only SetNotificationIcon sets this flag, and ShowOfflineUI uses its last value, so the order
    /// of calls between the two decides which overlay appears.
    /// </summary>
    [SerializeField]
    private bool _deviceHasSomethingNewInDocuments = false;

    public void ShowOfflineUI(bool offline)
    {
        // Going online turns both online backgrounds on; a later SetNotificationIcon call with
        // isOnline true keeps just one of them.
        this._bgOnline.enabled = !offline;
        this._bgOnlineNewNotification.enabled = !offline;
        this._bgOffline.enabled = offline;

        // When there is new content, the notification overlay replaces the plain one while
        // offline.
        if (_deviceHasSomethingNewInDocuments)
        {
            this._newNotificationsOnline.enabled = !offline;
            this._newNotificationsOffline.enabled = offline;
            this._offlineOverlayNewNotification.SetActive(offline);
            this._offlineOverlay.SetActive(false);
        }
        else
        {
            this._offlineOverlay.SetActive(offline);
            this._offlineOverlayNewNotification.SetActive(false);
        }

        // Both constants are white, so the label and arrows are white in either state.
        this._arrowImageCollapsed.color = offline ? DEVICE_LABEL_FONT_COLOR_OFFLINE : DEVICE_LABEL_FONT_COLOR_ONLINE;
        this._arrowImageExpanded.color = offline ? DEVICE_LABEL_FONT_COLOR_OFFLINE : DEVICE_LABEL_FONT_COLOR_ONLINE;
        this._nameLabel.color = offline ? DEVICE_LABEL_FONT_COLOR_OFFLINE : DEVICE_LABEL_FONT_COLOR_ONLINE;
    }

    public void SetNotificationIcon(bool somethingNew, bool isOnline)
    {
        _deviceHasSomethingNewInDocuments = somethingNew;
        // When offline, only the overlays and the offline badge change; the online backgrounds
        // keep whatever ShowOfflineUI last set.
        if (isOnline)
        {
            this._bgOnline.enabled = !somethingNew;
            this._bgOnlineNewNotification.enabled = somethingNew;
            this._newNotificationsOnline.enabled = somethingNew;
            this._newNotificationsOffline.enabled = false;
        }
        else
        {
            this._offlineOverlay.gameObject.SetActive(!somethingNew);
            this._offlineOverlayNewNotification.gameObject.SetActive(somethingNew);
            this._newNotificationsOffline.enabled = somethingNew;
            this._newNotificationsOnline.enabled = false;
        }
    }
}
