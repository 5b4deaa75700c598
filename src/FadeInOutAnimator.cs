using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Fades groups of graphics. Index ranges refer to AnimationElements order, and the end index is
/// exclusive. -1 means up to the last group.
/// </summary>
public class FadeInOutAnimator : MonoBehaviour
{
    public List<FadeInOutAnimatedElement> AnimationElements = new List<FadeInOutAnimatedElement>();

   

    private List<List<Graphic>> mAllGraphics = new List<List<Graphic>>();

    private void Awake()
    {
        // Default alphas are captured here, so graphics must be in their visible state at Awake.
        PopulateAllGraphics();
    }

    private void PopulateAllGraphics()
    {
        mAllGraphics.Clear();
        for (int i = 0; i < AnimationElements.Count; i++)
        {
            var element = AnimationElements[i];
            element.AnimatorParent = this;
            mAllGraphics.Add(element.GetAllGraphics().ToList());
        }
    }

    private float GetDefaultAlpha(Graphic graphic)
    {
        for (var i = 0; i < AnimationElements.Count; i++)
        {
            var element = AnimationElements[i];
            float newAlpha = element.RequestAlphaValueOfGraphic(graphic);
            // A graphic that no group owns gets -1 back, which would be written as its alpha.
            if (newAlpha != -1)
            {
                return newAlpha;
            }
        }

        return -1;
    }

    public IEnumerator FadeAllAtOnce(bool fadeIn, float time, float delayTime = 0f, UnityAction callback = null,
        int specificStartIndex = 0, int specificEndIndex = -1)
    {
        var endIndex = specificEndIndex;
        if (endIndex <= -1)
        {
            endIndex = mAllGraphics.Count;
        }

        if(specificStartIndex >= endIndex)
        {
            Debug.LogError("Could not perform animations. The entered end index exceeds the length of the list!");
            yield break;
        }
        if (specificStartIndex < 0)
        {
            Debug.LogError("Could not perform animations. The entered start index is smaller than 0!");
            yield break;
        }

        //Instantly alter the alpha (if fade in set to 0 if out set it to default), otherwise we get an ugly superfluous flash
        SetAlphaOfAllElements(fadeIn, specificStartIndex, endIndex);

        List<Graphic> allGraphics = new List<Graphic>();
        for (int i = specificStartIndex; i < endIndex; i++)
        {
            allGraphics.AddRange(mAllGraphics[i]);
        }


        // The fade coroutines are only started after the delay. All of them run in parallel, and
        // the callback fires after one fade duration.
        yield return new WaitForSeconds(delayTime);
        //We get all GameObject at once and hide and show them all at the same time
        for (int i = 0; i < allGraphics.Count; i++)
        {
            var graphic = allGraphics[i];
            StartCoroutine(FadeElement(graphic, fadeIn, time));
        }

        //Wait for the duration of the fading to be done before calling any other step or anything
        yield return new WaitForSeconds(time);

        //Never forget to null check the callback or it will not be called
        if (callback != null)
            callback();
    }

    public IEnumerator FadeAllOneByOne(bool fadeIn, float time, float delayTime = 0f, UnityAction callback = null,
        int specificStartIndex = 0, int specificEndIndex = -1)
    {
        int endIndex = specificEndIndex;
        if (endIndex <= -1)
        {
            endIndex = mAllGraphics.Count;
        }

        if (specificStartIndex >= endIndex)
        {
            Debug.LogError("Could not perform animations. The entered end index exceeds the length of the list!");
            yield break;
        }
        if (specificStartIndex < 0)
        {
            Debug.LogError("Could not perform animations. The entered start index is smaller than 0!");
            yield break;
        }

        //Instantly alter the alpha (if fade in set to 0 if out set it to default), otherwise we get an ugly superfluous flash
        SetAlphaOfAllElements(fadeIn, specificStartIndex, endIndex);

        //Wait for the delay before the fade animation starts
        yield return new WaitForSeconds(delayTime);

        //Iterate over all elements in the list
        for (int i = specificStartIndex; i < endIndex; i++)
        {
            List<Graphic> graphicsList = mAllGraphics[i];

            // A group is skipped when its first graphic is inactive. An element with no graphics
            // throws here.
            if (!graphicsList[0].isActiveAndEnabled)
            {
                continue;
            }

            //Iterate over all graphic elements contained within the element
            for (int j = 0; j < graphicsList.Count; j++)
            {
                var graphic = graphicsList[j];

                //If it is not the last element in the list, just start the fading coroutine and nothing else, this way all items of the same object are being faded at the same time
                if (j < graphicsList.Count - 1)
                {
                    StartCoroutine(FadeElement(graphic, fadeIn, time));
                }
                else
                {
                    //Only wait for the last object in the graphic elements list to finish fading
                    yield return StartCoroutine(FadeElement(graphic, fadeIn, time));
                }
            }
        }

        //Never forget to null check the callback or it will not be called
        if (callback != null)
            callback();

        // Resets the alphas after the sequence, so a fade-in ends hidden and a fade-out ends at
        // the defaults, ready for the opposite run.
        SetAlphaOfAllElements(!fadeIn, specificStartIndex, endIndex);
    }

    private void SetAlphaOfAllElements(bool fadeIn, int startIndex, int endIndex)
    {
        for (int i = startIndex; i < endIndex; i++)
        {
            List<Graphic> graphicsList = mAllGraphics[i];
            for (int j = 0; j < graphicsList.Count; j++)
            {
                var graphic = graphicsList[j];
                if (fadeIn)
                {
                    //Next time we fade in we need no traces of the last fade out or we will get an ugly flash, we'dd want to be able to fade one item in several different ways, which means the alpha needs to be 0
                    Color tempColor = graphic.color;
                    tempColor.a = 0;
                    graphic.color = tempColor;
                }
                else
                {
                    Color tempColor = graphic.color;
                    tempColor.a = GetDefaultAlpha(graphic);
                    //Nex time we fade out we need the alpha to be on its initial value, otherwise we fade out twice and get a flash
                    graphic.color = tempColor;
                }
            }
        }
    }

    public void SetCustomAlphaOfAllElementsImmediately(float alpha)
    {
        for (int i = 0; i < mAllGraphics.Count; i++)
        {
            List<Graphic> graphicsList = mAllGraphics[i];
            for (int j = 0; j < graphicsList.Count; j++)
            {
                var graphic = graphicsList[j];
                Color tempColor = graphic.color;
                tempColor.a = alpha;
                graphic.color = tempColor;
            }
        }
    }

    private IEnumerator FadeElement(Graphic element, bool fadeIn, float time)
    {
        //Formula t = 1/s <=> s = 1/t where s is the t we wait ofter each lerp, and t is the duration of the lerp seconds in int
        float rate = 1.0f / time;

        //we initialize idx = 0 just to avoid the compiler complaining that we use it without having it initialized
        float i = 0;
        Color targetColor = Color.black;
        if (fadeIn)
        {
            targetColor = element.color;
            targetColor.a = GetDefaultAlpha(element);
        }
        else
        {
            targetColor = element.color;
            targetColor.a = 0;
        }

        while (i < 1.0f)
        {
            //The actual lerp
            element.color = Color.Lerp(element.color, targetColor, i);
            i += Time.deltaTime * rate;
            yield return null;
        }

        element.color = targetColor;
    }
}
