/*
 * Runs the commentary UI in three parts. A non-modal header shows either a small speaker portrait
 * with the current quote or a scrolling strip of objectives. A modal window shows full comments,
 * objective changes and connection notices, and a log lists past comments from the commentary
 * tool. The Set and Show modal methods only fill and toggle modal content and hide the header;
 * ShowModalUi then fades between header and modal. SetCommentNotModal quotes the modal comment
 * text, so SetCommentModal must run first for the same comment.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Orwell.Applications;
using UnityEngine.UI.Extensions;

public class CommentaryPresenter: MonoBehaviour {

    public Transform _logParent;
    public GameObject _logBubblePrefab;
    public GameObject _modalUi;

    public TextMeshProUGUI _commentTextNotModal;
    public Image _commentImageNotModal;
    public Image _objectivesImageNotModal;
    public TextMeshProUGUI _objectiveTextNotModal;

    public Image _commentImageModal;
    public TextMeshProUGUI _commentTextModal;
    public Image _objectiveImageModal;
    public TextMeshProUGUI _objectiveTextModal;
    public TextMeshProUGUI _modalHeaderTitleText;
    public TextMeshProUGUI _modalHeaderFlavorText;
    public Image _objectiveImageBackground;

    public Sprite _newObjectiveModalSprite;
    public Sprite _solvedObjectiveModalSprite;
    public Sprite _connectionLostSprite;
    public Sprite _reconnectedSprite;

    /// <summary>
    /// Header entries keyed by objective ObjectId; only AddObjectiveInHeader and
    /// RemoveObjectiveFromHeader change it.
    /// </summary>
    private Dictionary<uint, GameObject> _objectives;
    public GameObject _objectivePrefab;
    public HorizontalScrollSnap _objectiveScrollHeader;

    /// <summary>
    /// Set as soon as ShowModalUi is called, before its fade has finished.
    /// </summary>
    public bool IsModalWindowOpened = false;

    public Image _logBackgroundImage;
    public Button _forwardImageButton;

    /// <summary>
    /// True while log bubbles exist; only OpenLog and CloseLog change it.
    /// </summary>
    private bool LogIsOpen { get; set; }

    private void Awake() {
        _logElements = new List<GameObject>();
        _objectives = new Dictionary<uint, GameObject>();

        // Starts with the header in comment mode, with objectives hidden.
        ShowNotModalCommentItems(true);

        _logBackgroundImage.enabled = false;

        // The forward button skips the current comment in the commentary tool.
        _forwardImageButton.onClick.AddListener(ApplicationManager.CommentaryTool.SkipCurrentComment);

        _modalUi.SetActive(false);
    }

    private void Update() {
        // Any left mouse press while the log is open closes it, including a press on the log
        // itself.
        if (LogIsOpen && Input.GetMouseButtonDown(0)) {
            CloseLog();
        }
    }


    private void ToggleLog() {
        if (!LogIsOpen) {
            OpenLog();
        }
        else {
            CloseLog();
        }
    }

    private void OpenLog() {
        CreateLogBubbles();
        LogIsOpen = true;
        _logBackgroundImage.enabled = true;
    }

    public void CloseLog() {
        // The guard makes CloseLog do nothing when the log is already closed.
        if (LogIsOpen) {
            RemoveLogBubbles();
            _logBackgroundImage.enabled = false;
            LogIsOpen = false;
        }
    }

    public void AddObjectiveInHeader(NewObjectiveState objective) {
        GameObject objGO = Instantiate(_objectivePrefab);
        // Dictionary.Add throws on a repeated ObjectId, so an objective can be added only once
        // until it is removed.
        _objectives.Add(objective.ObjectId, objGO);

        string text = objective.ObjectiveText.GetText();

        objGO.GetComponentInChildren<TextMeshProUGUI>().text = "<b>Objective:</b> " + text;
        _objectiveScrollHeader.AddContent(objGO);
    }

    public void RemoveObjectiveFromHeader(NewObjectiveState objective) {
        // The indexer throws KeyNotFoundException for an ObjectId that was never added or was
        // already removed.
        GameObject objGo = _objectives[objective.ObjectId];
        _objectiveScrollHeader.RemoveContent(objGo);
        _objectives.Remove(objective.ObjectId);
    }

    public void UpdateBubbleEntries() {
        if (!LogIsOpen) return;  // no bubble log open, dont update

        // Every bubble is discarded and recreated, so the bubbles match the current log.
        RemoveLogBubbles();
        CreateLogBubbles();
    }



    public void CreateLogBubbles() {
        var log = ApplicationManager.CommentaryTool.GetLog();
        string[] arrayComments = log.ToArray();

        // Walks the log from its last entry to its first, so log [a, b, c] produces bubbles c, b,
        // a.
        for (int i = arrayComments.Length; i > 0; i--) {
            var comment = arrayComments[i - 1];

            GameObject log_bubble = Instantiate(_logBubblePrefab);
            // SetParent keeps the world transform by default, so local scale is then set to one to
            // match the parent's scaling.
            log_bubble.transform.SetParent(_logParent);
            log_bubble.transform.localScale = Vector3.one;
            TextMeshProUGUI log_text = log_bubble.GetComponentInChildren<TextMeshProUGUI>();
            log_text.enabled = true;
            log_text.text = comment;

            // Only the first Image in the bubble's hierarchy is enabled.
            Image img = log_bubble.GetComponentInChildren<Image>();
            img.enabled = true;

            _logElements.Add(log_bubble);
        }
    }

    public void RemoveLogBubbles() {
        foreach (GameObject item in _logElements) {
            // Destroy takes effect at the end of the frame; the list is replaced at once.
            Destroy(item);
        }
        _logElements = new List<GameObject>();
    }


    public void ShowModalUi(bool show) {
        IsModalWindowOpened = show;
        StartCoroutine(Animate(show));
        // The objective strip is shown only while the modal is hidden.
        _objectiveScrollHeader.ShowContent(!show);
    }

    private IEnumerator Animate(bool show) {

        if (show) {

            // Showing: the log and the header quote fade out almost instantly and are hidden, then
            // the modal is activated, faded in over 0.1 s and its forward button made clickable.
            foreach (var image in _logParent.GetComponentsInChildren<Image>()) {
                image.CrossFadeAlpha(0f, 0.01f, true);
            }
            _commentTextNotModal.CrossFadeAlpha(0f, 0.01f, true);
            yield return new WaitForSeconds(0.01f);

            _logParent.gameObject.SetActive(false);
            _modalUi.SetActive(true);

            foreach (var image in _modalUi.GetComponentsInChildren<Image>()) {
                image.CrossFadeAlpha(1f, 0.1f, true);
            }
            foreach (var text in _modalUi.GetComponentsInChildren<TextMeshProUGUI>()) {
                text.CrossFadeAlpha(1f, 0.1f, true);
            }

            _forwardImageButton.interactable = true;
            yield return new WaitForSeconds(0.1f);

        }
        else {
            // Hiding: the log is reactivated and faded in, the forward button stops being
            // clickable, and the modal fades out over 0.2 s before it is deactivated.
            _logParent.gameObject.SetActive(true);

            foreach (var image in _logParent.GetComponentsInChildren<Image>()) {
                image.CrossFadeAlpha(1f, 0.1f, true);
            }
            _commentTextNotModal.CrossFadeAlpha(1f, 0.1f, true);
            yield return new WaitForSeconds(0.1f);

            _forwardImageButton.interactable = false;

            foreach (var image in _modalUi.GetComponentsInChildren<Image>()) {
                image.CrossFadeAlpha(0, 0.2f, true);
            }
            foreach (var text in _modalUi.GetComponentsInChildren<TextMeshProUGUI>()) {
                text.CrossFadeAlpha(0, 0.2f, true);
            }
            yield return new WaitForSeconds(0.2f);
            _modalUi.SetActive(false);
        }

        yield return new WaitForSeconds(0.3f);

    }

    private void ShowModalCommentItems(bool switchToComment) {

        // Comment parts and objective parts of the modal are exclusive: true shows portrait and
        // comment text, false shows the objective image, text and background.
        _objectiveImageModal.enabled = !switchToComment;
        _objectiveTextModal.enabled = !switchToComment;
        _objectiveImageBackground.enabled = !switchToComment;

        _commentImageModal.enabled = switchToComment;
        _commentTextModal.enabled = switchToComment;

    }

    private void ShowModalNewObjectiveItems(bool isNewObjective) {
        if (isNewObjective) {
            // The objective image slot serves as the notice icon, and the header flavour text is
            // hidden for objective notices.
            _objectiveImageModal.sprite = _newObjectiveModalSprite;
            _modalHeaderTitleText.text = "New objective".ToUpper();
            _modalHeaderFlavorText.enabled = false;
        }
        else {
            _objectiveImageModal.sprite = _solvedObjectiveModalSprite;
            _modalHeaderTitleText.text = "Objective solved".ToUpper();
            _modalHeaderFlavorText.enabled = false;
        }
    }

    private void ShowModalConnectionChangeItems(bool online) {
        if (online) {
            // Connection notices reuse the objective image slot: online shows the reconnected
            // sprite under NOTICE, offline shows the lost sprite under WARNING.
            _objectiveImageModal.sprite = _reconnectedSprite;
            _modalHeaderTitleText.text = "Notice".ToUpper();
            _modalHeaderFlavorText.enabled = false;
        } else {
            _objectiveImageModal.sprite = _connectionLostSprite;
            _modalHeaderTitleText.text = "Warning".ToUpper();
            _modalHeaderFlavorText.enabled = false;
        }
    }

    public void HideNonModalItems() {
        _commentImageNotModal.enabled = false;
        _commentTextNotModal.enabled = false;
        _objectivesImageNotModal.enabled = false;
        _objectiveTextNotModal.enabled = false;

        // When a UI counter is pending, it is shown while the header items are hidden.
        if (FlowEventManager.GetInstance().HasUICounterToShow()) {
            FlowEventManager.GetInstance().ShowCounterInUI(true);
        }
    }
    private void ShowNotModalCommentItems(bool switchToComment) {
        // The header shows either the comment or the objective strip; switching away from the
        // comment also brings up any pending UI counter.
        _objectiveScrollHeader.ShowContent(!switchToComment);
        _commentImageNotModal.enabled = switchToComment;
        _commentTextNotModal.enabled = switchToComment;

        if (!switchToComment && FlowEventManager.GetInstance().HasUICounterToShow()) {
            FlowEventManager.GetInstance().ShowCounterInUI(true);
        }

    }

    public void SetCommentModal(string text, string speakerName, string speakerId, string fileNumber) {
        ShowModalCommentItems(true);
        HideNonModalItems();

        _modalHeaderTitleText.text = speakerName.ToUpper();
        _modalHeaderFlavorText.enabled = true;
        // speakerId picks the large portrait, and fileNumber goes into the header flavour text.
        _commentImageModal.sprite = GetSpeakerModalPortrait(speakerId);
        _modalHeaderFlavorText.text = "Orwell-ID: " + fileNumber;

        _commentTextModal.text = text;
    }

    private Sprite GetSpeakerModalPortrait(string speakerId) {
        // Loads from a Resources folder, so speakerId "x" loads "PortraitsCommentary/large/x";
        // Resources.Load returns null when no such sprite exists.
        return Resources.Load<Sprite>("PortraitsCommentary/large/" + speakerId);
    }

    private Sprite GetSpeakerNotModalPortrait(string speakerId) {
        return Resources.Load<Sprite>("PortraitsCommentary/small/" + speakerId);
    }

    public void ShowNewObjectiveModal(string text) {
        // These modal setters never activate the modal; only Animate, started by ShowModalUi, does
        // that.
        ShowModalCommentItems(false);
        ShowModalNewObjectiveItems(true);
        HideNonModalItems();

        _objectiveTextModal.text = text;
    }

    public void ShowSolvedObjectiveModal(string text) {
        ShowModalCommentItems(false);
        ShowModalNewObjectiveItems(false);
        HideNonModalItems();

        _objectiveTextModal.text = text;
    }

    public void ShowConnectionLostModal(string text) {
        ShowModalCommentItems(false);
        ShowModalConnectionChangeItems(false);
        HideNonModalItems();

        _objectiveTextModal.text = text;
    }

    public void ShowConnectionReestablishedModal(string text) {
        ShowModalCommentItems(false);
        ShowModalConnectionChangeItems(true);
        HideNonModalItems();

        _objectiveTextModal.text = text;
    }

    public void SetCommentNotModal(string speakerId, string speakerDisplayName) {
        ShowNotModalCommentItems(true);

        _commentImageNotModal.sprite = GetSpeakerNotModalPortrait(speakerId);
        // Wraps the last modal comment text in quotes after the bold speaker name, so speaker "S"
        // and text hi become "<b>S:</b> "hi"".
        _commentTextNotModal.text = "<b>" + speakerDisplayName + ":</b> " + "\"" + _commentTextModal.text + "\"";
    }

    public void PrioritizeCommentInHeader(bool prioritizeComment) {
        // Only false has an effect, switching the header to objectives; true leaves the header as
        // it is.
        if (!prioritizeComment)
            ShowNotModalCommentItems(false);
    }

    public void ShowForwardButton(bool b) {
        // Toggles the Button component itself, separately from the interactable flag that Animate
        // sets.
        _forwardImageButton.enabled = b;
    }

    #region fields
    private List<GameObject> _logElements;
    #endregion

}
