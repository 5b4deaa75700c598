/*
 * Plays a timed sequence of sprites on an Image, and must be run as a coroutine. Each step waits
 * its delay, swaps in the sprite, plays its sound if one is set, and can fade the sprite in.
 * Pressing Escape sets an abort flag that stops the sequence before the next step. When the image
 * is set to be disabled, the sequence waits 3 seconds after a full run, or none after an abort,
 * and then hides the image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Image))]
public class SpriteSequence : MonoBehaviour
{
    public List<Sprite> _sprites;
    public List<float> _delaySecondsBeforeShowing;
    public List<AudioClip> _sounds;
    public bool _disableImageWhenDone = true;
    public List<float> _fadeInSeconds;

    private bool _abort;
    private Image _image;
    private AudioSource _audio;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
    }

    public IEnumerator StartSequence()
    {
        _abort = false;
        _image = GetComponent<Image>();
        _image.enabled = true;
        // Sorting order 5000 draws the parent canvas above canvases that have a lower order.
        gameObject.GetComponentInParent<Canvas>().sortingOrder = 5000;
        if (_image == null)
        {
            yield break;
        }
        // Sprites, delays and sounds are matched by index and must have equal counts. The fade-in
        // list is optional and may be shorter.
        if (_sprites.Count != _delaySecondsBeforeShowing.Count ||
            _delaySecondsBeforeShowing.Count != _sounds.Count)
        {
            Debug.LogWarning("SpriteSequence: _sprites.Count != _delaySeconds.Count or _delaySecondsBeforeShowing.Count != _sounds.Count, aborting.");
            yield break;
        }
        for (int i = 0; i < _sprites.Count; i++)
        {
            // The flag is checked before each delay. If Escape is pressed during a delay, that
            // step's sprite still appears, and the loop stops at the next check.
            if (_abort)
            {
                break;
            }

            yield return new WaitForSeconds(_delaySecondsBeforeShowing[i]);
            _image.sprite = _sprites[i];
            if (_sounds[i] != null)
            {
                _audio.clip = _sounds[i];
                _audio.Play();
            }
            // A missing or zero fade entry shows the sprite at once.
            if (_fadeInSeconds != null && i < _fadeInSeconds.Count && _fadeInSeconds[i] != 0f)
            {
                _image.canvasRenderer.SetAlpha(0f);
                // The fade uses scaled time, so it slows or stops with Time.timeScale.
                _image.CrossFadeAlpha(1f, _fadeInSeconds[i], false);
            }
        }

        if (_disableImageWhenDone)
        {
            if (!_abort)
            {
                yield return new WaitForSeconds(3f);
            }
            _image.enabled = false;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Only StartSequence clears this flag, so a press between runs is reset when the next
            // run starts.
            _abort = true;
        }
    }
}
