/*
 * Starts a music clip through the shared audio controller from a UI button, trades interactivity
 * with an optional stop button, and changes the cursor on hover. Start adds click listeners to
 * this object's Button and to an optional second button. It relays the second button's pointer
 * enter and exit to this component's handlers, then registers itself on the Document found in its
 * parents. StartMusic and ResetButton flip which of the two buttons is usable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Orwell.Documents;

[RequireComponent(typeof(Button))]
public  class PlayClipButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public AudioClip _musicClip;
    public StopClipButton _stopButton = null;

    Button _button;

    public Button _additionalButton = null;


    
    /// <summary>
    /// Cached on first use; RequireComponent guarantees a Button on this object.
    /// </summary>
    protected Button Button {
        get {                   
            if (_button == null) {
                _button = GetComponent<Button>();
            }
            return _button;
        }
    }

    Document _document;
    /// <summary>
    /// Found on this object or an ancestor; Start dereferences it, so a missing Document throws
    /// there.
    /// </summary>
    protected Document Document {
        get {              
            if (_document == null) {
                _document = GetComponentInParent<Document>();
            }
            return _document;
        }
    }


    protected  void Start() {
        
        Button.onClick.AddListener(StartMusic);

        if (_additionalButton != null) {
            _additionalButton.onClick.AddListener(StartMusic);

            // The second button does not get this component's pointer handlers, so an EventTrigger
            // forwards its enter and exit events to them.
            EventTrigger trigger = _additionalButton.gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry eventPointerEnter = new EventTrigger.Entry();
            eventPointerEnter.eventID = EventTriggerType.PointerEnter;
            eventPointerEnter.callback.AddListener((data) => { OnPointerEnter((PointerEventData)data); });
            trigger.triggers.Add(eventPointerEnter);


            EventTrigger.Entry eventPointerExit = new EventTrigger.Entry();
            eventPointerExit.eventID = EventTriggerType.PointerExit;
            eventPointerExit.callback.AddListener((data) => { OnPointerExit((PointerEventData)data); });
            trigger.triggers.Add(eventPointerExit);
        }

        Document._playClipButton = this;
    }


    /// <summary>
    /// Re-enabling makes the buttons interactive again, even if playback left them disabled.
    /// </summary>
    void OnEnable() {
        ActivateButton(true);
    }


	public virtual void ActivateButton(bool enabled)
    {
        Button.interactable = enabled;

        if (_additionalButton != null) {
            _additionalButton.interactable = enabled;
        }
    }


    public virtual void ResetButton()
    {
        ActivateButton(true);
        if (_stopButton != null)
        {
            _stopButton.ActivateButton(false);
        }
    }

    public virtual void StartMusic()
    {
        // Passes itself as the source and flags whether it is a PodcastPlayButton.
        AtmoController.GetInstance().PlayDocumentMusic(_musicClip, false, this, this is PodcastPlayButton);

        // Without a stop button, the play button stays interactive after starting.
        if (_stopButton != null)
        {
            _stopButton.ActivateButton(true);
            ActivateButton(false);
        }

        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal, false);
    }



    public void OnPointerEnter(PointerEventData eventData) {
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.LinkHovered, false);
    }

    public void OnPointerExit(PointerEventData eventData) {
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal, false);
	}

    /// <summary>
    /// Yields nothing here; overrides supply the subtitle routine.
    /// </summary>
    public virtual IEnumerator StartSubtitles()
    {
        yield break;
    }

}
