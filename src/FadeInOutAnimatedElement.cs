/*
 * Records the starting alpha of every Graphic under this object so that a fade animator can later
 * restore it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FadeInOutAnimatedElement : MonoBehaviour
{
    [HideInInspector]
    public FadeInOutAnimator AnimatorParent;
 
    private Dictionary<Graphic, float> mGraphicDefaultAlphaValue = new Dictionary<Graphic, float>();


    private Graphic[] mAllGraphics; // Put any ui element you'd want to animate here, eg. Texts, Buttons, Images etc...


    public Graphic[] GetAllGraphics()
    {
        // Includes inactive children; calling this twice throws, because Dictionary.Add rejects
        // graphics already recorded.
        mAllGraphics = GetComponentsInChildren<Graphic>(true);

        for (var i = 0; i < mAllGraphics.Length; i++)
        {
            var element = mAllGraphics[i];
            mGraphicDefaultAlphaValue.Add(element, element.color.a);
        }
        
        return mAllGraphics;
    }

    public float RequestAlphaValueOfGraphic(Graphic graphic)
    {
        float alpha;
        if (mGraphicDefaultAlphaValue.TryGetValue(graphic, out alpha))
        {
            return alpha;
        }

        // -1 marks a graphic this element does not own, letting the caller try the next element.
        return -1;
    }
}
