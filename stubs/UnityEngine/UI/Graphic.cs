// Stand-in for Unity UI (UnityEngine.UI.Graphic, CanvasRenderer, EventSystems.UIBehaviour): colour and alpha as data, cross-fades run as coroutines on the canvas renderer's colour; nothing is drawn.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;
        [System.NonSerialized] Coroutine _fade;

        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }
        static Material s_DefaultUI;
        public virtual Material defaultMaterial => s_DefaultUI ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
        protected override void OnEnable() => SetAllDirty();
        protected override void OnDisable() => SetAllDirty();
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); }
        public virtual void SetVerticesDirty() { }
        /// <summary>
        /// Sets one flag for all layouts, where Unity marks only this graphic's layout root for a
        /// rebuild.
        /// </summary>
        public virtual void SetLayoutDirty() => LayoutRebuilder.Dirty();

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
            CrossFadeColor(new Color(1, 1, 1, alpha), duration, ignoreTimeScale, true, false);
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            var from = canvasRenderer.GetColor();
            var to = useRGB ? targetColor : new Color(from.r, from.g, from.b, targetColor.a);
            if (!useAlpha) to.a = from.a;
            if (_fade != null) StopCoroutine(_fade);
            _fade = null;
            // As Unity's tween runner: on an inactive object the fade jumps to its end.
            if (!gameObject.activeInHierarchy) canvasRenderer.SetColor(to);
            else _fade = StartCoroutine(Fade(from, to, duration, ignoreTimeScale));
        }

        IEnumerator Fade(Color from, Color to, float duration, bool unscaled)
        {
            for (float t = 0; t < duration; )
            {
                t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetColor(Color.Lerp(from, to, t / duration));
                yield return null;
            }
            canvasRenderer.SetColor(to);
        }
    }
}

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        Color _color = Color.white;
        public void SetAlpha(float alpha) => _color.a = alpha;
        public void SetColor(Color color) => _color = color;
        public Color GetColor() => _color;
    }
}
