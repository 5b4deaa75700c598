/*
 * Runs a window whose tabs are matched by index across parallel lists: a button, a content canvas,
 * and optionally a header, a border Image, an extra UI object and a stored height. Awake activates
 * every canvas. Start wires each button to ShowTabContent, leaves only the current header visible
 * and, unless _dontDisableTabsOnStart is set, hides all canvases; with that flag the hiding is
 * deferred to the first ShowTabContent call. Switching tabs swaps header, canvas and border, stops
 * the button's notification animation, resizes this RectTransform to the stored height, clamps it
 * inside the parent ScrollRect and resets the scrollbar.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Orwell.Applications.Presenter.Animations;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Orwell.Applications.Presenter;


namespace Orwell.Applications.Presenter
{

    [System.Serializable]
    public class TabbedWindowPresenter : SimpleWindowPresenter
    {

        public List<Transform> _tabHeader;

        public List<Transform> _tabCanvases;

        public List<Button> _tabButtons;

        public GameObject[] _additionalTabUIObjects;

        public List<Image> _tabButtonBorders;

        public bool _dontDisableTabsOnStart;
        /// <summary>
        /// Makes the deferred hide in ShowTabContent happen at most once.
        /// </summary>
        bool _alreadyClosedAllTabContents = false;

        /// <summary>
        /// Heights by tab index; used only when its count equals the canvas count.
        /// </summary>
        [SerializeField]
        List<float> _tabCanvasesHeight;

        public List<float> TabCanvasesHeight {
            set { _tabCanvasesHeight = value; }
        }
  
        public Scrollbar _scrollbar;
        
        /// <summary>
        /// Stays false until the first tab switch, so the same-index check in ShowTabContent cannot
        /// skip the very first call.
        /// </summary>
        bool _isAnyTabContentShown = false;
        public int _currentTabIndex;
        
        public void AddCanvas(Transform c)
        {
            if(_tabCanvases == null)
                _tabCanvases = new List<Transform>();

            _tabCanvases.Add(c);
        }
        
        /// <summary>
        /// Logs an error when buttons outnumber canvases, because a click on such a button targets
        /// a canvas index that does not exist.
        /// </summary>
        public void AddButton(Button b)
        {
            if(_tabButtons == null)
                _tabButtons = new List<Button>();
            
            _tabButtons.Add(b);

            if (_tabButtons.Count > _tabCanvases.Count)
                Debug.LogError(this.name + ": There are more tab buttons than canvases for a tabbed window presenter, this will lead to errors.");
        }

        /// <summary>
        /// Compares only the index, so it returns true for the default index even before any tab
        /// has been shown.
        /// </summary>
        public bool IsOpened(int tabIndex)
        {
            return tabIndex == _currentTabIndex;
        }

        void Awake()
        {
			// Canvases are switched on here, before Start, and Start then hides them, so each one
			// is active for at least that span.
			SetAllTabsActive();
		}

        protected void Start()
        {
            HookupButtonEvents(ShowTabContent);
            HideAllButCurrentTabHeader();

			if(!_dontDisableTabsOnStart)
				HideAllTabContents();
        }

        public delegate void ButtonEvent(int tabindex);
        public void HookupButtonEvents(ButtonEvent e)
        {
            if (_tabButtons == null)
                return;

            for(int i = 0; i < _tabButtons.Count; i++)
            {
                // A C# for loop shares one variable across iterations; copying it gives each
                // closure its own index, otherwise every button would report the final value of i.
                int local_i = i;
                _tabButtons[i].onClick.AddListener(() =>
                {
                    e(local_i);
                });
            }
        }
        public override void ShowTabContent()
        {
            base.ShowTabContent();
        }

        public virtual void ShowTabContent(int tabIndex, bool updateScrollbar = true, bool forceResetScrollbar = false)
        {
            if (forceResetScrollbar)
                ResetScrollbarPosition();

			// With _dontDisableTabsOnStart, Start left every canvas active; the first switch hides
			// all but the current one.
			if(_dontDisableTabsOnStart && !_alreadyClosedAllTabContents)
			{
				HideAllButCurrentTabContents(false);

				//once, already hidden all bypassed tabs
				_alreadyClosedAllTabContents = true;
			}

			// Ignores re-selecting the tab that is already open, so its scroll position and
			// animation state are kept.
			if(_isAnyTabContentShown && _currentTabIndex == tabIndex)
			{
				Debug.LogWarning("SKIPPING ShowTabContent, tab already opened");
				return;	
			}

            // The old tab is hidden before _currentTabIndex changes, since these helpers act on
            // whatever index is current.
            HideCurrentTabHeader();
            HideCurrentTabContent();
            ShowCurrentTabBorder(false);

            _currentTabIndex = tabIndex;
            ShowCurrentTabHeader();
            ShowCurrentTabContent();
            ShowCurrentTabBorder(true);

            // Opening a tab clears any notification animation on its button.
            StopTabButtonAnimation(_currentTabIndex);

            // Resizing must come before clamping, because the clamp reads the new height.
            AdjustCanvasHeightToCurrentContent();
            ClampContentPosition();

            if (updateScrollbar)
                ResetScrollbarPosition();

            _isAnyTabContentShown = true;
        }

        void ShowCurrentTabContent()
        {
            // Indexes past the canvas list are ignored, which lets buttons without a canvas switch
            // tabs without throwing.
            if (_currentTabIndex < _tabCanvases.Count)
                _tabCanvases[_currentTabIndex].gameObject.SetActive(true);
        }

        void HideCurrentTabContent()
        {
            if (_currentTabIndex < _tabCanvases.Count)
                _tabCanvases[_currentTabIndex].gameObject.SetActive(false);
        }

        void HideAllTabContents()
        {
            for (int i = 0; i < _tabCanvases.Count; ++i)
            {
                _tabCanvases[i].gameObject.SetActive(false);
            }
        }

        void ShowCurrentTabHeader()
        {
            if (_tabHeader == null)
                return;

            if (_currentTabIndex >= _tabHeader.Count)
                return;

            _tabHeader[_currentTabIndex].gameObject.SetActive(true);
        }

        void HideCurrentTabHeader()
        {
            if (_tabHeader == null)
                return;

            if (_currentTabIndex >= _tabHeader.Count)
                return;

            _tabHeader[_currentTabIndex].gameObject.SetActive(false);
        }

        /// <summary>
        /// Out-of-range indexes and empty slots in _tabButtonBorders are skipped, so borders may be
        /// assigned for only some tabs.
        /// </summary>
        void ShowCurrentTabBorder(bool b)
        {
            if (_currentTabIndex >= _tabButtonBorders.Count)
                return;

            if (_tabButtonBorders[_currentTabIndex] == null)
                return;

            _tabButtonBorders[_currentTabIndex].enabled = b;
        }

        public void PlayTabButtonAnimation(int tabIndex)
        {
            ToolIconAnimator animator = GetAnimator(tabIndex);
            if (animator == null)
                return;

            animator.PlayNotificationAnimation();
        }

        public void StopTabButtonAnimation(int tabIndex)
        {
            ToolIconAnimator animator = GetAnimator(tabIndex);
            if (animator == null)
                return;

            
            animator.StopNotificationAnimation();
        }

        /// <summary>
        /// Returns null when the index is beyond the buttons or the button has no ToolIconAnimator,
        /// and both callers then do nothing.
        /// </summary>
        ToolIconAnimator GetAnimator(int tabIndex)
        {
            if (tabIndex >= _tabButtons.Count)
                return null;

			ToolIconAnimator animator = _tabButtons[tabIndex].gameObject.GetComponent<ToolIconAnimator>();
            if(animator == null)
            {
                Debug.Log(this + ": Couldn't get animator, because there is no image attached.");
                return null;
            }

            return animator;
        }

        public void UpdateTabButtonText(int tabIndex, string caption)
        {
            // Passing true includes inactive children; the first Text found gets the caption.
            _tabButtons[tabIndex].GetComponentsInChildren<Text>(true)[0].text = caption;
        }

        public void UpdateTabButtonChildImage(int tabIndex, Sprite sprite)
        {
            if (tabIndex >= _tabButtons.Count)
            {
                Debug.Log(this + ": Couldn't update tab button image, tabIndex >= count of actual buttons.");
                return;
            }

            // GetComponentsInChildren also returns components on the button object itself, so
            // index 1 skips the first Image found, which is the button's own when it has one.
            Image[] images = _tabButtons[tabIndex].GetComponentsInChildren<Image>();

            if (images != null && images.Length > 1)
                images[1].sprite = sprite;
            else
                Debug.LogWarning(this + ": Trying to update a tab button child image, but no such found as child of : " + _tabButtons[tabIndex]);
        }

        public void SetAllTabsActive()
        {
            for (int i = 0; i < _tabCanvases.Count; ++i)
            {
                _tabCanvases[i].gameObject.SetActive(true);
            }
        }

        void HideAllButCurrentTabContents(bool dontDisableTabs)
        {
            if (!dontDisableTabs)
            {
                HideAllTabContents();
            }
            ShowCurrentTabContent();
        }

        void HideAllButCurrentTabHeader()
        {
            if (_tabHeader == null)
                return;

            for (int i = 0; i < _tabHeader.Count; ++i)
            {
                _tabHeader[i].gameObject.SetActive(false);
            }
            ShowCurrentTabHeader();
        }

        /// <summary>
        /// Hides the button together with the extra UI object at the same index, when one is
        /// present.
        /// </summary>
        public void HideTabButton(int tabIndex)
        {
            if (tabIndex >= _tabButtons.Count)
            {
                Debug.Log(this + ": Couldn't hide tab, tabIndex >= count of actual tabs.");
                return;
            }

            _tabButtons[tabIndex].gameObject.SetActive(false);
            if (_additionalTabUIObjects != null && _additionalTabUIObjects.Length > tabIndex && _additionalTabUIObjects[tabIndex] != null)
                _additionalTabUIObjects[tabIndex].SetActive(false);
        }

        public void ShowTabButton(int tabIndex)
        {
            if (tabIndex >= _tabButtons.Count)
            {
                Debug.Log(this + ": Couldn't show tab, tabIndex >= count of actual tabs.");
                return;
            }

            _tabButtons[tabIndex].gameObject.SetActive(true);

            if (_additionalTabUIObjects != null && _additionalTabUIObjects.Length > tabIndex && _additionalTabUIObjects[tabIndex] != null)
                _additionalTabUIObjects[tabIndex].SetActive(true);
        }

        public void ResetScrollbarPosition()
        {
            if (_scrollbar == null)
                return;

            // _canvas is inherited from SimpleWindowPresenter; its local and anchored positions
            // are zeroed before the scrollbar value is set to 1.
            _canvas.localPosition = Vector3.zero;
            _canvas.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            _scrollbar.value = 1;
        }

        /// <summary>
        /// Example: three canvases with heights [800, 1200, 500] and tab 1 open set this
        /// RectTransform's height to 1200 while its width stays unchanged.
        /// </summary>
        public void AdjustCanvasHeightToCurrentContent()
        {
            if (_tabCanvasesHeight == null)
                return;

            if (_tabCanvases.Count != _tabCanvasesHeight.Count)
                return;

            if (_tabCanvasesHeight.Count <= _currentTabIndex)
                return;

            RectTransform rt = transform as RectTransform;
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, _tabCanvasesHeight[_currentTabIndex]);

        }

        public void UpdateCurrentlyOpenedContentHeight()
        {
            if (_currentTabIndex >= _tabCanvases.Count)
                return;

			// Example: if GetSmallestYInChildren returns -900, the new height is Abs(-900 - 120) =
			// 1020.
			float newHeight = Mathf.Abs(FileImportTools.GetSmallestYInChildren(_tabCanvases[_currentTabIndex])-120);

            Debug.LogError("updating height of current website: " + _tabCanvases[_currentTabIndex].gameObject.name);
            Debug.LogError("new doc height with transcript enabled is: " + newHeight);

            // Updates the stored entry first, so the Adjust call below applies it right away.
            _tabCanvasesHeight[_currentTabIndex] = newHeight;


            AdjustCanvasHeightToCurrentContent();
        }

        /// <summary>
        /// Returns 0 when no heights are stored; since max starts at 0, negative entries never win.
        /// </summary>
        public float GetMaxCanvasHeight()
        {
            if (_tabCanvasesHeight == null)
                return 0;

            float max = 0;
            for(int i = 0; i < _tabCanvasesHeight.Count; ++i)
            {
                if (_tabCanvasesHeight[i] > max)
                    max = _tabCanvasesHeight[i];
            }

            return max;
        }

        //prevents scrollbar from scrolling too far up, which causes a blank space in between canvas header and content
        public void ClampContentPosition()
        {
            ScrollRect sr = GetComponentInParent<ScrollRect>();
            if (sr == null)
                return;

            RectTransform contentTransform = transform as RectTransform;

            // Example: viewport 600 high, content 1000 high, content at y 500: 500 + 600 > 1000,
            // so y becomes 400, the largest value that keeps the content filling the viewport.
            float scrollerHeight = (sr.transform as RectTransform).sizeDelta.y;
            float contentHeight = contentTransform.sizeDelta.y;
            float contentY = contentTransform.anchoredPosition.y;
            if (contentY + scrollerHeight > contentHeight)
            {
                float clampedY = contentHeight - scrollerHeight;
                contentTransform.anchoredPosition = new Vector2(contentTransform.anchoredPosition.x, clampedY);
            }
        }


        protected override void CheckSanity()
        {
            base.CheckSanity();
        }
    }
}
