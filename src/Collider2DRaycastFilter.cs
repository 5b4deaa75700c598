/*
 * Restricts UI raycast hits on this element to the shape of its 2D collider. A screen point counts
 * as a hit only if it projects onto the RectTransform's plane and the collider contains the
 * resulting world point.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Collider2D))]
public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    Collider2D myCollider;
    RectTransform rectTransform;

    private void Awake()
    {
        myCollider = GetComponent<Collider2D>();
        rectTransform = GetComponent<RectTransform>();
    }
    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
    {
        Vector3 worldPoint = Vector3.zero;
        bool result = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldPoint);

        if (result)
        {
            // This only runs when the projection succeeded, so a point that cannot be mapped onto
            // the rectangle's plane is rejected.
            result = myCollider.OverlapPoint(worldPoint);
        }

        return result;
    }
}
