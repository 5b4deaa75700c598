/*
 * Makes a wallpaper of images shimmer. Start hides every image at once and gives each a weight
 * from its distance to a fixed centre point. It then starts _numberOfConcurrentPolygonFades fade
 * chains, 0.4 seconds apart. Each chain fades a random image up to a random alpha scaled by its
 * weight, holds for the fade duration, starts fading it back to 0, and immediately starts the next
 * cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WallpaperAnimation : MonoBehaviour
{
    public UnityEngine.UI.Image[] _images;
    private float[] _distanceWeights;
    public int _numberOfConcurrentPolygonFades;
    public float _minDuration;
    public float _maxDuration;
    public float _minAlpha;
    public float _maxAlpha;
    public float xScale = 1f;
    public float _alphaMin = 0.2f;

    IEnumerator Start()
    {
        if (_images == null) { yield break; }
        for (int i = 0; i < _images.Length; ++i)
        {
            // A zero duration sets each alpha to 0 at once.
            _images[i].CrossFadeAlpha(0.0f, 0.0f, false);
        }

        GetDistanceWeights();

        for (int i = 0; i < _numberOfConcurrentPolygonFades; ++i)
        {
            StartCoroutine(Animate());
            yield return new WaitForSeconds(0.4f);
        }
    }

    private void GetDistanceWeights()
    {
        float maxDistance = GetMaxDistance();
        _distanceWeights = (float[])System.Array.CreateInstance(typeof(float), _images.Length);
        Vector2 fullResolution = new Vector2(3840, -2160);
        Vector2 middle = fullResolution / 2;

        for (int i = 0; i < _images.Length; ++i)
        {
            // middle is (1920,-1080), and the max distance is its magnitude, about 2202.9. An
            // image at middle weighs 1, one at (0,0) weighs 0, and one at (960,-540) gets 0.5
            // before squaring. The absolute value makes images farther than the max distance gain
            // weight again.
            _distanceWeights[i] = Mathf.Abs(1f - (((RectTransform)_images[i].transform).anchoredPosition - middle).magnitude / maxDistance);
            // Squaring makes the weight fall off faster away from the centre: 0.5 becomes 0.25.
            _distanceWeights[i] *= _distanceWeights[i];
        }
    }

    private float GetMaxDistance()
    {
        Vector2 fullResolution = new Vector2(3840, -2160);
        Vector2 middle = fullResolution / 2;
        Vector2 vFromMiddleToMax = fullResolution - middle;
        Debug.Log("vFromMiddleToMax.magnitude: " + vFromMiddleToMax.magnitude);
        return vFromMiddleToMax.magnitude;
    }

    private IEnumerator Animate()
    {
        Color c = Color.white;
        int index = Random.Range(0, _images.Length);
        float time = Random.Range(_minDuration, _maxDuration);
        float alpha = Random.Range(_minAlpha, _maxAlpha);
        // The alpha is raised to at least _alphaMin before it is scaled by the image's weight.
        alpha = Mathf.Max(alpha, _alphaMin);

        _images[index].CrossFadeAlpha(alpha * _distanceWeights[index], time, false);
        yield return new WaitForSeconds(time);

        alpha = 0.0f;
        _images[index].CrossFadeAlpha(alpha, time, false);

        // Each cycle starts a new coroutine instead of looping, so chains run for as long as the
        // object is active. The fade-out overlaps the next cycle, and two chains can pick the same
        // image.
        StartCoroutine(Animate());
    }
}
