/*
 * Runs the influencer profile panel. It shows or hides the panel through a CanvasGroup and builds
 * narrative entries whose UpdateDrag components are tracked in _drags, so their background boxes
 * can be highlighted or recoloured later. It also animates the follower count and bar, and types
 * out thesis text one character at a time. While a save game is being restored
 * (UpdatingGameFromSaveGame), the animations and delays are skipped and final values are set
 * directly.
 */
using Orwell.Applications;
using Orwell.Saving;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfilerInfluencerPresenter : MonoBehaviour
{
    public CanvasGroup _canvas;
    public TextMeshProUGUI _thesisTextLabel;
    public GameObject _narrativesParent;
    public GameObject _dataEntryLabel;
    public List<UpdateDrag> _drags;
    public TextMeshProUGUI _followerCountLabel;
    public TimeBarAnimation _followerBarAnimation;
    public GameObject _followerBarMask;
    public Color _targetFollowerBarColor;
    public float _followerBarAnimationDuration;
    public AnimationCurve _followerCountChangeRate;
    public Color _narrativeSeenBackgroundColor;

    /// <summary>
    /// Running follower total. AddFollowerCount treats zero as "not yet set" and writes the label
    /// without animating.
    /// </summary>
    private int _currentFollowerCount;

    #region Influencer Profile Visibility

    private void Awake()
    {
        // Replaces any serialized list with an empty one, so only drags registered at runtime
        // through AddUpdate are tracked.
        _drags = new List<UpdateDrag>();
    }

    // Use this for initialization
    void Start()
    {
        // The mask stays hidden until AnimateFollowerBar turns it on for the length of a bar
        // animation.
        _followerBarMask.SetActive(false);
    }

    public void Open()
    {
        Show(true);
        HighlightRegisteredDraggableUpdates();
    }

    public void Close()
    {
        Show(false);
        RemoveRedOutlinesFromNarratives();
    }

    private void HighlightRegisteredDraggableUpdates()
    {
        // Checks drop slots 0 through 4 inclusive. A completed slot's id is
        // INFLUENCER_DROP_SLOT_ID followed by the index, so slot 2 gives that prefix plus "2".
        // Only the first drop's correct states are used, and each state's profile is resolved to a
        // drag whose boxes are shown without the instant flag.
        for (int i = 0; i <= 4; ++i)
        {
            if (ApplicationManager.Influencer.WasDropCompleted(i) == true)
            {
                string dropIdentifier = Influencer.INFLUENCER_DROP_SLOT_ID + i.ToString();
                var drops = UpdateDrop.GetUpdateDrops(dropIdentifier);
                if (drops == null)
                {
                    // This ends the whole scan, so slots after one with a null lookup are not
                    // highlighted.
                    return;
                }
                for (int j = 0; j < drops[0].CorrectDropStates.Count; ++j)
                {
                    var updateDrag = UpdateDrag.GetInfluencerUpdateDrag(drops[0].CorrectDropStates[j].CorrectUpdateProfile);
                    if (updateDrag != null)
                    {
                        updateDrag.ShowBackgroundBoxes(true, false);
                    }
                }
            }
        }
    }

    public void HighlightDraggableUpdates(bool b, bool instant = false)
    {
        for (int i = 0; i < _drags.Count; ++i)
        {
            if (_drags[i] != null)
            {
                _drags[i].ShowBackgroundBoxes(b, instant);
            }
        }
    }

    /// <summary>
    /// Called from Close. Gives each tracked drag's parent PersonDataEntry the "seen" background
    /// colour; drags without such a parent are left as they are.
    /// </summary>
    private void RemoveRedOutlinesFromNarratives()
    {
        for (int i = 0; i < _drags.Count; ++i)
        {
            if (_drags[i] != null)
            {
                var dataEntry = _drags[i].GetComponentInParent<PersonDataEntry>();
                if (dataEntry != null)
                {
                    dataEntry.SetBackgroundColor(_narrativeSeenBackgroundColor);
                }
            }
        }
    }

    private void Show(bool b)
    {
        // Alpha and raycast blocking change together, so a hidden panel keeps its layout but is
        // invisible and cannot be clicked.
        _canvas.alpha = b ? 1 : 0;
        _canvas.blocksRaycasts = b;
    }

    public void RemoveNarratives()
    {
        Debug.Log("Removing old influencer narratives");

        // Children are deactivated, not destroyed, and their drags remain in _drags.
        foreach (Transform child in _narrativesParent.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows boxes on every tracked drag whose UpdateProfileStateId equals the given id; several
    /// matches are all highlighted.
    /// </summary>
    public void EnableBackgroundBoxes(long correctUpdateDrop)
    {
        for (int i = 0; i < _drags.Count; ++i)
        {
            if (_drags[i].UpdateProfileStateId == correctUpdateDrop)
            {
                _drags[i].ShowBackgroundBoxes(true, false);
            }
        }
    }

    #endregion InfluencerWindow

    public void AddUpdate(string personId, string text, long updateId,
        int dragTextStartIndex, int dragTextEndIndex)
    {
        Debug.Log("Adding influencer drag box for personId: " + personId + ", with text: " + text);

        var entryGO = Instantiate(_dataEntryLabel);
        entryGO.transform.SetParent(_narrativesParent.transform);
        // SetParent keeps world placement by default, so scale and local position are reset for
        // the entry to sit cleanly in the parent layout.
        entryGO.transform.localScale = Vector3.one;
        entryGO.transform.localPosition = Vector3.zero;
        // Takes the first label, including inactive ones. The label is activated only after the
        // drag has been set up.
        var label = entryGO.GetComponentsInChildren<TextMeshProUGUI>(true)[0];
        label.text = text;

        SetDragUpdateId(updateId, text, entryGO, true, dragTextStartIndex, dragTextEndIndex);

        label.gameObject.SetActive(true);
    }

    #region MakeDraggable

    private void SetDragUpdateId(long updateId, string updateText, GameObject entryGO, bool isInfluencerUpload,
        int dragTextStartIndex, int dragTextEndIndex)
    {
        var drag = entryGO.GetComponentsInChildren<UpdateDrag>(true)[0];
        if (drag == null)
        {
            Debug.LogError("MakeUpdateDraggable: no update drag component found.");
            return;
        }

        SetDragUpdateParameter(updateId, updateText, drag, isInfluencerUpload, dragTextStartIndex, dragTextEndIndex);
    }

    private void SetDragUpdateParameter(long updateId, string dropText, UpdateDrag drag, bool isInfluencerUpload,
        int dragTextStartIndex, int dragTextEndIndex)
    {
        drag.UpdateText = dropText;
        // A null or empty text makes the entry non-draggable.
        drag.CanBeDragged = !String.IsNullOrEmpty(dropText);
        drag.IsInfluencerUpload = isInfluencerUpload;
        drag.DragTextStartIndex = dragTextStartIndex;
        drag.DragTextEndIndex = dragTextEndIndex;

        // An id of zero leaves the drag's existing UpdateProfileStateId unchanged, but the drag is
        // still saved under the id passed in.
        if (updateId != 0)
            drag.UpdateProfileStateId = updateId;

        AddUpdateDragBox(drag, false);

        UpdateDrag.SaveInfluencerDragReference(updateId, drag);

        _drags.Add(drag);
    }

    private void AddUpdateDragBox(UpdateDrag updateDrag, bool drawLowBoxes = false)
    {
        updateDrag.RemoveAllBackgroundBoxes();

        // The object is deactivated while UpdateBoxDrawing is added and configured. Unity defers
        // Awake and OnEnable on inactive objects, so the component starts with its fields already
        // set.
        updateDrag.gameObject.SetActive(false);
        var newComponent = updateDrag.gameObject.AddComponent<UpdateBoxDrawing>();
        newComponent.UpdateDrag = updateDrag;
        newComponent.DrawLowBoxes = drawLowBoxes;
        newComponent.IsInfluencerUpdate = true;
        updateDrag.gameObject.SetActive(true);
    }

    #endregion MakeDraggable

    public IEnumerator RemoveExpiredUpdates()
    {
        // Must be run as a coroutine. It clears highlights, waits 0.3 s unless a save is being
        // restored, then hides all narratives.
        HighlightDraggableUpdates(false, false);
        if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
        {
            yield return new WaitForSeconds(0.3f);
        }
        RemoveNarratives();
    }

    #region FollowerBar

    IEnumerator AnimateFollowerBar(bool reverse)
    {
        _followerBarMask.SetActive(true);
        _followerBarAnimation.StartAnimation(_followerBarAnimationDuration, reverse);

        // The mask stays up for the duration plus the light-up time plus a hold of 5 s when
        // reversing or 2 s otherwise. With duration 1 and LightUpTime 0.5 that is 3.5 s forward
        // and 6.5 s in reverse.
        yield return new WaitForSeconds(_followerBarAnimationDuration + _followerBarAnimation.LightUpTime + (reverse ? 5f : 2f));
        _followerBarMask.SetActive(false);
    }

    public int AddFollowerCount(int addCount)
    {
        bool setForTheFirstTime = _currentFollowerCount == 0;
        int newFollowerCount = _currentFollowerCount + addCount;

        // Animation
        if (!setForTheFirstTime && !SaveGameManager.Instance.UpdatingGameFromSaveGame)
        {
            bool decrease = addCount < 0;
            StartCoroutine(AnimateFollowerBar(decrease));
            StartCoroutine(SetFollowerCountAnimated(_currentFollowerCount, newFollowerCount, _followerBarAnimationDuration));
        }
        else
        {
            _followerCountLabel.text = GetFollowerTextFormated(newFollowerCount);
        }

        _currentFollowerCount = newFollowerCount;
        // Unlocks the achievement whenever the new total is below 200000, Steam is initialized and
        // no save is being restored.
        if (_currentFollowerCount < 200000 && SteamManager.Initialized && !SaveGameManager.Instance.UpdatingGameFromSaveGame)
        {
            SteamStatsAndAchievements.Instance.UnlockAchievement(SteamStatsAndAchievements.Achievement.ACH_IGN_REPULSED);
        }

        return _currentFollowerCount;
    }

    private IEnumerator SetFollowerCountAnimated(int start, int end, float time)
    {
        // Progress i runs from 0 to 1 at 1/time per second, and the curve maps progress to a
        // fraction of the change. For 1000 to 1500 over 2 s, a curve value of 0.4 shows 1200.
        // While paused, i does not advance.
        float i = 0;
        float rate = 1 / time;
        int change = end - start;
        while (i < 1)
        {
            while (UploadTimeDimension.Pause)
            {
                yield return null;
            }

            _followerCountLabel.text = GetFollowerTextFormated(start + (_followerCountChangeRate.Evaluate(i) * change));
            i += rate * Time.deltaTime;
            yield return null;
        }

        // Writes the exact end value, since the last frame may stop with i just under 1.
        _followerCountLabel.text = GetFollowerTextFormated(end);
    }

    public static string GetFollowerTextFormated(int count)
    {
        return GetFollowerTextFormated((float) count);
    }

    public static string GetFollowerTextFormated(float count)
    {
        // "n0" gives group separators of the current culture and no decimals, rounding the float.
        // For example, 1234567 shows as "1,234,567" under en-US.
        return string.Format("{0:n0}", count);
    }

    #endregion FollowerBar

    #region Thesis

    public void SetThesisText(InfluencerThesisState state)
    {
        StartCoroutine(ShowThesisTextTypingAnimation(state));
    }

    /// <summary>
    /// Resolves names in the thesis text, then types one character every 0.05 s, so 40 characters
    /// take about 2 s. Restoring shows the text at once. In both paths the state is marked done and
    /// the flow controller is ticked afterwards.
    /// </summary>
    private IEnumerator ShowThesisTextTypingAnimation(InfluencerThesisState state)
    {
        _thesisTextLabel.text = string.Empty;
        string text = NameResolver.Instance.GetUpdatedNames(state.ThesisText, null);

        if (SaveGameManager.Instance.UpdatingGameFromSaveGame)
        {
            _thesisTextLabel.text = text;
        }
        else
        {
            for (int i = 0; i < text.Length; ++i)
            {
                _thesisTextLabel.text += text[i];
                yield return new WaitForSeconds(0.05f);
            }
        }

        state.IsThesisAnimationDone = true;
        FlowFSMController.GetInstance().Tick();
    }
    #endregion Thesis
}
