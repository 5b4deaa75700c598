// Stand-in for Unity UI (UnityEngine.UI.ScrollRect): the content moves inside the scroll view's rect by its vertical scrollbar or a pointer drag, clamped to its bounds; onValueChanged fires at the end of a frame in which the position changed.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        [SerializeField] RectTransform m_Content;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        /// <summary>
        /// There is no vertical switch, movement type or inertia: the content always scrolls
        /// vertically and stops hard at its bounds, where Unity's default is elastic with inertia.
        /// </summary>
        public bool horizontal = true;
        [NonSerialized] Vector2 _last = new Vector2(-1, -1);
        [NonSerialized] Scrollbar _hooked;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set { m_VerticalScrollbar = value; Hook(); } }
        public ScrollRectEvent onValueChanged => m_OnValueChanged;
        // Nothing sets a viewport: the scroll view's own rect is the view.
        RectTransform View => (RectTransform)transform;

        public Vector2 normalizedPosition => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
        public float horizontalNormalizedPosition => GetNormalized(0);
        public float verticalNormalizedPosition => GetNormalized(1);

        protected override void Awake() => Hook();
        void Hook()
        {
            if (m_VerticalScrollbar != null && m_VerticalScrollbar != _hooked) (_hooked = m_VerticalScrollbar).onValueChanged.AddListener(v => { if (_hooked == m_VerticalScrollbar) SetNormalized(1, v); });
        }

        // Content and view bounds along an axis, in the view's space: (min, size).
        (float min, float size, float viewMin, float viewSize) Bounds(int axis)
        {
            var view = View.rect;
            var lo = View.InverseTransformPoint(m_Content.TransformPoint(new Vector3(m_Content.rect.xMin, m_Content.rect.yMin)));
            var c = m_Content.rect;
            return axis == 0 ? (lo.x, c.width, view.xMin, view.width) : (lo.y, c.height, view.yMin, view.height);
        }

        float GetNormalized(int axis)
        {
            if (m_Content == null) return 0;
            var b = Bounds(axis);
            float hidden = b.size - b.viewSize;
            return hidden < 0.0001f ? (b.viewMin > b.min ? 1 : 0) : (b.viewMin - b.min) / hidden;
        }

        void SetNormalized(int axis, float value)
        {
            if (m_Content == null) return;
            LayoutRebuilder.RebuildIfDirty();
            var b = Bounds(axis);
            float shift = b.viewMin - value * (b.size - b.viewSize) - b.min;
            var p = m_Content.localPosition;
            if (axis == 0) p.x += shift; else p.y += shift;
            m_Content.localPosition = p;
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        /// <summary>
        /// Any pointer button drags here; Unity's ScrollRect drags only with the left one.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null || !IsActive()) return;
            for (int axis = 0; axis < 2; axis++)
            {
                var b = Bounds(axis);
                if (axis == 0 && !horizontal || b.size <= b.viewSize) continue;
                float delta = axis == 0 ? eventData.delta.x : eventData.delta.y;
                SetNormalized(axis, Mathf.Clamp01((b.viewMin - b.min - delta) / (b.size - b.viewSize)));
            }
        }

        void LateUpdate()
        {
            if (m_Content == null) return;
            var now = normalizedPosition;
            if (now == _last) return;
            _last = now;
            m_VerticalScrollbar?.Set(now.y, false);
            m_OnValueChanged.Invoke(now);
        }
    }
}
