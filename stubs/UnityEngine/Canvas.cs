// Stand-in for the Unity engine's UI roots (Canvas, CanvasGroup, Camera, RectTransformUtility, ICanvasRaycastFilter; UI.CanvasScaler, GraphicRaycaster): settings as data; screen points are world points (overlay canvas, scale 1).
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public bool overrideSorting;
        public int sortingOrder;
        public static void ForceUpdateCanvases() { foreach (var root in Host.Roots(false).ToList()) UI.LayoutRebuilder.Rebuild(root.transform); }
        void LateUpdate() => UI.LayoutRebuilder.RebuildIfDirty();
        void Awake()
        {
            // A root canvas covers the screen, with screen points as its world points.
            if (transform.parent != null || !(transform is RectTransform rt)) return;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.anchoredPosition = rt.sizeDelta * 0.5f;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // Ignores cam and always succeeds, putting the screen point on the rect's plane; Unity
            // casts a ray through the camera for camera-space canvases and returns false when the
            // ray misses that plane.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect.rect.Contains(rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z)));
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : EventSystems.UIBehaviour { }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : EventSystems.UIBehaviour { }
}
