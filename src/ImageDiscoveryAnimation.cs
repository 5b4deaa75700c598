/*
 * Plays a one-shot size pop on an Image. LaunchAnimation snaps the RectTransform to the given
 * size. Update then eases it to the original size plus 15 units in each axis over FirstLerpTime,
 * and then back to the original size over SecondLerpTime. The component then removes itself. The
 * two static durations are shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageDiscoveryAnimation : MonoBehaviour
{
    public static float FirstLerpTime = 0.4f;
    public static float SecondLerpTime = 0.2f;

    private Vector2 _origSize;
    private Vector2 _imageSize;
    private Vector2 _firstSize;
    private Vector2 _lerpSize;

    private float _time;
    private float _rate;
    private float _lerpProgress;

    private bool _firstLerpDone;
    private bool _secondLerpDone;

    public bool PerformingSizeLerp { get; private set; }

    /// <summary>
    /// Does nothing until LaunchAnimation sets PerformingSizeLerp.
    /// </summary>
    void Update()
    {
        if (PerformingSizeLerp)
        {
            if (_lerpProgress < 1)
            {
                _lerpProgress += Time.deltaTime * _rate;
                // Lerps from the current size each frame with a rising _lerpProgress. This eases toward
                // _lerpSize and lands on it once _lerpProgress reaches 1.
                transform.GetComponent<RectTransform>().sizeDelta = Vector2.Lerp(transform.GetComponent<RectTransform>().sizeDelta, _lerpSize, _lerpProgress);
            }
            else
            {
                // The first time progress reaches 1, progress resets and the second phase targets
                // the original size. The next time progress reaches 1, the animation ends.
                if (!_firstLerpDone)
                {
                    _lerpProgress = 0.0f;
                    _lerpSize = _origSize;

                    _time = SecondLerpTime;
                    _rate = 1.0f / _time;
                    _firstLerpDone = true;
                }
                else
                {
                    EndAnimation();
                }
            }
        }
    }

    private void EndAnimation()
    {
        PerformingSizeLerp = false;
        // Removes only this component. The Image and its GameObject stay.
        Destroy(this);
    }

    public void LaunchAnimation(Vector2 imageSize)
    {
        _time = FirstLerpTime;
        _rate = 1.0f / _time;

        _origSize = transform.GetComponent<RectTransform>().sizeDelta;
        _imageSize = imageSize;
        // An original size of (100,40) gives a first target of (115,55).
        _firstSize = _origSize + new Vector2(15, 15);
        _lerpSize = _firstSize;
        transform.GetComponent<RectTransform>().sizeDelta = _imageSize;

        _lerpProgress = 0.0f;
        _firstLerpDone = false;
        
        PerformingSizeLerp = true;
    }

    private void OnDisable()
    {
        // If the object is disabled mid-animation, the original size is restored and the component
        // removed, so no enlarged size is left behind.
        if (PerformingSizeLerp)
        {
            transform.GetComponent<RectTransform>().sizeDelta = _origSize;
            Destroy(this);
        }
    }
}
