using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Reader bookmark group of one online presence; its websites' bookmarks go under
    /// _websiteParent, which collapses.
    /// </summary>
    public class OnlinePresenceBookmark : MonoBehaviour
    {
        public TextMeshProUGUI _caption;

        public Image _icon;

        public Transform _websiteParent;

        public Image _notificationIcon;

        /// <summary>
        /// Tells that a website of the presence has undiscovered chunks or unvisited links.
        /// </summary>
        public void SetNotificationIcon(bool show)
        {
            _notificationIcon.enabled = show;
        }
    }
}
