/*
 * Cycles a banner through its direct child transforms forever, either cross-fading one child into
 * the next or sliding all children by one child's size. Awake gathers the children, takes the
 * first child's size as the step, sets up the starting state and starts a looping coroutine. Each
 * loop pass starts one transition and then waits for the transition plus the pause. Swipe
 * transitions run on a tween whose finish callback rotates the child list, so a child's list index
 * matches its slot on the next pass. Cross-fade instead advances an index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions.Tweens;

public class DynamicBanner : MonoBehaviour
{
    [SerializeField]
    private AnimationStyle _animationStyle;

    /// <summary>
    /// Created only for the swipe styles; in CrossFade mode it stays null, and AnimateBanner never
    /// uses it there.
    /// </summary>
    private TweenRunner<FloatTween> _floatTweenRunner;

    [SerializeField]
    private bool _reverseAnimations;

    public List<Transform> _elements;

    public float _animationDuration = 2;

    public float _pauseDuration = 7;

    /// <summary>
    /// Index of the currently shown child in CrossFade mode; the swipe styles do not use it.
    /// </summary>
    private int _postion;

    /// <summary>
    /// Size of the first child, used as the distance of one slide step; every child is spaced by
    /// it, so children of other sizes overlap or leave gaps.
    /// </summary>
    private Vector2 _offset;

    /// <summary>
    /// Kept so StopAnimation stops the same enumerator that StartAnimation ran; starting it again
    /// resumes that loop where it stopped rather than starting a fresh one.
    /// </summary>
    private IEnumerator _coroutine;

    private void Awake()
    {
        _elements = new List<Transform>();
        foreach (Transform child in transform)
        {
            _elements.Add(child);
        }

        // Needs at least one child; a banner with no children throws here.
        _offset = _elements[0].GetComponent<RectTransform>().sizeDelta;
        _coroutine = Loop();
        SetUpAnimations();
        StartAnimation();
    }

    private void SetUpAnimations()
    {
        switch (_animationStyle)
        {
            case AnimationStyle.CrossFade:
                // Starts on the last index so the first SetPosition wraps it to 0, e.g. with 3
                // children (2+1)%3 = 0.
                _postion = _elements.Count - 1;
                for (int i = 1; i < _elements.Count; i++)
                {
                    foreach (UnityEngine.UI.Image image in _elements[i].GetComponentsInChildren<UnityEngine.UI.Image>())
                    {
                        // A duration of 0 hides every child but the first immediately.
                        image.CrossFadeAlpha(0, 0, true);
                    }

                    foreach (TMPro.TextMeshProUGUI text in _elements[i].GetComponentsInChildren<TMPro.TextMeshProUGUI>())
                    {
                        text.CrossFadeAlpha(0, 0, true);
                    }
                }

                break;
            case AnimationStyle.verticalSwipe:
                _floatTweenRunner = new TweenRunner<FloatTween>();
                _floatTweenRunner.Init(this);
                // Lays the children one step apart, starting half a step from the centre; e.g.
                // height 100 and three children give y 50, 150, 250, or -50, 50, 150 when
                // reversed.
                float start = _reverseAnimations ? -.5f : .5f;
                for (int i = 0; i < _elements.Count; i++)
                {
                    _elements[i].localPosition = new Vector3(_elements[i].localPosition.x, start * _offset.y + (i * _offset.y));
                }

                break;
            case AnimationStyle.horizontalSwipe:
                _floatTweenRunner = new TweenRunner<FloatTween>();
                _floatTweenRunner.Init(this);
                // Horizontal layout starts a whole step off; e.g. width 200 gives x -200, 0, 200
                // for three children, or 200, 400, 600 when reversed.
                float start2 = _reverseAnimations ? 1 : -1;
                for (int i = 0; i < _elements.Count; i++)
                {
                    _elements[i].localPosition = new Vector3(start2 * _offset.x + (i * _offset.x), _elements[i].localPosition.y);
                }

                break;
        }
    }

    public void StartAnimation()
    {
        StartCoroutine(_coroutine);
    }

    public void StopAnimation()
    {
        StopCoroutine(_coroutine);
    }

    private IEnumerator Loop()
    {
        while (true)
        {
            AnimateBanner();
            // Waiting for both durations keeps a new transition from starting while the previous
            // one still runs.
            yield return new WaitForSeconds(_pauseDuration + _animationDuration);
        }
    }

    private void AnimateBanner()
    {
        switch (_animationStyle)
        {
            case AnimationStyle.CrossFade:

                // Fades the current child out, and after SetPosition advances the index fades the
                // next child in over the same duration, so both fades run at once.
                foreach (UnityEngine.UI.Image image in _elements[_postion].GetComponentsInChildren<UnityEngine.UI.Image>())
                {
                    image.CrossFadeAlpha(0, _animationDuration, true);
                }

                foreach (TMPro.TextMeshProUGUI text in _elements[_postion].GetComponentsInChildren<TMPro.TextMeshProUGUI>())
                {
                    text.CrossFadeAlpha(0, _animationDuration, true);
                }

                SetPosition();

                foreach (UnityEngine.UI.Image image in _elements[_postion].GetComponentsInChildren<UnityEngine.UI.Image>())
                {
                    image.CrossFadeAlpha(1, _animationDuration, true);
                }

                foreach (TMPro.TextMeshProUGUI text in _elements[_postion].GetComponentsInChildren<TMPro.TextMeshProUGUI>())
                {
                    text.CrossFadeAlpha(1, _animationDuration, true);
                }

                break;
            case AnimationStyle.verticalSwipe:
                // The tween value runs 0 to 1, or 1 to 0 when reversed; ignoring time scale keeps
                // the banner moving while Time.timeScale is 0.
                FloatTween tween = new FloatTween { duration = _animationDuration, startFloat = _reverseAnimations ? 1 : 0, targetFloat = _reverseAnimations ? 0 : 1 };
                tween.ignoreTimeScale = true;
                // SetPosition runs only when the tween finishes, rotating the list for the next
                // pass.
                tween.AddOnFinishCallback(() => SetPosition());
                tween.AddOnChangedCallback(AnimateVerticalSwipe);

                // Start the tween
                _floatTweenRunner.StartTween(tween);
                break;
            case AnimationStyle.horizontalSwipe:
                FloatTween tween2 = new FloatTween { duration = _animationDuration, startFloat = _reverseAnimations ? 1 : 0, targetFloat = _reverseAnimations ? 0 : 1 };
                tween2.ignoreTimeScale = true;
                tween2.AddOnFinishCallback(() => SetPosition());
                tween2.AddOnChangedCallback(AnimateHorizontalSwipe);

                // Start the tween
                _floatTweenRunner.StartTween(tween2);
                break;
        }
    }

    private void AnimateVerticalSwipe(float value)
    {
        for (int i = 0; i < _elements.Count; i++)
        {
            // Shifts every child down by value steps from the half-step layout; e.g. height 100
            // and value 1 move y 50, 150, 250 to -50, 50, 150, so child 1 takes child 0's slot.
            _elements[i].localPosition = new Vector3(_elements[i].localPosition.x, .5f * _offset.y + (i * _offset.y) - value * _offset.y);
        }
    }

    private void AnimateHorizontalSwipe(float value)
    {
        Debug.LogError("AnimateHorizontalSwipe value: " + value);
        for (int i = 0; i < _elements.Count; i++)
        {
            // Same shift on x from a base of minus half a step; e.g. width 200 and value 0.5 put
            // three children at -200, 0, 200.
            _elements[i].localPosition = new Vector3(-.5f * _offset.x + (i * _offset.x) - value * _offset.x, _elements[i].localPosition.y);
        }
    }

    private void SetPosition()
    {
        switch (_animationStyle)
        {
            case AnimationStyle.CrossFade:
                // Moves the index one step with wrap-around; the reverse branch adds Count before
                // the second modulo because C# % keeps the sign, e.g. with 3 children 0 becomes
                // ((-1 % 3) + 3) % 3 = 2.
                _postion = _reverseAnimations ? (((_postion -= 1) % _elements.Count) + _elements.Count) % _elements.Count : (_postion += 1) % _elements.Count;
                break;
            case AnimationStyle.verticalSwipe:
                // Forward, the first child leaves the view; reversed, the last one does. It is
                // placed at the far end and moved in the list so that indices follow the slots
                // again.
                int indexToMove = _reverseAnimations ? _elements.Count - 1 : 0;
                _elements[indexToMove].localPosition = new Vector3(_elements[indexToMove].localPosition.x, 0.5f * _offset.y + _elements.Count - 1f * +_offset.y);
                if (!_reverseAnimations)
                {
                    // Appending first and then removing the old front entry turns the list one
                    // step.
                    _elements.Add(_elements[indexToMove]);
                    _elements.RemoveAt(indexToMove);
                }
                else
                {
                    // Inserting at 0 shifts the old last entry up by one, hence
                    // RemoveAt(indexToMove + 1).
                    _elements.Insert(0, _elements[indexToMove]);
                    _elements.RemoveAt(indexToMove + 1);
                }

                break;
            case AnimationStyle.horizontalSwipe:
                int indexToMove2 = _reverseAnimations ? _elements.Count - 1 : 0;
                _elements[indexToMove2].localPosition = new Vector3(-0.5f * _offset.x + _elements.Count - 1f * +_offset.x, _elements[indexToMove2].localPosition.y);
                if (!_reverseAnimations)
                {
                    _elements.Add(_elements[indexToMove2]);
                    _elements.RemoveAt(indexToMove2);
                }
                else
                {
                    _elements.Insert(0, _elements[indexToMove2]);
                    _elements.RemoveAt(indexToMove2 + 1);
                }

                break;
        }
    }

    private enum AnimationStyle
    {
        CrossFade,
        verticalSwipe,
        horizontalSwipe
    }
}
