using UnityEngine;

public static class PivotExtension
{
    /// <summary>
    /// Moves the pivot and moves the rect's position by as much (scaled, unrotated), so the rect
    /// stays where it is on the screen.
    /// </summary>
    public static void SetPivot(this RectTransform rectTransform, Vector2 pivot)
    {
        Vector3 position = rectTransform.localPosition;
        Vector2 size = rectTransform.rect.size;
        Vector2 pivotChange = pivot - rectTransform.pivot;
        rectTransform.pivot = pivot;
        rectTransform.localPosition = position + Vector3.Scale(new Vector3(pivotChange.x * size.x, pivotChange.y * size.y, 0f), rectTransform.localScale);
    }
}
