/*
 * Drives one episode tile in a menu. Clicking a reached tile toggles it between a 270-square
 * expanded size and a 180-square shrunk size, reports the change through the click callback and
 * plays a sound. Unreached tiles ignore clicks and are drawn with a shared greyscale material.
 * Sizes go through the LayoutElement's preferred width and height, animated by a coroutine whose
 * handle is kept so a new resize stops the running one. The small label shows on hover only while
 * shrunk.
 */
using Orwell.Applications;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEpisodeSlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void ButtonEvent(UIEpisodeSlot slot);

    public UnityEngine.Color _labelColorActive = new Color(0.015686275f, 0.1882353f, 0.2901961f); //004.048.074
    public UnityEngine.Color _labelColorInactive = new Color(0.34901962f, 0.42745098f, 0.4745098f); //89.109.121

    public GameObject _labelExpanded;
    public GameObject _labelShrinked;

    private bool _episodeReached;

    public int EpisodeIndex;
    private ButtonEvent OnButtonClick;

    public UnityEvent OnMainMenuFirstStartEnded { private get; set; }

    private UnityEngine.UI.LayoutElement _layout;
    private bool _isExpanded;
    private Coroutine mResizeRoutine;
    private static readonly float EXPAND_WIDTH = 270;
    private static readonly float SHRINK_WIDTH = 180;
    private static readonly float SHRINK_HEIGHT = 180;

    /// <summary>
    /// Loaded once from Resources and shared by every slot.
    /// </summary>
    private static Material _greyscaleMaterial;

    public bool StartExpanded;
    void Awake()
    {
        if(_layout == null)
        {
            _layout = GetComponent<LayoutElement>();
        }

        if(_greyscaleMaterial == null)
        {
            _greyscaleMaterial = Resources.Load<Material>("Greyscale");
        }
    }

    void Start()
    {
        // Both branches pass true, so the starting size is reached through the 0.5 s resize
        // animation.
        if (StartExpanded)
        {
            Expand(true);   
        }
        else
        {
            Shrink(true);
        }
    }

    public void SetClickEvent(ButtonEvent e)
    {
        OnButtonClick = e;
    }

    /// <summary>
    /// Clicks are ignored until SetEpisodeAlreadyPlayed has marked the episode reached.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_episodeReached)
        { 
            return;
        }

        ToggleExpand();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!_isExpanded)
        {
            _labelShrinked.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!_isExpanded)
        {
            _labelShrinked.SetActive(false);
        }
    }

    public void SetEpisodeAlreadyPlayed(bool reached)
    {
        _episodeReached = reached;

        // A null material makes the Image fall back to its default UI material.
        gameObject.GetComponent<Image>().material = reached ? null : _greyscaleMaterial;

        _labelShrinked.GetComponent<TMPro.TextMeshProUGUI>().color = reached ? _labelColorActive : _labelColorInactive;   
    }

    public void SetEpisodeLabel(string text)
    {
        if (_labelShrinked != null)
        { 
            _labelShrinked.GetComponent<TMPro.TextMeshProUGUI>().text = text;
        }

        if(_labelExpanded != null)
        {
            _labelExpanded.GetComponent<TMPro.TextMeshProUGUI>().text = text;
        }
    }

    /// <summary>
    /// The callback receives this slot on expand and null on shrink. SetClickEvent must have been
    /// called before a reached slot is clicked.
    /// </summary>
    private void ToggleExpand()
    {
        if (_isExpanded)
        {
            Shrink();
            OnButtonClick.Invoke(null);
        }
        else
        {
            Expand();
            OnButtonClick.Invoke(this);
        }

        AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep, false);
    }

    /// <summary>
    /// Stopping the running resize first keeps two coroutines from writing the layout at once.
    /// </summary>
    public void Expand(bool animated = true)
    {
        if (mResizeRoutine != null)
        {
            StopCoroutine(mResizeRoutine);
        }

        if (animated)
        {
            mResizeRoutine = StartCoroutine(ResizeEpisodeAnimation(true, 0.5f));
        }
        else
        {
            _layout.preferredWidth = EXPAND_WIDTH;
            _layout.preferredHeight = EXPAND_WIDTH;
        }

        _isExpanded = true;

        if(_labelExpanded != null)
        {
            _labelExpanded.SetActive(_isExpanded);
        }

        _labelShrinked.SetActive(!_isExpanded);
    }

    public void Shrink(bool animated = true)
    {
        if (mResizeRoutine != null)
        {
            StopCoroutine(mResizeRoutine);
        }

        if (animated)
        {
            mResizeRoutine = StartCoroutine(ResizeEpisodeAnimation(false, 0.5f));
        }
        else
        {
            _layout.preferredWidth = SHRINK_WIDTH;
            _layout.preferredHeight = SHRINK_HEIGHT;
        }

        _isExpanded = false;

        if (_labelExpanded != null)
        {
            _labelExpanded.SetActive(_isExpanded);
        }

        // Hidden even if the pointer is still over the slot; entering again shows it.
        _labelShrinked.SetActive(false);
    }

    /// <summary>
    /// i advances before each step and the value is blended from the current height, so the size
    /// eases toward target. With time 0.5 the loop lasts about 0.5 s, then both sizes are set
    /// exactly. Width follows height, so the tile stays square.
    /// </summary>
    private System.Collections.IEnumerator ResizeEpisodeAnimation(bool enlarge, float time)
    {
        float i = 0;
        float rate = 1 / time;

        float target = enlarge ? EXPAND_WIDTH : SHRINK_WIDTH;

        while (i < 1)
        {
            i += Time.deltaTime * rate;

            float val = Mathf.Lerp(_layout.preferredHeight, target, i);
            _layout.preferredWidth = val;
            _layout.preferredHeight = val;
            yield return null;
        }

        _layout.preferredWidth = target;
        _layout.preferredHeight = target;
    }

    public Sprite GetEpisodeImage()
    {
        return gameObject.GetComponent<Image>().sprite;
    }
}
