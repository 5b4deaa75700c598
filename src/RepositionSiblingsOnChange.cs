/*
 * Shifts every earlier sibling vertically by the change in this rect's height since the last call,
 * then records the rect. Growing from 100 to 150 moves each earlier sibling down 50; the first
 * call shifts them by the full height.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class RepositionSiblingsOnChange : UIBehaviour
{
    private Rect _lastExtend;
    private RectTransform _rectTransform;

    private RectTransform RectTransform
    {
        get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
    }

    protected void AdjustSiblingsVerticalPosition()
    {
        for (int i = transform.GetSiblingIndex() - 1; i >= 0; i--)
        {
            var nextChild = transform.parent.GetChild(i);
            nextChild.localPosition = new Vector3(nextChild.localPosition.x,
                (nextChild.localPosition.y - RectTransform.rect.height + _lastExtend.height),
                nextChild.localPosition.z);
        }

        _lastExtend = RectTransform.rect;
    }
}
