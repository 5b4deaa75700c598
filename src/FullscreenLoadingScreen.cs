/*
 * Shows and hides a full-screen loading overlay with a scale-and-fade pop animation, optionally
 * watching an async operation and hiding once it finishes. Only the first instance is kept, and
 * later copies destroy their GameObject. Show activates and animates in only when the overlay is
 * not already up. The operation coroutine then calls the callback once, waits the hide delay, and
 * Hide animates out and deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FullscreenLoadingScreen : MonoBehaviour
{
    public static FullscreenLoadingScreen Instance;

    public Image BackgroundImage;
    public CanvasGroup ElementsParent;

    private bool mScreenActive;
    private bool mCallbackInvoked;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Show(float hideDelay = 0, AsyncOperation operation = null, UnityAction callbackOnOperationDone = null)
    {
        if (!mScreenActive)
        {
            BackgroundImage.gameObject.SetActive(true);
            ElementsParent.gameObject.SetActive(true);
            mScreenActive = true;
            // Pop-in starts at 1.3 times size and shrinks to 1 while fading to full alpha over
            // half a second.
            StartCoroutine(PopUpAnimation(true, .5f, new Vector3(1.3f, 1.3f, 1.3f)));
        }

        if (operation != null)
        {
            StartCoroutine(RunTillOperationLoaded(hideDelay, operation, callbackOnOperationDone));
        }
    }

    private System.Collections.IEnumerator RunTillOperationLoaded(float hideDelay, AsyncOperation operation, UnityAction callback)
    {
        while (!operation.isDone)
        {
            yield return null;
        }

        // mCallbackInvoked stops a second watcher in the same show cycle from calling back again;
        // PopUpAnimation clears it when it ends.
        if (callback != null && !mCallbackInvoked)
        {
            callback();
            mCallbackInvoked = true;
        }
        yield return new WaitForSeconds(hideDelay);
        Hide();
    }

    public void Hide()
    {
        StartCoroutine(PopUpAnimation(false, .5f, new Vector3(1.3f, 1.3f, 1.3f)));
    }

    private System.Collections.IEnumerator PopUpAnimation(bool fadeIn, float time, Vector3 scaleVector)
    {
        //Formula t = 1/s <=> s = 1/t where s is the t we wait ofter each lerp, and t is the duration of the lerp seconds in int
        float rate = 1.0f / time;

        //we initialize idx = 0 just to avoid the compiler complaining that we use it without having it initialized
        float i = 0;

        Vector3 targetVector = Vector3.zero;
        float targetAlpha = 0;

        if (fadeIn)
        {
            BackgroundImage.color = Color.clear;
            ElementsParent.alpha = 0;
            ElementsParent.transform.localScale = scaleVector;

            targetVector = Vector3.one;
            targetAlpha = 1;
        }
        else
        {
            BackgroundImage.color = Color.white;
            ElementsParent.alpha = 0;
            ElementsParent.transform.localScale = Vector3.one;

            targetVector = scaleVector;
            targetAlpha = 0;
        }

        // Each frame moves from the current value toward the target by a factor i that grows to 1
        // over time seconds, covering a growing share of the remaining distance; e.g. time 0.5
        // gives rate 2, about 30 frames at 60 fps.
        while (i < 1.0f)
        {
            //The actual lerp
            BackgroundImage.color = Color.Lerp(BackgroundImage.color, new Color(1,1,1,targetAlpha), i);
            ElementsParent.alpha = Mathf.Lerp(ElementsParent.alpha, targetAlpha, i);
            ElementsParent.transform.localScale = Vector3.Lerp(ElementsParent.transform.localScale, targetVector, i);
            i += Time.deltaTime * rate;
            yield return null;
        }

        // Snaps to the exact target, since the loop can end short of it.
        BackgroundImage.color = new Color(1, 1, 1, targetAlpha);
        ElementsParent.alpha = targetAlpha;
        ElementsParent.transform.localScale = targetVector;

        // Only hiding deactivates the objects and clears mScreenActive, letting the next Show
        // animate in again.
        if (!fadeIn)
        {
            BackgroundImage.gameObject.SetActive(false);
            ElementsParent.gameObject.SetActive(false);
            mScreenActive = false;
        }

        mCallbackInvoked = false;
    }
}
