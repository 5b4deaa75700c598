using UnityEngine;
using Orwell.Applications.Presenter;
using Orwell.Applications.Presenter.Animations;

namespace Orwell.Applications
{
    /// <summary>
    /// Base of the desktop apps: one window on the left or right screen side, opened and closed
    /// by ApplicationManager, with an optional desktop icon that shows notifications.
    /// </summary>
    public abstract class App : MonoBehaviour
    {
        /// <summary>
        /// Stored as int in save games, so the order must not change.
        /// </summary>
        public enum AppType
        {
            Reader,
            Profile,
            Listener,
            Insider,
            Influencer,
            Empty
        }

        public enum WindowTarget
        {
            Left,
            Right
        }

        public enum Tab
        {
            Bookmarks,
            Content
        }

        public AppType Type { get; protected set; }

        public WindowTarget Window { get; protected set; }

        /// <summary>
        /// Locked apps can't be opened; ApplicationManager.UnlockApplication unlocks them.
        /// </summary>
        public bool IsUnlocked;

        /// <summary>
        /// Desktop icon of this app; scenes without icons leave it empty.
        /// </summary>
        public ApplicationButton _appIconPresenter;

        protected WindowPresenter _appPresenter;

        /// <summary>
        /// Set when a notification arrives while the app is locked; Unlock shows it.
        /// </summary>
        protected bool _hasNotificationBeforeUnlocking;

        protected bool _currentlyOpened;

        protected abstract void SetAppType();

        protected abstract void SetWindowTarget();

        public abstract void ResetApp();

        public abstract void SetOrwellServerConnection(bool isOnline);

        /// <summary>
        /// The app window is the SwipeTabbedPresenter where there is one, else the app's only
        /// WindowPresenter.
        /// </summary>
        protected virtual void Awake()
        {
            SetAppType();
            SetWindowTarget();

            _appPresenter = GetComponent<SwipeTabbedPresenter>();
            if (_appPresenter == null)
            {
                _appPresenter = GetComponent<WindowPresenter>();
            }
        }

        /// <summary>
        /// Locked apps start without their desktop icon.
        /// </summary>
        protected virtual void Start()
        {
            if (HasIconPresenter() && !IsUnlocked)
            {
                _appIconPresenter.gameObject.SetActive(false);
            }
        }

        public virtual void Open()
        {
            _currentlyOpened = true;
            _appPresenter.ShowTabContent();

            ToolIconAnimator animator = GetIconAnimator();
            if (animator != null)
            {
                animator.StopNotificationAnimation();
            }

            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemAppOpen);
        }

        public virtual void Close()
        {
            _currentlyOpened = false;
            _appPresenter.Hide();
        }

        /// <summary>
        /// Shows the icon with the notification that arrived while the app was locked, or without
        /// any.
        /// </summary>
        public virtual void Unlock()
        {
            IsUnlocked = true;

            if (HasIconPresenter())
            {
                _appIconPresenter.gameObject.SetActive(true);
                if (_hasNotificationBeforeUnlocking)
                {
                    _appIconPresenter.ShowNotificationIcon();
                }
                else
                {
                    _appIconPresenter.HideNotificationIcon();
                }
            }

            _hasNotificationBeforeUnlocking = false;
        }

        public void OpenTab(Tab tab)
        {
            _appPresenter.ShowTabContent((int)tab);
        }

        /// <summary>
        /// Draws attention to the icon of a newly unlocked app.
        /// </summary>
        public void ShowAppIcon()
        {
            if (!HasIconPresenter())
            {
                return;
            }

            _appIconPresenter.gameObject.SetActive(true);

            ToolIconAnimator animator = GetIconAnimator();
            if (animator != null)
            {
                animator.PlayBlazeAnimation();
            }
        }

        public virtual bool DocumentOrPersonCurrentlyVisible(Orwell.Documents.Document document, Person person)
        {
            return false;
        }

        /// <summary>
        /// Stops what the player is reading or hearing: document music and the chunk popup.
        /// </summary>
        public void StopAllInteraction()
        {
            AtmoController.GetInstance().StopCurrentDocumentMusic();
            ApplicationManager.ChunkInfoWindowTool.CloseWindow();
        }

        /// <summary>
        /// Takes window and icon off the desktop, without changing which app ApplicationManager
        /// holds open.
        /// </summary>
        public void RemoveFromUI()
        {
            _appPresenter.RemoveFromUI();

            if (HasIconPresenter())
            {
                _appIconPresenter.gameObject.SetActive(false);
            }
        }

        protected bool HasIconPresenter()
        {
            return _appIconPresenter != null;
        }

        /// <summary>
        /// Shows the first tab and hides the other tab buttons until their content is opened again.
        /// </summary>
        protected void CloseAllButFirstTab()
        {
            TabbedWindowPresenter tabbedPresenter = _appPresenter as TabbedWindowPresenter;
            tabbedPresenter.ShowTabContent(0, true, true);

            for (int i = 1; i < tabbedPresenter._tabButtons.Count; i++)
            {
                tabbedPresenter.HideTabButton(i);
            }
        }

        /// <summary>
        /// Animates the tab button unless that tab is in view, and the icon while the app is closed.
        /// </summary>
        protected void PlayNewEventInTabAndIconAnimation(int tabIndex)
        {
            TabbedWindowPresenter tabbedPresenter = _appPresenter as TabbedWindowPresenter;
            if (tabbedPresenter != null && !(_currentlyOpened && tabbedPresenter.IsOpened(tabIndex)))
            {
                tabbedPresenter.PlayTabButtonAnimation(tabIndex);
            }

            ToolIconAnimator animator = GetIconAnimator();
            if (animator != null && !_currentlyOpened)
            {
                animator.PlayNotificationAnimation();
            }
        }

        private ToolIconAnimator GetIconAnimator()
        {
            return HasIconPresenter() ? _appIconPresenter.GetComponent<ToolIconAnimator>() : null;
        }
    }
}
