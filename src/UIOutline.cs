/*
 * Hides the assigned outline by disabling its Image component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOutline : MonoBehaviour
{
    public Image _outline;

    public void Disable()
    {
        _outline.enabled = false;
    }
}
