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
            rectTransform.offsetMin -= Vector2.Scale(change, rectTransform.pivot);
            rectTransform.offsetMax += Vector2.Scale(change, Vector2.one - rectTransform.pivot);
        }
    }
}
