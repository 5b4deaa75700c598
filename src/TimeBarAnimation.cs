/*
 * Runs a timer bar effect in three stages. First the bar fills or empties over a given time,
 * either by width or by Image.fillAmount. Then it flashes to LightUpColor, and then it fades to
 * transparent. Start records the full size and colour and collapses the bar. After each run the
 * bar is reset and hidden, ready for the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TimeBarAnimation : MonoBehaviour
{
    public Color LightUpColor;

    public float LightUpTime = 0.15f;
    public float FadeOutTime = 0.3f;

    public bool _spriteIsFlipped;
    public bool _useFilledMode;

    private Image mImage;
    private Vector2 mFilledSize;
    private Color mOriginalColor;

    void Start()
    {
        mImage = GetComponent<Image>();
        mImage.enabled = false;
        // A (0, 0.5) pivot keeps the left edge fixed while sizeDelta.x changes, so the bar grows
        // to the right.
        mImage.rectTransform.SetPivot(new Vector2(0.0f, 0.5f));
        // The full size is captured before Reset collapses the width, so the size set in the
        // editor is the target width.
        mFilledSize = mImage.rectTransform.sizeDelta;
        mOriginalColor = mImage.color;
        Reset();
    }

    public void StartAnimation(float time, bool reverse)
    {
        StartCoroutine(FullAnimation(time, reverse));
    }

    private IEnumerator FullAnimation(float time, bool reverse)
    {
        mImage.enabled = true;
        if (_useFilledMode)
        {
            yield return StartCoroutine(FillBarAnimationFilledMode(time, reverse));
        }
        else
        {
            yield return StartCoroutine(FillBarAnimation(time, reverse));
        }
        yield return StartCoroutine(LerpColorAnimation(LightUpColor, LightUpTime));
        // The fade goes to the original colour's RGB with alpha 0, starting from the flash colour.
        Color clear = mOriginalColor;
        clear.a = 0.0f;
        yield return StartCoroutine(LerpColorAnimation(clear, FadeOutTime));
        // Restores the original colour and the empty bar, so the next run starts from the same
        // state.
        Reset();
        mImage.enabled = false;   
    }

    private IEnumerator FillBarAnimationFilledMode(float time, bool reverse)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        // Reverse drains from full (1) to empty (0). Otherwise the bar fills from 0 to 1.
        int start = reverse ? 1 : 0;
        int end = reverse ? 0 : 1;

        while (i < 1.0f)
        {
            while (UploadTimeDimension.Pause)
            {
                yield return null;
            }
            mImage.fillAmount = Mathf.Lerp(start, end, i);
            i += rate * Time.deltaTime;
            yield return null;
        }
        mImage.fillAmount = end;
    }

    private IEnumerator FillBarAnimation(float time, bool reverse)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        // Only the width animates. The height stays at the current value.
        Vector2 start = reverse ? mFilledSize : new Vector2(0.0f, mImage.rectTransform.sizeDelta.y);
        Vector2 end = reverse ? new Vector2(0.0f, mImage.rectTransform.sizeDelta.y) : mFilledSize;

        while (i < 1.0f)
        {
            while (UploadTimeDimension.Pause)
            {
                yield return null;
            }
            mImage.rectTransform.sizeDelta = Vector2.Lerp(start, end, i);
            i += rate * Time.deltaTime;
            yield return null;
        }
        mImage.rectTransform.sizeDelta = end;
    }

    /// <summary>
    /// Starts from whatever colour the image has now. Unlike the fill stages, it does not wait
    /// while UploadTimeDimension.Pause is true.
    /// </summary>
    private IEnumerator LerpColorAnimation(Color endColor, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        Color start = mImage.color;
        while (i < 1.0f)
        {
            mImage.color = Color.Lerp(start, endColor, i);
            i += rate *Time.deltaTime;
            yield return null;
        }
        mImage.color = endColor;
    }

    private void Reset()
    {
        if (_useFilledMode)
        {
            mImage.fillAmount = 0f;
        }
        else
        {
            mImage.rectTransform.sizeDelta = new Vector2(0.0f, mImage.rectTransform.sizeDelta.y);
        }
        mImage.color = mOriginalColor;
    }
}
