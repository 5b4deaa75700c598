/*
 * Grows and shrinks the outline copy of an ImageOutline. Start records the copy's size as the
 * enlarged reference, shrinks the copy to the base image's size, tints it with Color while keeping
 * its alpha, and attaches a ChunkFlashAnimation that is set to run. LaunchSizeAnimation activates
 * the copy and animates its size between the base size and the recorded size plus
 * AdditionalSizePercent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfluencerReadyAnimation : MonoBehaviour
{
    public ImageOutline Outline;
    public Color Color;
    public float AdditionalSizePercent;
    public AnimationCurve PopUpCurve;
    public float PopUpAnimationTime;

    private Vector2 mOrigSize;

    void Start()
    {
        mOrigSize = Outline._copiedImage.rectTransform.sizeDelta;
        Outline._copiedImage.rectTransform.sizeDelta = Outline._baseImage.rectTransform.sizeDelta;
        Outline._copiedImage.color = new Color(Color.r, Color.g, Color.b, Outline._copiedImage.color.a);

        Outline._copiedImage.gameObject.AddComponent<ChunkFlashAnimation>().PerformAnimation = true;
    }

    public void LaunchSizeAnimation(bool enlarge, bool useCurve)
    {
        Outline._copiedImage.gameObject.SetActive(true);
        StartCoroutine(SizeAnimation(enlarge, useCurve));
    }

    private IEnumerator SizeAnimation(bool enlarge, bool useCurve)
    {
        float i = 0.0f;
        float rate = 1.0f / PopUpAnimationTime;

        Vector2 start;
        Vector2 end;

        if (enlarge)
        {
            start = Outline._baseImage.rectTransform.sizeDelta;
            // AdditionalSizePercent is a fraction: with mOrigSize (100,100) and 0.2, the end size
            // is (120,120).
            end = mOrigSize + mOrigSize * AdditionalSizePercent;
        }
        else
        {
            // Shrinking starts from the copy's current size, so a grow that is cut short still
            // shrinks smoothly from where it stopped.
            start = Outline._copiedImage.rectTransform.sizeDelta;
            end = Outline._baseImage.rectTransform.sizeDelta;
        }

        while (i < 1.0f)
        {
            Outline._copiedImage.rectTransform.sizeDelta = Vector2.Lerp(start, end, useCurve ? PopUpCurve.Evaluate((i)) : i);
            i += Time.deltaTime * rate;
            yield return null;
        }

        // Sets the end size exactly. With the curve on, this is where PopUpCurve puts 1, which
        // equals end only if the curve ends at 1.
        Outline._copiedImage.rectTransform.sizeDelta = Vector2.Lerp(start, end, useCurve ? PopUpCurve.Evaluate(1.0f) : 1.0f);
    }
}
