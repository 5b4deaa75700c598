using System.Collections;
using Orwell.Applications;
using Orwell.Documents;
using TMPro;
using UnityEngine;

/// <summary>
/// Drop slot inside a document. A dropped update is typed into the slot while the loading circle
/// turns; then the matching state (correct or wrong) is told and the flow ticked. A wrong update
/// shows the slot's error label.
/// </summary>
public class DocumentUpdateDrop : UpdateDrop
{
    private static readonly float TYPING_TIME_PER_CHARACTER = 0.05f;

    public TextMeshProUGUI _updateTextLabel;

    public GameObject ErrorLabelObject { get; set; }

    public DropSlotCircleAnimation LoadingAnimation { get; set; }

    private Document _document;

    private Color _normalColor;

    private bool _highlighted;

    private bool _uploading;

    public void SetDocument()
    {
        Document[] documents = GetComponentsInParent<Document>(true);
        _document = documents.Length > 0 ? documents[0] : null;
    }

    /// <summary>
    /// Visible while its document is shown in the open app of its kind.
    /// </summary>
    protected override bool IsVisible()
    {
        if (_document == null)
        {
            return false;
        }
        App app = _document is InsiderDocument ? ApplicationManager.Insider
            : _document is Website || _document is WebsiteHeader ? (App)ApplicationManager.Reader : ApplicationManager.Listener;
        return app != null && ApplicationManager.GetInstance().IsOpened(app) && app.DocumentOrPersonCurrentlyVisible(_document, null);
    }

    protected override void HighlightArea(bool b)
    {
        if (b != _highlighted)
        {
            if (b)
            {
                _normalColor = _image.color;
            }
            _image.color = b ? COLOR_WHILE_DRAGGING : _normalColor;
            _highlighted = b;
        }
    }

    protected override IEnumerator OnDropRoutine()
    {
        if (!WasAnUpdateDragged() || IsDropProcessing)
        {
            yield break;
        }
        // Read before the first yield: the drag ends right after the drop.
        UpdateDrag drag = ApplicationManager.DragUpdateTool.UpdateDragged;
        string updateText = drag.UpdateText;
        long updateId = drag.UpdateProfileStateId;
        UpdateDropRepeatableState state = GetFulfilledUpdateDrop();
        ApplicationManager.DragUpdateTool.DroppedOntoSlot = true;

        IsDropProcessing = true;
        _uploading = true;
        if (ErrorLabelObject != null)
        {
            ErrorLabelObject.SetActive(false);
        }
        LoadingAnimation.StartCoroutine(LoadingAnimation.ShowRotationAnimationRoutine(updateText.Length, TYPING_TIME_PER_CHARACTER));
        for (int i = 1; i <= updateText.Length && _uploading; i++)
        {
            _updateTextLabel.text = updateText.Substring(0, i);
            yield return new WaitForSeconds(TYPING_TIME_PER_CHARACTER);
        }
        IsDropProcessing = false;
        // StopUpload ended it: nothing is applied.
        if (!_uploading)
        {
            yield break;
        }
        _uploading = false;

        RememberUpdateDrop(updateId, _dropId);
        bool correct = state != null && state != WrongUpdateDroppedState;
        if (state != null)
        {
            state.CorrectUpdateDropped = true;
        }
        if (!correct)
        {
            _updateTextLabel.text = string.Empty;
            if (ErrorLabelObject != null)
            {
                ErrorLabelObject.SetActive(true);
            }
        }
        AudioPlayer.PlaySoundForEvent(correct ? AudioEvent.DropSlotCorrect : AudioEvent.DropSlotError);
        FlowFSMController.GetInstance().Tick();

        // Reading FulfilledOnce removes the encryption icon of the document's bookmark once a
        // correct state is met.
        _ = FulfilledOnce;
    }

    /// <summary>
    /// Ends a running upload (the drop went out of sight) and clears the half-typed text.
    /// </summary>
    public void StopUpload()
    {
        if (!_uploading)
        {
            return;
        }
        _uploading = false;
        _updateTextLabel.text = string.Empty;
        LoadingAnimation.StopAllCoroutines();
        LoadingAnimation.ResetAnimation();
    }

    public void RemoveEncryptedBookmarkIcon()
    {
        if (_document is InsiderDocument)
        {
            ApplicationManager.Insider.UpdateEncryptionIconOnBookmark(_document as InsiderDocument);
        }
    }
}
