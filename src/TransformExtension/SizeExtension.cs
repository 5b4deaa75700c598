using UnityEngine;

namespace TransformExtension
{
    public static class SizeExtension
    {
        /// <summary>
        /// Gives the rect this size whatever its anchors, keeping its pivot where it is.
        /// </summary>
        public static void SetSize(this RectTransform rectTransform, Vector2 size)
        {
            Vector2 change = size - rectTransform.rect.size;
            Vector2 pivot = rectTransform.pivot;
            rectTransform.offsetMin -= new Vector2(change.x * pivot.x, change.y * pivot.y);
            rectTransform.offsetMax += new Vector2(change.x * (1f - pivot.x), change.y * (1f - pivot.y));
        }
    }
}
