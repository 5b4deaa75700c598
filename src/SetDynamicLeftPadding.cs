using UnityEngine;
using UnityEngine.UI;

//This script is a workaround to make a Vertical Layout and one of it's childs grow independently, respectively make a
//child of a vertical layout twice as long without screwing up the scoll view. This script is therefore attached to
//a child of a vertical layout, which is twice as long. It tells the parent to move accordingly.
public class SetDynamicLeftPadding : MonoBehaviour 
{
    public LayoutGroup _parentLayout;
    public LayoutGroup _rightSideLayout;
    [Header("How \"wide\" the whole layout should be.")]
    public float _leftWidth = 1290f;
    public float _minLeftPadding = 300f;
    float _recentPreferredWidth = -1f;
    bool _deleteAfterNextUpdate = false;

    public void DeleteAfterNextUpdate()
    {
        _deleteAfterNextUpdate = true;
    }

    void LateUpdate()
    {
        // The padding is recalculated when the transform or the right side's preferred width has changed;
        // after DeleteAfterNextUpdate has been called the component is removed at the end of this frame.
        if (_deleteAfterNextUpdate) Destroy(this);
        if (!this.transform.hasChanged && _rightSideLayout.preferredWidth == _recentPreferredWidth) return;
        
        // Forces layout rebuilds so preferredWidth reflects the current content before it is read.
        Canvas.ForceUpdateCanvases();
        _recentPreferredWidth = _rightSideLayout.preferredWidth;
        // With a width of 1290 and content 1100 wide, the padding is 190, which the minimum then
        // raises to 300.
        float leftPadding = _leftWidth - _rightSideLayout.preferredWidth;
        leftPadding = Mathf.Max(_minLeftPadding, leftPadding);
        _parentLayout.padding.left = (int) leftPadding;
        _parentLayout.CalculateLayoutInputHorizontal();
        _parentLayout.SetLayoutHorizontal();
        // Cleared so the next frame skips the work until the transform or the width changes again.
        this.transform.hasChanged = false;
    }
}
