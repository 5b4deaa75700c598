/*
 * Animates one background box of a text chunk by lerping its RectTransform width between zero and
 * its original width, then restores the shared button colours once the chunk's boxes settle.
 * Initialize records the original size and normal colour and collapses the width to zero.
 * LaunchAnimation picks a direction and either snaps the width at once or starts a lerp that
 * Update advances each frame. When a lerp ends, AnimationEnded starts ResetSiblingColors, which
 * waits until every box of the same chunk has stopped, resets their colours unless the chunk was
 * inserted or blocked by a conflicting chunk, and removes their animation components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChunkBoxDiscoveryAnimation : MonoBehaviour
{

    public RectTransform _rect;

    private Vector2 _origSize;

    private Vector2 _targetSize;

    public bool PerformingWidthLerp;

    private float _time;

    private float _rate;

    private float _lerpProgress;

    private Selectable _selectable;

    private Color _normalColor;

    public TextDataChunk Chunk;
    private bool _initialized;
    public bool _reverse;

    private RectTransform Rect
    {
        get
        {
            if (_rect == null)
            {
                _rect = GetComponent<RectTransform>();
            }

            return _rect;
        }
    }

    private Selectable  Sel
    {
        get
        {
            if (_selectable == null)
            {
                _selectable = GetComponent<Selectable>();
            }

            return _selectable;
        }
    }

    void Start ()
	{
	    if (!_initialized)
	    {
            Initialize();
	    }	    
	}

    void Initialize()
    {
        _lerpProgress = 0;

        _origSize = Rect.sizeDelta;
        Rect.sizeDelta = new Vector2(0, Rect.sizeDelta.y);

        ColorBlock cb = Sel.colors;
        _normalColor = cb.normalColor;

        _initialized = true;

        // Marks the freshly collapsed box as being in the reverse state, so the first
        // LaunchAnimation(false) passes the direction check while a further reverse call returns
        // early.
        _reverse = true;
    }

    void OnDisable()
    {
        // Disabling mid-lerp snaps the box to its target width so it never stays half-sized, and
        // ends the animation bookkeeping.
        if (PerformingWidthLerp)
        {
            Rect.sizeDelta = _targetSize;
            AnimationEnded();
        }
    }

	void Update ()
	{

        if (PerformingWidthLerp)
        {
            if (_lerpProgress < 1)
            {
                _lerpProgress += Time.deltaTime * _rate;
                // Lerping from the current size with a growing progress value eases out and lands
                // exactly on the target once progress reaches 1; with _time 1.0 the rate is 1, so
                // about 60 frames pass at 60 frames a second.
                Rect.sizeDelta = Vector2.Lerp(Rect.sizeDelta, _targetSize, _lerpProgress);
            }
            else
            {
                if (_reverse)
                {
                    // Deactivating triggers OnDisable while PerformingWidthLerp is still true, and
                    // OnDisable already calls AnimationEnded; the call below then only clears the
                    // flag again, and neither call starts the coroutine because the object is
                    // inactive.
                    gameObject.SetActive(false);
                }
                AnimationEnded();
            }
        }
	}

    void AnimationEnded()
    {
        PerformingWidthLerp = false;

        if (gameObject.activeInHierarchy && Chunk != null)
        {
            StartCoroutine(ResetSiblingColors());
        }
    }

    public IEnumerator ResetSiblingColors()
    {
        //wait until all other discovery animations are finished
        for (int i = 0; i < Chunk.BackgroundButtons.Count; i++)
        {
            ChunkBoxDiscoveryAnimation boxAnimation = Chunk.BackgroundButtons[i].GetComponent<ChunkBoxDiscoveryAnimation>();
            // Each box must carry this component; the first loop moves on only once that box's
            // lerp flag is false.
            while (boxAnimation.PerformingWidthLerp)
            {
                yield return null;
            }
        }

        for (int i = 0; i < Chunk.BackgroundButtons.Count; i++)
        {
            ChunkBoxDiscoveryAnimation boxAnimation = Chunk.BackgroundButtons[i].GetComponent<ChunkBoxDiscoveryAnimation>();

            if (!Chunk.WasInsertedIntoProfile && !Chunk.InactiveDueToInsertingOtherConflictingChunk)
            {
                boxAnimation.ResetColor();
            }

            // This destroys the component on every box of the chunk, including this one, so no
            // further launches or colour resets happen through them.
            Destroy(boxAnimation);
        }
    }

    public void ResetColor()
    {
        ColorBlock cb = Sel.colors;
        cb.normalColor = _normalColor;
        Sel.colors = cb;
    }

    public void LaunchAnimation(bool reverse = false, bool instant = false)
    {

        //the animation may be launched before Start ran, so initialize here if needed
        if (!_initialized)
        {
            Initialize();
        }
        else
        {
            // XOR is false when the requested direction equals the current one, so repeated calls
            // in the same direction are ignored.
            if (!(reverse ^ _reverse)) //only continue if the animation is performed in a different direction since the last call of this method
            {
                return;
            }
        }

        _reverse = reverse;

        _targetSize = reverse ? new Vector2(0, _origSize.y) : _origSize;

        if (!instant)
        {
            _lerpProgress = 0;

            // Each box picks its own duration between 0.5 and 1.5 seconds, so boxes finish at
            // different times; for example 0.5 gives a rate of 2 progress per second.
            _time = Random.Range(0.5f, 1.5f);
            _rate = 1 / _time;

            PerformingWidthLerp = true;
        }
        else
        {
            // The instant path never sets PerformingWidthLerp, so it triggers no colour reset.
            Rect.sizeDelta = _targetSize;

            if (_reverse)
            {
                gameObject.SetActive(false);
            }
        }

    }
}
