/*
 * Provides a hoverable person bookmark: on pointer enter it scales to 1.15, forwards enter and
 * select to _nameSelection and highlights the relationship graph edges for _personId; on pointer
 * exit it reverses all three. It also sets the portrait sprite, either directly or, when no
 * portrait Image is assigned, by storing it in _portraitBeforeTarget.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;




public class TargetPersonBookmark : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float _transitionDuration = 0.3f;

    private static readonly float NORMAL_SCALE = 1.0f;
    private static readonly Vector3 HOVERED_SCALE_VECTOR = new Vector3(1.15f, 1.15f, 1.15f);
    private static readonly Vector3 NORMAL_SCALE_VECTOR = Vector3.one;

    public TextMeshProUGUI _nameLabel;
    public Image _portrait;
    public Button _button;
    public Selectable _nameSelection;
    public string _personId;

    [HideInInspector]
    public Sprite _portraitBeforeTarget;

    Transform _transform;
    private Vector2 _lastPointerPosition;

    public float _currentScaling = NORMAL_SCALE;
    TweenRunner<FloatTween> _scaleTweenRunner;
    TweenRunner<FloatTween> _scaleYTweenRunner;
    
    private void Awake()
    {
        _transform = transform;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        // Only enter records the pointer position, so an exit reported at that same position is
        // ignored; e.g. enter at (100, 200) followed by exit at (100, 200) leaves the bookmark
        // scaled up and highlighted.
        if (eventData.position != _lastPointerPosition)
        {
            transform.localScale = HOVERED_SCALE_VECTOR;


            _lastPointerPosition = eventData.position;
			_nameSelection.OnPointerEnter(eventData);
			_nameSelection.OnSelect(eventData);

            Orwell.Applications.ApplicationManager.Profile.RelationshipPresenter.HighlightGraphEdges(true, _personId);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {

        if (eventData.position != _lastPointerPosition)
        {
			transform.localScale = NORMAL_SCALE_VECTOR;

			_nameSelection.OnPointerExit(eventData);
			_nameSelection.OnDeselect(eventData);

            Orwell.Applications.ApplicationManager.Profile.RelationshipPresenter.HighlightGraphEdges(false, _personId);
        }
    }

    FloatTween CreateFloatTween(float startFloat, float targetFloat, UnityEngine.Events.UnityAction<float> callback)
    {
        // Builds a tween that runs from startFloat to targetFloat over _transitionDuration seconds
        // and reports each value to callback.
        var floatTween = new FloatTween { duration = _transitionDuration, startFloat = startFloat, targetFloat = targetFloat };
        floatTween.AddOnChangedCallback(callback);

        return floatTween;
    }

    void ChangeScaling(float value)
    {
        
        // The Vector2 converts to a Vector3 whose z is 0.
        _transform.localScale = new Vector2(_currentScaling, _currentScaling);
    }

    public void SetPortrait(Sprite sprite)
    {
        // A null sprite leaves the current portrait unchanged.
        if (sprite == null)
            return;

        if (_portrait == null)
            _portraitBeforeTarget = sprite;
        else
        {
            _portrait.sprite = sprite;
            (_portrait.transform as RectTransform).sizeDelta = new Vector2(180f, 180f);
        }
    }

    public void InitAnonymousPortrait(string personId)
    {
        SetPortrait(PortraitManager.GetAnonymousRelationshipFinderPortrait(personId));
    }
}
