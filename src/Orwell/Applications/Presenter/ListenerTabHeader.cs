using UnityEngine;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Names the Listener's communication tab (tab 1) after the kind of communication shown in it.
    /// </summary>
    [RequireComponent(typeof(SwipeTabbedPresenter))]
    public class ListenerTabHeader : MonoBehaviour
    {
        public Sprite _chatIcon;
        public Sprite _mailIcon;
        public Sprite _callIcon;

        public void SetDocumentIconAndText(Listener.CommunicationType type)
        {
            TabbedWindowPresenter tabbedPresenter = GetComponent<SwipeTabbedPresenter>();
            tabbedPresenter.UpdateTabButtonText(1, type.ToString());
            tabbedPresenter.UpdateTabButtonChildImage(1, type == Listener.CommunicationType.Chat ? _chatIcon : type == Listener.CommunicationType.Mail ? _mailIcon : _callIcon);
        }
    }
}
