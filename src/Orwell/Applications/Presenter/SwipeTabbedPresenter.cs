/*
 * Slides the row of tab canvases under _tabs so the chosen tab is in view, after the base class
 * has shown it. A new request stops any running swipe, which then starts again from wherever _tabs
 * stopped.
 */
using System.Collections;
using UnityEngine;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Tabbed app window whose tab canvases sit side by side under _tabs; showing a tab swipes
    /// _tabs sideways until that tab is in view.
    /// </summary>
    public class SwipeTabbedPresenter : TabbedWindowPresenter
    {
        public Transform _tabs;

        public float _swipeDuration = 0.25f;

        private Coroutine _swipe;

        public override void ShowTabContent(int tabIndex, bool updateScrollbar = true, bool forceResetScrollbar = false)
        {
            base.ShowTabContent(tabIndex, updateScrollbar, forceResetScrollbar);

            // An index at or past the canvas count gets no swipe.
            if (tabIndex >= _tabCanvases.Count)
            {
                return;
            }

            if (_swipe != null)
            {
                StopCoroutine(_swipe);
            }
            // A tab canvas at local x 800 moves _tabs to x -800, which puts that tab at the
            // origin.
            _swipe = StartCoroutine(Swipe(-_tabCanvases[tabIndex].localPosition.x));
        }

        private IEnumerator Swipe(float targetX)
        {
            Vector3 start = _tabs.localPosition;
            Vector3 end = new Vector3(targetX, start.y, start.z);
            // Unscaled time keeps the swipe running even when Time.timeScale is zero.
            for (float time = 0; time < _swipeDuration; time += Time.unscaledDeltaTime)
            {
                _tabs.localPosition = Vector3.Lerp(start, end, time / _swipeDuration);
                yield return null;
            }
            // The last loop step stays below 1, so this snaps _tabs exactly onto the target.
            _tabs.localPosition = end;
            _swipe = null;
        }
    }
}
