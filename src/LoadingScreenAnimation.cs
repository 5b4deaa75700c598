using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Spins LoadingIcon while enabled; StopAndDoCompletionAnimation turns the icon's parent edge-on,
/// then turns FinishedImage in from edge-on to facing the camera.
/// </summary>
public class LoadingScreenAnimation : MonoBehaviour
{
    /// <summary>
    /// Animated Loading Icon
    /// </summary>
    public Image LoadingIcon;

    /// <summary>
    /// Generic image to display at the end
    /// </summary>
    public Image FinishedImage;

    /// <summary>
    /// The animation curve to use for the speed of the spin
    /// </summary>
    public AnimationCurve SpeedUpCurve;

    /// <summary>
    /// the coroutine that is executing the animation, which can be cancelled.
    /// </summary>
    private Coroutine mAnimationCoroutine;

    private void OnEnable()
    {
        // Ensure everything is nicely back to normal (if disabled during the finishing animation for instance)
        if (FinishedImage != null)
        {
            // reset the finished image
            FinishedImage.transform.eulerAngles = Vector3.zero;
            FinishedImage.gameObject.SetActive(false);
        }

        if (LoadingIcon != null)
        {
            // reset the loading icon
            LoadingIcon.transform.parent.eulerAngles = Vector3.zero;
        }

        // 3 seconds per curve cycle at up to 6.5 degrees per frame; the negative speed spins
        // around Z in the negative direction.
        mAnimationCoroutine = StartCoroutine(RunRotationAnimation(3f, -6.5f));
    }

    private void OnDisable()
    {
        // cancel the running animation
        StopCoroutine(mAnimationCoroutine);
    }
    
    /// <summary>
    /// Stops the rotation animation and shows the finished image by animating that too.
    /// Does also make sure to call the optional callback at the end.
    /// </summary>
    /// <param name="callback">Callback. Can be null.</param>
    public IEnumerator StopAndDoCompletionAnimation(UnityEngine.Events.UnityAction callback = null)
    {
        // cancel the running animation
        StopCoroutine(mAnimationCoroutine);

        // Start the RotateAndStop animation on the LoadingIcon parent 
        yield return StartCoroutine(RotateY(5f, 90f, LoadingIcon.transform.parent, true));
        
        // Without a FinishedImage the sequence ends after the parent has turned to 90 degrees, and
        // the callback still runs.
        if (FinishedImage != null)
        {
            // activate the target
            FinishedImage.gameObject.SetActive(true);
            // Starting at 90 degrees shows the image edge-on, so it appears to continue the
            // parent's flip as it turns back to 0.
            FinishedImage.transform.eulerAngles = new Vector3(0f, 90f, 0f);

            // Start the Animation on the FinishedImage as well and wait until it's complete
            yield return StartCoroutine(RotateY(5f, 0f, FinishedImage.transform, false)); 
        }

        if (callback != null)
        {
            // finally call the callback
            callback();
        }
    }

    /// <summary>
    /// Animated the rotation of the y axis until it reaches a threshold
    /// </summary>
    /// <param name="speed">Speed at which the transform is rotated around the Y axis</param>
    /// <param name="threshold">Specifies the target Y's value</param>
    /// <param name="t">The target transform to rotate</param>
    /// <param name="smallerThan">If set to <c>true</c> smaller than.</param>
    private IEnumerator RotateY(float speed, float threshold, Transform t, bool smallerThan)
    {
        // eulerAngles.y is read back in the range 0 to 360, so each branch clamps to keep the
        // angle from wrapping past its threshold.
        if (smallerThan)
        {
            while (t.eulerAngles.y < threshold)
            {
                // rotate around the Y axis by speed degrees each frame
                t.Rotate(Vector3.up, speed);

                // make sure we do not go beyond our maximum (Is important when the animation is retriggered and the y rotation is set back to 0)
                float y = Mathf.Clamp(t.eulerAngles.y, 0f, threshold);

                // make sure rotation around X and Z is zero
                t.eulerAngles = new Vector3(0f, y, 0f);

                yield return null;
            }
        }
        else
        {
            // With speed 5 from 90 this takes 18 frames to reach 0; the loop stops once y is no
            // longer above the threshold.
            while (t.eulerAngles.y > threshold)
            {
                // rotate around the Y axis by speed degrees each frame
                t.Rotate(Vector3.up, -speed);

                // goes to 359 before reaching 90 ~> set it back to zero
                if (t.eulerAngles.y > 90f)
                {
                    // make sure rotation around X, Y and Z is zero
                    t.eulerAngles = Vector3.zero;
                }

                // make sure we do not go beyond our maximum (Is important when the animation is retriggered and the y rotation is set back to 0)
                float y = Mathf.Clamp(t.eulerAngles.y, threshold, 90f);

                // make sure rotation around X and Z is zero
                t.eulerAngles = new Vector3(0f, y, 0f);

                yield return null;
            }
        }
    }

    /// <summary>
    /// Main animation loop that accelerates the circle at the start and reaches a maximum at around 30% 
    /// </summary>
    /// <param name="time">Time (in seconds) until the animation is complete</param>
    /// <param name="speed">Speed in degrees by which the animateable element is rotated</param>
    private IEnumerator RunRotationAnimation(float time, float speed)
    {
        // i is the normalized position on SpeedUpCurve, from 0 to 1; rate turns seconds into that
        // range, e.g. time 3 gives rate 0.333.
        float i = 0;
        float rate = 1 / time;

        // Falls back to an Image on this object, so the component can sit directly on the icon.
        if (LoadingIcon == null)
        {
            LoadingIcon = GetComponent<Image>();
        }

        // Runs until stopped by OnDisable or StopAndDoCompletionAnimation.
        while (true)
        {
            // rotate the target accelerated over time
            LoadingIcon.transform.Rotate(Vector3.forward, speed * SpeedUpCurve.Evaluate(i));

            // time handling
            i += Time.deltaTime * rate;
            // Restarting at 0 replays the curve from its start each cycle, so the speed follows
            // the curve's shape again every 3 seconds.
            if (i > 1f)
            {
                i = 0;
            }

            yield return null;
        }
    }
}
