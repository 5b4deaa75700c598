using UnityEngine;

/// <summary>
/// Widens its RectTransform to the right edge of its rightmost child, for content whose children
/// are placed by hand.
/// </summary>
public class HorizontalContentFitter : MonoBehaviour
{
    public RectTransform GetRectTransform()
    {
        return transform as RectTransform;
    }

    public void UpdateSize()
    {
        float width = 0;
        foreach (Transform child in transform)
        {
            RectTransform rect = child as RectTransform;
            if (rect != null)
            {
                width = Mathf.Max(width, rect.anchoredPosition.x + rect.sizeDelta.x);
            }
        }

        RectTransform rectTransform = GetRectTransform();
        rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
    }
}
