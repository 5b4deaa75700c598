/*
 * Pulses a Selectable's colour multiplier: every FlashFrequency seconds it lerps quickly up to
 * FLASH_MULTIPLIER over NormalToFlashTime, then slowly back to 1 over FlashToNormalTime, and
 * starts the wait again. Update drives both phases with one progress counter and a phase flag, and
 * OnDisable drops back to the normal multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(Selectable))]
public class ChunkFlashAnimation : MonoBehaviour
{
    private bool PerformingLerp;

    private Selectable _selectable;

    private float _toMultiplier;

    private float _time;

    private float _lerpProgress;

    private float _rate;

    private float _lastTimeStamp;

    private bool _toFlashDone;

    public float FlashFrequency = 3f;
    public float FlashToNormalTime = 4f;

    /// <summary>
    /// Static, so this rise time is shared by every flash animation; the default 0.1 seconds gives
    /// a rate of 10 progress per second.
    /// </summary>
    public static float NormalToFlashTime = 0.1f;

    private static readonly float NORMAL_MULTIPLIER = 1;
    public float FLASH_MULTIPLIER = 1.3f;

    public bool PerformAnimation = true;

    void Awake()
    {
        _selectable = GetComponent<Selectable>();
    }

    void OnEnable()
    {
        // Restarting the timestamp means the first flash comes FlashFrequency seconds after
        // enabling.
        _lastTimeStamp = Time.time;
    }

    void OnDisable()
    {
        PerformingLerp = false;
        SetSelectableColorMultiplier(NORMAL_MULTIPLIER);
    }

    void Update()
    {
        // Clearing PerformAnimation only stops new cycles from starting; a cycle already running
        // continues to its end.
        if (PerformAnimation && !PerformingLerp)
        {
            if (Time.time >= _lastTimeStamp + FlashFrequency)
            {
                _time = NormalToFlashTime;
                _rate = 1 / _time;
                _toMultiplier = FLASH_MULTIPLIER;
                PerformingLerp = true;
            }
        }

        if (PerformingLerp)
        {
            if (_lerpProgress < 1)
            {
                _lerpProgress += Time.deltaTime * _rate;
                // Lerping from the live multiplier rather than a fixed start gives an eased
                // approach that reaches the target when progress hits 1.
                SetSelectableColorMultiplier(Mathf.Lerp(_selectable.colors.colorMultiplier, _toMultiplier, _lerpProgress));
            }
            else
            {
                // The first completion switches to the fall phase (a rate of 1/4 with the
                // defaults); the second ends the cycle and stamps the time so the next flash again
                // waits FlashFrequency.
                if (!_toFlashDone)
                {
                    _lerpProgress = 0;

                    _time = FlashToNormalTime;
                    _rate = 1 / _time;
                    _toMultiplier = NORMAL_MULTIPLIER;
                    _toFlashDone = true;
                }
                else
                {
                    _lerpProgress = 0;
                    _lastTimeStamp = Time.time;
                    _toFlashDone = false;
                    PerformingLerp = false;
                }
            }
        }
    }

    void SetSelectableNormalColor(Color color)
    {
        ColorBlock cb = _selectable.colors;
        cb.normalColor = color;
        _selectable.colors = cb;
    }

    void SetSelectableColorMultiplier(float value)
    {
        ColorBlock cb = _selectable.colors;
        cb.colorMultiplier = value;
        _selectable.colors = cb;
    }
}
