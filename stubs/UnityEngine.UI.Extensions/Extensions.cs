// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions: Tweens.FloatTween/TweenRunner, FlowLayoutGroup, HorizontalScrollSnap): tweens run as coroutines on their MonoBehaviour; the flow layout wraps children into rows; the scroll snap holds the pages under its ScrollRect's content.
using System.Collections;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions.Tweens
{
    public interface ITweenValue
    {
        void TweenValue(float floatPercentage);
        bool ignoreTimeScale { get; }
        float duration { get; }
        bool ValidTarget();
        void Finished();
    }

    public struct FloatTween : ITweenValue
    {
        UnityEvent<float> _changed;
        UnityEvent _finished;
        public float startFloat { get; set; }
        public float targetFloat { get; set; }
        public float duration { get; set; }
        public bool ignoreTimeScale { get; set; }
        public void TweenValue(float floatPercentage) { if (ValidTarget()) _changed.Invoke(Mathf.Lerp(startFloat, targetFloat, floatPercentage)); }
        public void AddOnChangedCallback(UnityAction<float> callback) { (_changed ??= new UnityEvent<float>()).AddListener(callback); }
        public void AddOnFinishCallback(UnityAction callback) { (_finished ??= new UnityEvent()).AddListener(callback); }
        public bool ValidTarget() => _changed != null;
        public void Finished() => _finished?.Invoke();
    }

    public class TweenRunner<T> where T : struct, ITweenValue
    {
        MonoBehaviour _container;
        IEnumerator _tween;

        static IEnumerator Run(T info, UnityAction onFinish)
        {
            if (!info.ValidTarget()) yield break;
            for (float t = 0; t < info.duration; )
            {
                t += info.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                info.TweenValue(Mathf.Clamp01(t / info.duration));
                yield return null;
            }
            info.TweenValue(1f);
            info.Finished();
            onFinish?.Invoke();
        }

        public void Init(MonoBehaviour coroutineContainer) => _container = coroutineContainer;
        public void StartTween(T info) => StartTween(info, null);

        // The form with a finish action (the game's code calls it) runs the action after the tween's own finish callbacks.
        public void StartTween(T info, UnityAction onFinish)
        {
            if (_container == null) { Debug.LogWarning("Coroutine container not configured... did you forget to call Init?"); return; }
            if (_tween != null) { _container.StopCoroutine(_tween); _tween = null; }
            if (!_container.gameObject.activeInHierarchy) { info.TweenValue(1f); info.Finished(); onFinish?.Invoke(); return; }
            _tween = Run(info, onFinish);
            _container.StartCoroutine(_tween);
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class FlowLayoutGroup : LayoutGroup
    {
        public float SpacingX, SpacingY;

        protected override float Preferred(int axis) => axis == 0 ? rectTransform.rect.width : Flow(false);
        protected override void Arrange(int axis) { if (axis == 1) Flow(true); }

        // Children left to right, a new row when the next one would pass the inner width; returns the height used.
        float Flow(bool place)
        {
            float width = rectTransform.rect.width - padding.horizontal, x = 0, y = padding.top, row = 0;
            bool any = false;
            foreach (var c in rectChildren)
            {
                float w = LayoutUtility.GetPreferredSize(c, 0), h = LayoutUtility.GetPreferredSize(c, 1);
                if (x > 0 && x + w > width) { y += row + SpacingY; x = row = 0; }
                if (place) { LayoutUtility.SetChildAlongAxis(c, 0, padding.left + x, w); LayoutUtility.SetChildAlongAxis(c, 1, y, h); }
                x += w + SpacingX;
                row = Mathf.Max(row, h);
                any = true;
            }
            return (any ? y + row : padding.top) + padding.bottom;
        }
    }

    [RequireComponent(typeof(ScrollRect))]
    public class HorizontalScrollSnap : MonoBehaviour
    {
        Transform Container { get { var c = GetComponent<ScrollRect>()?.content; return c != null ? c : transform; } }
        public void AddContent(GameObject page) => page.transform.SetParent(Container, false);
        public void RemoveContent(GameObject page) => Destroy(page);
        public void ShowContent(bool show) => Container.gameObject.SetActive(show);
    }
}
