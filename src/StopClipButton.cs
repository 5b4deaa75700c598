/*
 * Wires a stop button, and an optional second button, to stop the current document music, hand
 * interaction back to the paired play button and restore the normal cursor. Start registers both
 * click handlers and gives the second button the same hover cursor through an added EventTrigger.
 * It also registers this component on the enclosing Document. Each enable makes both buttons
 * non-interactive, so ActivateButton(true) has to be called before a click can stop anything.
 */
using Orwell.Documents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class StopClipButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public PlayClipButton _startButton;
    private Button _button;

    public Button _additionalButton;
    private Document _document;

    protected Button Button {
        get {
            if (_button == null) {
                _button = GetComponent<Button>();
            }
            return _button;
        }
    }

    private Document Document {
        get {
            if (_document == null) {
                // GetComponentInParent checks this object itself before walking up its parents,
                // and the result is cached once found.
                _document = GetComponentInParent<Document>();
            }
            return _document;
        }
    }

    private void Start() {
        Button.onClick.AddListener(StopMusic);
        if (_additionalButton != null) {
            _additionalButton.onClick.AddListener(StopMusic);
            // The second button has no pointer handlers of its own, so enter and exit are
            // forwarded through an EventTrigger to this component's handlers.
            var trigger = _additionalButton.gameObject.AddComponent<EventTrigger>();

            var pointerEntry = new EventTrigger.Entry();
            pointerEntry.eventID = EventTriggerType.PointerEnter;
            pointerEntry.callback.AddListener(data => OnPointerEnter((PointerEventData)data));
            trigger.triggers.Add(pointerEntry);

            pointerEntry = new EventTrigger.Entry();
            pointerEntry.eventID = EventTriggerType.PointerExit;
            pointerEntry.callback.AddListener(data => OnPointerExit((PointerEventData)data));
            trigger.triggers.Add(pointerEntry);
        }

        Document._stopClipButton = this;
    }

    private void OnEnable() {
        ActivateButton(false);
    }

    public virtual void ActivateButton(bool enabled) {
        Button.interactable = enabled;
        if (_additionalButton != null) {
            _additionalButton.interactable = enabled;
        }
    }

    protected virtual void StopMusic() {
        AtmoController.GetInstance().StopCurrentDocumentMusic();
        // Without a play button assigned, the music still stops but both buttons stay interactive.
        if (_startButton != null) {
            _startButton.ActivateButton(true);
            ActivateButton(false);
        }
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.LinkHovered);
    }

    public void OnPointerExit(PointerEventData eventData) {
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
    }
}
