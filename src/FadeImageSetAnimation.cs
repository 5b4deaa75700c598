/*
 * Cross-fades through a list of UI images so that one is visible at a time. Start hides every
 * image except the first, and the active index starts at 0. TransitionToNextImage picks the
 * following index, wrapping to 0. TransitionToImage then starts a fade-out coroutine on the
 * current image and a fade-in on the target, and updates the active index at once. The fade and
 * slide coroutines hold still while UploadTimeDimension.Pause is true, and that paused time does
 * not count toward their duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeImageSetAnimation : MonoBehaviour
{
    public List<Image> Images = new List<Image>();
    [Header("Movement parameters")]
    public Vector2 Direction;
    public float PositionOffset;
    public AnimationCurve MovementCurve;
    public float MovementAnimationTime;

    [Header("Color parameters")]
    public AnimationCurve FadeingCurve;
    public float FadeingAnimationTime;

    private int mCurrentlyActiveIndex;
    public int CurrentlyActiveIndex
    {
        get
        {
            return mCurrentlyActiveIndex;
        }
        set
        {
            // Out-of-range values reset to 0 rather than clamp, so both -1 and Images.Count select
            // the first image.
            if (value >= Images.Count || value < 0)
            {
                mCurrentlyActiveIndex = 0;
            }
            else
            {
                mCurrentlyActiveIndex = value;
            }
        }
    }

    void Start()
    {
        // Starts at 1 because index 0 is the initial active image and keeps its alpha.
        for (int i = 1; i < Images.Count; i++)
        {
            Image image = Images[i];
            Color c = image.color;
            c.a = 0;
            image.color = c;
        }
    }

    [ContextMenu("Transition to next image")]
    public void TransitionToNextImage(bool instant = false)
    {
        // With 3 images and active index 2, this gives 3, which wraps to 0.
        int transitionImageIndex = CurrentlyActiveIndex + 1;
        if (transitionImageIndex >= Images.Count)
        {
            transitionImageIndex = 0;
        }
        TransitionToImage(transitionImageIndex, false);
    }

    void TransitionToImage(int transitionImageIndex, bool instant = false)
    {
        Image currentImage = Images[CurrentlyActiveIndex];
        Image transitionImage = Images[transitionImageIndex];

        StartCoroutine(FadeImage(currentImage, false, instant));
        StartCoroutine(FadeImage(transitionImage, true, instant));

        // The index changes before the fades finish, so a second call during a transition fades
        // out the new target while the earlier coroutines are still running.
        CurrentlyActiveIndex = transitionImageIndex;
    }

    IEnumerator MoveImage(Image image, bool fadeIn, bool instant = false)
    {
        if (instant)
        {
            yield break;
        }

        float i = 0.0f;
        float rate = 1.0f / MovementAnimationTime;
        Vector2 origPosition = image.rectTransform.anchoredPosition;
        Vector2 from = Vector2.zero;
        Vector2 to = Vector2.zero;

        if (fadeIn)
        {
            // With Direction (1,0), PositionOffset 50 and a position of (0,0), fading in slides
            // from (-50,0) to (0,0), and fading out slides from (0,0) to (50,0).
            from = image.rectTransform.anchoredPosition - Direction * PositionOffset;
            to = image.rectTransform.anchoredPosition;
        }
        else
        {
            from = image.rectTransform.anchoredPosition;
            to = image.rectTransform.anchoredPosition + Direction * PositionOffset;
        }

        while (i < 1.0f)
        {
            while (UploadTimeDimension.Pause)
            {
                yield return null;
            }
            image.rectTransform.anchoredPosition = Vector2.Lerp(from, to, MovementCurve.Evaluate((i)));
            i += Time.deltaTime * rate;
            yield return null;
        }

        // Snaps back to the starting position, so an image that has slid out returns to its place
        // once the slide ends.
        image.rectTransform.anchoredPosition = origPosition;
    }

    IEnumerator FadeImage(Image image, bool fadeIn, bool instant = false)
    {
        float i = 0.0f;
        float rate = 1.0f / FadeingAnimationTime;
        Color from;
        Color to;

        if (fadeIn)
        {
            // Both ends are white, so any tint colour on the image is replaced by white and only
            // alpha changes.
            from = Color.white;
            from.a = 0;
            to = Color.white;
        }
        else
        {
            from = Color.white;
            to = Color.white;
            to.a = 0;
        }

        if (instant)
        {
            image.color = to;
            yield break;
        }

        while (i < 1.0f)
        {
            while (UploadTimeDimension.Pause)
            {
                yield return null;
            }
            image.color = Color.Lerp(from, to, FadeingCurve.Evaluate((i)));
            i += Time.deltaTime * rate;
            yield return null;
        }
        // The last frame in the loop evaluates the curve below 1, so the end colour is set exactly
        // here.
        image.color = to;
    }
}
