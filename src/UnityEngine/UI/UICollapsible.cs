/*
 * Animates a UI section open and closed. A Toggle on the same object drives OnValueChanged, which
 * calls TransitionToState to tween the FlowLayoutGroup's vertical spacing and this RectTransform's
 * Y scale between collapsed and expanded targets while fading the child graphics. Two tween
 * runners animate those values side by side, and their callbacks write each step back through
 * SetChangeSpacing and SetChangeScaling. Update forces a layout rebuild every frame while the
 * shared _isTweening flag is set. Awake must run first, because it caches the RectTransform,
 * layout and toggle that the other methods rely on.
 */
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(UnityEngine.UI.Extensions.FlowLayoutGroup))]
    public class UICollapsible : MonoBehaviour
    {
        /// <summary>
        /// The state last requested; OnValidate applies it instantly in the editor, and ForceOpen
        /// sets it to Expanded.
        /// </summary>
        [SerializeField] public State m_CurrentState = State.Collapsed;

        /// <summary>
        /// Y scale used when collapsed; 0 flattens the section completely.
        /// </summary>
        private float m_MinScaling = 0;
        public Image _arrowImageCollapsed;
        public Image _arrowImageExpanded;
        private RectTransform m_RectTransform;

        private Toggle m_Toggle;
        private UnityEngine.UI.Extensions.FlowLayoutGroup m_FlowLayout;

        [SerializeField] private float m_TransitionDuration = 0.3f;

        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }


        /// <summary>
        /// Spacing used when collapsed; TransitionToState overwrites it with GetMinSpacing on each
        /// collapse.
        /// </summary>
        public float m_MinSpacing = -2000;
        private float m_MaxSpacing = 20;
        private float m_MaxScaling = 1;

        /// <summary>
        /// One runner per animated value, so the spacing and scale tweens run at the same time
        /// without one replacing the other.
        /// </summary>
        [System.NonSerialized]
        private readonly UnityEngine.UI.Extensions.Tweens.TweenRunner<UnityEngine.UI.Extensions.Tweens.FloatTween> m_FloatTweenRunnerSpacing;
        private readonly UnityEngine.UI.Extensions.Tweens.TweenRunner<UnityEngine.UI.Extensions.Tweens.FloatTween> m_FloatTweenRunnerScaling;
        /// <summary>
        /// Set when either tween starts and cleared by whichever runner finishes first; both tweens
        /// use the same duration.
        /// </summary>
        private bool _isTweening = false;

        /// <summary>
        /// Both runners are created here because the fields are readonly; Init gives each runner
        /// this component.
        /// </summary>
        protected UICollapsible()
        {
            if (this.m_FloatTweenRunnerSpacing == null)
                this.m_FloatTweenRunnerSpacing = new UnityEngine.UI.Extensions.Tweens.TweenRunner<UnityEngine.UI.Extensions.Tweens.FloatTween>();
            this.m_FloatTweenRunnerSpacing.Init(this);

            if (this.m_FloatTweenRunnerScaling == null)
                this.m_FloatTweenRunnerScaling = new UnityEngine.UI.Extensions.Tweens.TweenRunner<UnityEngine.UI.Extensions.Tweens.FloatTween>();
            this.m_FloatTweenRunnerScaling.Init(this);
        }

        /// <summary>
        /// While a tween runs, the layout is rebuilt every frame so the FlowLayoutGroup applies
        /// each new SpacingY and the section's size follows the animation.
        /// </summary>
        private void Update()
        {
            if (_isTweening)
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_RectTransform);
        }

        /// <summary>
        /// Without a Toggle no listener is added, and UpdateToggleArrow reads m_Toggle only when
        /// both arrow images are assigned.
        /// </summary>
        protected virtual void Awake()
        {
            m_RectTransform = transform as RectTransform;
            m_FlowLayout = gameObject.GetComponent<UnityEngine.UI.Extensions.FlowLayoutGroup>();
            m_Toggle = gameObject.GetComponent<Toggle>();
            if (m_Toggle != null)
            {
                m_Toggle.onValueChanged.AddListener(OnValueChanged);
            }
            UpdateToggleArrow();
        }

        /// <summary>
        /// Snaps to m_CurrentState with no tween when values change in the inspector;
        /// m_RectTransform is set only by Awake, so nothing happens before Awake has run.
        /// </summary>
        protected virtual void OnValidate()
        {
            UnityEngine.UI.Extensions.FlowLayoutGroup flowLayout = gameObject.GetComponent<UnityEngine.UI.Extensions.FlowLayoutGroup>();
            RectTransform rt = m_RectTransform;
            if (flowLayout != null && rt != null)
            {
                flowLayout.SpacingY = m_CurrentState == State.Expanded ? m_MaxSpacing : m_MinSpacing;
                rt.localScale = new Vector3(rt.localScale.x, m_CurrentState == State.Expanded ? m_MaxScaling : m_MinScaling, rt.localScale.z);

                var graphics = GetComponentsInChildren<Graphic>();
                foreach (var target in graphics)
                {
                    // The 0.01 s fade makes the alpha change effectively immediate.
                    target.CrossFadeAlpha(m_CurrentState == State.Expanded ? 1 : 0, 0.01f, true);
                }
            }
        }

        public void OnValueChanged(bool state)
        {
            // ignore toggling if the component is not enabled in the hierarchy.
            if (!enabled || !gameObject.activeInHierarchy)
                return;

            // Toggle on maps to Expanded, off to Collapsed.
            TransitionToState(state ? State.Expanded : State.Collapsed);
        }

        /// <summary>
        /// Transition to the specific state
        /// </summary>
        /// <param name="state">The state for the component to transition to.</param>
        public void TransitionToState(State state)
        {
            // Does nothing until Awake has cached the layout and RectTransform, and m_CurrentState
            // is left unchanged as well.
            if (m_FlowLayout == null || m_RectTransform == null)
                return;

            m_CurrentState = state;

            if (state == State.Expanded)
            {
                // Tweens spacing and scale to the values GetExpandedValue returns, which are
                // m_MaxSpacing (20) and m_MaxScaling (1).
                StartTween(m_FlowLayout.SpacingX, GetExpandedValue(true), true);
                StartTween(m_RectTransform.localScale.y, GetExpandedValue(false), false);

                var graphics = GetComponentsInChildren<Graphic>();
                foreach (var target in graphics)
                {
                    target.CrossFadeAlpha(1f, 0.2f, true);
                }
            }
            else
            {
                // Recomputes the collapsed spacing from the current children, so any change in
                // child count since the last collapse is taken into account.
                m_MinSpacing = GetMinSpacing();
                // If a value already sits at its minimum, the tween restarts from the maximum;
                // otherwise it starts from where it is, so collapsing mid-expand continues
                // smoothly. Example: SpacingY at -73.33 equal to the minimum starts from 20, while
                // SpacingY at 5 starts from 5.
                StartTween(m_FlowLayout.SpacingY == m_MinSpacing ? m_MaxSpacing : m_FlowLayout.SpacingY, m_MinSpacing, true);
                StartTween(m_RectTransform.localScale.y == m_MinScaling ? m_MaxScaling : m_RectTransform.localScale.y, m_MinScaling, false);

                var graphics = GetComponentsInChildren<Graphic>();
                foreach (var target in graphics)
                {
                    target.CrossFadeAlpha(0, 0.2f, true);
                }
            }
        }

        /// <summary>
        /// Counts children that are active themselves, are not excluded by a LayoutElement with
        /// ignoreLayout, and are RectTransforms with positive height; these are the rows
        /// GetMinSpacing spreads its overlap across.
        /// </summary>
        private int GetActiveChildrenWithHeight()
        {
            var count = 0;
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    var layoutElement = child.gameObject.GetComponent<LayoutElement>();
                    if (layoutElement == null || !layoutElement.ignoreLayout)
                    {
                        var rect = child as RectTransform;
                        if (rect != null && rect.sizeDelta.y > 0)
                            count++;
                    }
                }
            }

            return count;
        }

        private float GetMinSpacing()
        {

            // With no counted children, count - 1 is -1, so the result is the positive section
            // height.
            var count = GetActiveChildrenWithHeight();
            // This negative spacing pulls the rows up over one another. Example: height 300, 4
            // children, spacing 20 gives -((300 - 80) / 3) = -73.33. With one counted child there
            // is no gap between rows, so the current minimum spacing is kept.
            if (count == 1)
                return m_MinSpacing;
            return -((m_RectTransform.sizeDelta.y - (count * m_FlowLayout.SpacingY)) / (count - 1));
        }

        /// <summary>
        /// Returns the expanded target value: the maximum spacing if spacing is true, otherwise the maximum
        /// scaling (the minimum if the flow layout or RectTransform is missing).
        /// </summary>
        protected float GetExpandedValue(bool spacing)
        {
            // Both branches set the value to its minimum and then restore the old value before
            // returning, so the caller sees no change; the result is m_MaxSpacing or m_MaxScaling.
            if (spacing)
            {
                if (m_FlowLayout == null)
                    return m_MinSpacing;

                var oldSpacing = m_FlowLayout.SpacingY;
                m_FlowLayout.SpacingY = m_MinSpacing;
                float newSpacing = m_MaxSpacing;
                m_FlowLayout.SpacingY = oldSpacing;
                return newSpacing;

            }
            else
            {
                if (m_RectTransform == null)
                    return m_MinScaling;

                var oldScaling = m_RectTransform.localScale.y;
                m_RectTransform.localScale = new Vector3(m_RectTransform.localScale.x, m_MinScaling, m_RectTransform.localScale.z);
                float newScale = m_MaxScaling;
                m_RectTransform.localScale = new Vector3(m_RectTransform.localScale.x, oldScaling, m_RectTransform.localScale.z);
                return newScale;
            }
        }

        /// <summary>
        /// Initilize the tween stuff.
        /// </summary>
        protected void StartTween(float startFloat, float targetFloat, bool tweenSpacing)
        {
            // Each tween uses the current transition duration and ignores the time scale, so it
            // still runs when Time.timeScale is 0.
            var floatTween = new UnityEngine.UI.Extensions.Tweens.FloatTween { duration = m_TransitionDuration, startFloat = startFloat, targetFloat = targetFloat };
            if (tweenSpacing)
            {
                floatTween.AddOnChangedCallback(SetChangeSpacing);
                floatTween.ignoreTimeScale = true;
                // The flag is raised before the runner starts, so Update rebuilds the layout from
                // the first frame.
                _isTweening = true;
                m_FloatTweenRunnerSpacing.StartTween(floatTween, OnTweeningFinished);
            }
            else
            {
                floatTween.AddOnChangedCallback(SetChangeScaling);
                floatTween.ignoreTimeScale = true;
                _isTweening = true;
                m_FloatTweenRunnerScaling.StartTween(floatTween, OnTweeningFinished);
            }
        }

        /// <summary>
        /// Called by either runner when its tween ends.
        /// </summary>
        void OnTweeningFinished()
        {
            _isTweening = false;
        }

        protected void SetChangeSpacing(float value)
        {
            if (m_FlowLayout == null)
                return;

            m_FlowLayout.SpacingY = value;
        }

        protected void SetChangeScaling(float value)
        {
            if (m_RectTransform == null)
                return;

            // GetComponentInChildren<Transform>() returns this object's own Transform, so the loop
            // walks its direct children. Each child gets a top pivot, so it shrinks toward its
            // upper edge, and takes the same Y scale as the section.
            foreach (var currTrans in GetComponentInChildren<Transform>())
            {
                var rect = currTrans as RectTransform;
                rect.pivot = new Vector2(rect.pivot.x, 1);
                rect.localScale = new Vector3(m_RectTransform.localScale.x, value, m_RectTransform.localScale.z);
            }
            m_RectTransform.localScale = new Vector3(m_RectTransform.localScale.x, value, m_RectTransform.localScale.z);
        }

        /// <summary>
        /// Method to toggle the toggle without sending the event twice.
        /// </summary>
        public void ToggleToggle()
        {
            // Looks up the Toggle if Awake has not cached one.
            if (m_Toggle == null)
            {
                m_Toggle = gameObject.GetComponent<Toggle>();
            }
            // Setting isOn raises onValueChanged, which reaches OnValueChanged and starts the
            // transition. The arrow is updated here because nothing else refreshes it after Awake.
            m_Toggle.isOn = !m_Toggle.isOn;
            UpdateToggleArrow();
        }
        /// <summary>
        /// Shows the arrow that matches the toggle, and does nothing unless both images are
        /// assigned.
        /// </summary>
        private void UpdateToggleArrow()
        {
            if (_arrowImageCollapsed != null && _arrowImageExpanded != null)
            {
                if (m_Toggle.isOn)
                {
                    _arrowImageExpanded.enabled = true;
                    _arrowImageCollapsed.enabled = false;
                }
                else
                {
                    _arrowImageExpanded.enabled = false;
                    _arrowImageCollapsed.enabled = true;
                }
            }
        }

        /// <summary>
        /// Expands the section if the toggle is off. When the object is active in the hierarchy,
        /// the expansion is animated through ToggleToggle; otherwise the expanded spacing, scale
        /// and child scales are written directly.
        /// </summary>
        public void ForceOpen()
        {
            // If the section is already open, it returns without touching m_CurrentState.
            if (m_Toggle.isOn)
                return;
            if (this.gameObject.activeInHierarchy)
            {
                ToggleToggle();
            }
            else
            {
                // OnValueChanged ignores events while the object is inactive in the hierarchy, so
                // the expanded values are applied here by hand, and setting isOn at the end starts
                // no transition.
                m_FlowLayout.SpacingY = m_MaxSpacing;
                m_RectTransform.localScale = new Vector3(m_RectTransform.localScale.x, m_MaxScaling, m_RectTransform.localScale.z);

                foreach (var currTrans in GetComponentInChildren<Transform>(true))
                {
                    var rect = currTrans as RectTransform;
                    rect.pivot = new Vector2(rect.pivot.x, 1);
                    rect.localScale = new Vector3(m_RectTransform.localScale.x, 1, m_RectTransform.localScale.z);
                }

                var images = GetComponentsInChildren<Image>();
                foreach (var currImage in images)
                {
                    currImage.CrossFadeAlpha(1, 0.3f, true);
                }

                var texts = GetComponentsInChildren<TextMeshProUGUI>();
                foreach (var currText in texts)
                {
                    currText.CrossFadeAlpha(1, 0.3f, true);
                }

                m_Toggle.isOn = true;
            }
            m_CurrentState = State.Expanded;
        }

        public enum State
        {
            Collapsed,
            Expanded
        }
    }
}
