using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Window that shows or hides its canvas; a tabbed subclass gets tab requests passed on to its
    /// tab logic.
    /// </summary>
    public class SimpleWindowPresenter : WindowPresenter
    {
        /// <summary>
        /// The window's content: shown and hidden with the window, moved to the origin when the
        /// scrollbar is reset.
        /// </summary>
        public Transform _canvas;

        protected override void CheckSanity()
        {
            if (_canvas == null)
            {
                Debug.LogWarning(this + ": no canvas set.");
            }
        }

        /// <summary>
        /// A tabbed window also shows its selected tab.
        /// </summary>
        public override void ShowTabContent()
        {
            _canvas.gameObject.SetActive(true);

            TabbedWindowPresenter tabbedPresenter = this as TabbedWindowPresenter;
            if (tabbedPresenter != null)
            {
                tabbedPresenter.ShowTabContent(tabbedPresenter._currentTabIndex, false, false);
            }
        }

        /// <summary>
        /// What the tab buttons call: a tabbed window switches to the tab, a simple one just shows.
        /// </summary>
        public override void ShowTabContent(int tabID)
        {
            TabbedWindowPresenter tabbedPresenter = this as TabbedWindowPresenter;
            if (tabbedPresenter == null)
            {
                ShowTabContent();
                return;
            }

            tabbedPresenter.ShowTabContent(tabID, true, false);
            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemTabOpen);
        }

        public override void Hide()
        {
            _canvas.gameObject.SetActive(false);
        }

        public override void RemoveFromUI()
        {
            Hide();
        }

        /// <summary>
        /// Scrolls the target's scroll view, if it has one, so the target is at its top, unless it
        /// is in view already; waits two frames so freshly opened content is laid out first.
        /// </summary>
        public void ScrollRectToTarget(RectTransform target)
        {
            StartCoroutine(ScrollToTarget(target));
        }

        private IEnumerator ScrollToTarget(RectTransform target)
        {
            yield return null;
            yield return null;

            ScrollRect scrollRect = target.GetComponentInParent<ScrollRect>();
            if (scrollRect == null)
            {
                yield break;
            }

            RectTransform content = scrollRect.content;
            float viewHeight = (scrollRect.transform as RectTransform).sizeDelta.y;
            float targetY = -content.InverseTransformPoint(target.position).y;

            if (targetY < content.anchoredPosition.y || targetY > content.anchoredPosition.y + viewHeight)
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, targetY);
            }
        }
    }
}
