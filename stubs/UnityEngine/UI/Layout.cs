// Stand-in for Unity UI's auto layout (UnityEngine.UI: LayoutElement, Horizontal/VerticalLayoutGroup, ContentSizeFitter, LayoutRebuilder, LayoutUtility, RectOffset): children stacked from the upper left, fitters sized to their content, on forced rebuilds and at the end of a frame that dirtied the layout.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, top, bottom;
        public int horizontal => left;   // nothing sets a right padding
        public int vertical => top + bottom;
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutElement { float preferredWidth { get; } float preferredHeight { get; } }
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] bool m_IgnoreLayout;
        [SerializeField] float m_MinHeight = -1, m_PreferredWidth = -1, m_PreferredHeight = -1;
        public bool ignoreLayout { get => m_IgnoreLayout; set { m_IgnoreLayout = value; LayoutRebuilder.Dirty(); } }
        public float minHeight { get => m_MinHeight; set { m_MinHeight = value; LayoutRebuilder.Dirty(); } }
        public float preferredWidth { get => m_PreferredWidth; set { m_PreferredWidth = value; LayoutRebuilder.Dirty(); } }
        public float preferredHeight { get => m_PreferredHeight; set { m_PreferredHeight = value; LayoutRebuilder.Dirty(); } }
        protected override void OnEnable() => LayoutRebuilder.Dirty();
        protected override void OnDisable() => LayoutRebuilder.Dirty();
    }

    public static class LayoutUtility
    {
        // A LayoutElement's own value wins; else the largest of the other layout elements (texts, groups); else the
        // rect's current size (Unity would give 0: kept so that fixed-size children keep their room).
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            var le = rect.GetComponents<LayoutElement>().FirstOrDefault(e => e.enabled);
            if (le != null && axis == 0 && le.preferredWidth >= 0) return le.preferredWidth;
            if (le != null && axis == 1 && (le.preferredHeight >= 0 || le.minHeight >= 0)) return Mathf.Max(le.minHeight, le.preferredHeight);
            var sizes = rect.GetComponents<ILayoutElement>().Where(e => !(e is Behaviour b) || b.enabled).Select(e => axis == 0 ? e.preferredWidth : e.preferredHeight).ToList();
            return sizes.Count > 0 ? sizes.Max() : axis == 0 ? rect.rect.width : rect.rect.height;
        }

        internal static void SetSize(RectTransform rect, int axis, float size)
        {
            var parent = rect.ParentRect.size;
            var d = rect.sizeDelta;
            if (axis == 0) d.x = size - parent.x * (rect.anchorMax.x - rect.anchorMin.x); else d.y = size - parent.y * (rect.anchorMax.y - rect.anchorMin.y);
            rect.sizeDelta = d;
        }

        // As Unity's layout groups: the child is anchored to the upper left; pos runs right (axis 0) or down (axis 1).
        internal static void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            rect.anchorMin = rect.anchorMax = new Vector2(0, 1);
            var d = rect.sizeDelta;
            var p = rect.anchoredPosition;
            if (axis == 0) { d.x = size; p.x = pos + size * rect.pivot.x; } else { d.y = size; p.y = -pos - size * (1f - rect.pivot.y); }
            rect.sizeDelta = d;
            rect.anchoredPosition = p;
        }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutController
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding => m_Padding;
        protected RectTransform rectTransform => transform as RectTransform;
        protected List<RectTransform> rectChildren => transform.Cast<Transform>().OfType<RectTransform>()
            .Where(c => c.gameObject.activeInHierarchy && !c.GetComponents<LayoutElement>().Any(e => e.enabled && e.ignoreLayout)).ToList();

        public float preferredWidth => Preferred(0);
        public float preferredHeight => Preferred(1);
        protected abstract float Preferred(int axis);
        protected abstract void Arrange(int axis);
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void SetLayoutHorizontal() => Arrange(0);
        public virtual void SetLayoutVertical() => Arrange(1);
        protected override void OnEnable() => LayoutRebuilder.Dirty();
        protected override void OnDisable() => LayoutRebuilder.Dirty();
    }

    /// <summary>
    /// Lacks the spacing, child alignment and child size switches of Unity's groups: children
    /// touch, start at the padding's upper left, fill the inner size across the main axis and take
    /// exactly their preferred size along it.
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        protected abstract int mainAxis { get; }
        float Pad(int axis) => axis == 0 ? padding.horizontal : padding.vertical;

        protected override float Preferred(int axis)
        {
            var sizes = rectChildren.Select(c => LayoutUtility.GetPreferredSize(c, axis)).ToList();
            if (axis != mainAxis) return Pad(axis) + (sizes.Count > 0 ? sizes.Max() : 0);
            return Pad(axis) + sizes.Sum();
        }

        protected override void Arrange(int axis)
        {
            float pos = axis == 0 ? padding.left : padding.top;
            float inner = (axis == 0 ? rectTransform.rect.width : rectTransform.rect.height) - Pad(axis);
            foreach (var c in rectChildren)
            {
                if (axis != mainAxis) { LayoutUtility.SetChildAlongAxis(c, axis, pos, inner); continue; }
                float size = LayoutUtility.GetPreferredSize(c, axis);
                LayoutUtility.SetChildAlongAxis(c, axis, pos, size);
                pos += size;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override int mainAxis => 0; }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override int mainAxis => 1; }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour, ILayoutController
    {
        /// <summary>
        /// Unity's fitter also has a MinSize mode; here there are only these two.
        /// </summary>
        public enum FitMode { Unconstrained, PreferredSize }
        [SerializeField] FitMode m_HorizontalFit, m_VerticalFit;
        public FitMode horizontalFit { get => m_HorizontalFit; set { m_HorizontalFit = value; LayoutRebuilder.Dirty(); } }
        public FitMode verticalFit { get => m_VerticalFit; set { m_VerticalFit = value; LayoutRebuilder.Dirty(); } }
        public void SetLayoutHorizontal() => Fit(0, m_HorizontalFit);
        public void SetLayoutVertical() => Fit(1, m_VerticalFit);
        void Fit(int axis, FitMode mode)
        {
            if (mode != FitMode.Unconstrained) LayoutUtility.SetSize((RectTransform)transform, axis, LayoutUtility.GetPreferredSize((RectTransform)transform, axis));
        }
        protected override void OnEnable() => LayoutRebuilder.Dirty();
        protected override void OnDisable() => LayoutRebuilder.Dirty();
    }

    public static class LayoutRebuilder
    {
        static bool _dirty;
        /// <summary>
        /// One flag for every root, where Unity queues each changed element's own layout root for a
        /// rebuild.
        /// </summary>
        internal static void Dirty() => _dirty = true;
        internal static void RebuildIfDirty()
        {
            if (!_dirty) return;
            _dirty = false;
            Canvas.ForceUpdateCanvases();
        }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) => Rebuild(layoutRoot);
        internal static void Rebuild(Transform root)
        {
            if (root == null) return;
            Pass(root, 0);
            Pass(root, 1);
        }

        // Top-down: an object's fitter, then its group, then its children (sizes are computed from the children on demand).
        static void Pass(Transform t, int axis)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var c in t.GetComponents<ILayoutController>().OrderBy(c => c is LayoutGroup ? 1 : 0))
                if (((Behaviour)c).enabled) { if (axis == 0) c.SetLayoutHorizontal(); else c.SetLayoutVertical(); }
            foreach (Transform child in t) Pass(child, axis);
        }
    }
}
