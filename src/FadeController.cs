/*
 * Starts one fade of the linked animator's elements when this object starts, in or out, after the
 * configured delay.
 */
using UnityEngine;

public class FadeController : MonoBehaviour
{
    public FadeInOutAnimator _animator;
    public bool _fadeIn;
    public float _invokeAfterSeconds = 0f;
    public float _fadeDuration;


    // Use this for initialization
    private void Start()
    {
        StartCoroutine(_animator.FadeAllAtOnce(_fadeIn, _fadeDuration, _invokeAfterSeconds));
    }
}
