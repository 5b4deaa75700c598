using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Desktop icon of an app: a click opens the app of _type, a badge tells of news in it.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ApplicationButton : MonoBehaviour
    {
        public App.AppType _type;

        public GameObject _notificationIcon;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => ApplicationManager.GetInstance().OpenApplication(this));
        }

        public void ShowNotificationIcon()
        {
            _notificationIcon.SetActive(true);
        }

        public void HideNotificationIcon()
        {
            _notificationIcon.SetActive(false);
        }
    }
}
