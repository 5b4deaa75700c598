using System.Collections.Generic;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Lists save games from the other product as recruiters, plus one "None" slot after them for
/// playing without pairing.
/// </summary>
public class RecruiterSelectionWindow : MonoBehaviour
{
    public static RecruiterSelectionWindow Instance;

    UIProfileSlot _currentProfileSlot;

    UIEpisodeSlot[] _recruiterSlots;
    public UIEpisodeSlot SelectedRecruiter { get; private set; }

    public TextMeshProUGUI _recruiterNameLabel;
    public TextMeshProUGUI _recruiterCaseLabel;
    public TextMeshProUGUI _recruiterIdLabel;
    public GameObject _recruiterInfoParent;

    public GameObject _recruiterAvailableLabel;
    public GameObject _noRecruiterAvailableLabel;

    public Button _confirmRecruiterSelectionButton;

    List<SaveGame> _recruiterSaveGames;

    bool _savegamesInitialized;
    bool _isRecruiterSavegameAvailable;

    void Awake()
    {
        if (Instance == null)
            Instance = this;

        InitializeRecruiterSlots();
    }

    void InitializeRecruiterSlots()
    {
        // available episodes
        _recruiterSlots = GetComponentsInChildren<UIEpisodeSlot>(true);

        if (_recruiterSlots == null)
            return;

        for (int i = 0; i < _recruiterSlots.Length; i++)
        {
            // The slot index doubles as the index into _recruiterSaveGames, and the index equal to
            // the count marks the "None" slot.
            _recruiterSlots[i].EpisodeIndex = i;

            // we just want to show these in their GameObject states - alwas;
            _recruiterSlots[i].SetEpisodeAlreadyPlayed(true);
            _recruiterSlots[i].SetClickEvent(SetSelectedEpisode);
        }
    }

    void SetSaveGamesToSlots()
    {
        if(_savegamesInitialized)
        {
            return;
        }

        // Needs at least one more slot than save games, because the "None" slot is placed at index
        // numSaveGames.
        _recruiterSaveGames = SaveGameManager.Instance.GetAllSaveGamesWithPath(ProductManager.KEEPING_AN_EYE);
        // Only as many save games as leave room for the "None" slot are listed.
        if (_recruiterSaveGames.Count >= _recruiterSlots.Length)
            _recruiterSaveGames = _recruiterSaveGames.GetRange(0, _recruiterSlots.Length - 1);
        int numSaveGames = _recruiterSaveGames.Count;

        // all slots but one can hold a save game; one is kept back for the "None" (anonymous) slot
        int saveGameSlotCount = _recruiterSlots.Length - 1;

        // activate Ui element for the exact amount of save games found
        for (int i = 0; i < saveGameSlotCount; i++)
        {
            // Slots past the number of save games stay in this loop unchanged; they are hidden
            // further down.
            if(i < numSaveGames)
            {
                Debug.LogErrorFormat("Found recruiter savegames named '{0}'", _recruiterSaveGames[i].PlayerName);

                var slot = _recruiterSlots[i];
                slot.gameObject.SetActive(true);

                // set portrait
                var eye_portrait = SaveGameManager.GetEyePortrait(_recruiterSaveGames[i]);
                // Without an eye portrait the slot is shown with neither a portrait nor a
                // "Profile" label set.
                if (eye_portrait != null)
                {
                    slot.gameObject.GetComponent<Image>().sprite = eye_portrait;
                    slot.SetEpisodeLabel("Profile " + (i + 1));
                }
            }

            // else- sorry, not for this amount of happy recruiters..
        }

        // The slot just after the last save game becomes "None", e.g. 2 save games put it at index
        // 2.
        _recruiterSlots[numSaveGames].gameObject.SetActive(true);
        _recruiterSlots[numSaveGames].SetEpisodeLabel("None");

        // the rest will be disabled
        for (int i = numSaveGames + 1; i < saveGameSlotCount + 1; i++)
        {
            _recruiterSlots[i].gameObject.SetActive(false);
        }

        // both of them are true if there is any savegame..
        _isRecruiterSavegameAvailable = numSaveGames > 0;
        // Stops the slots being rebuilt each time the window opens, until
        // ResetAllElementsUsedDuringProfileCreation clears it.
        _savegamesInitialized = true;

        // disable the request text for recruiters
        _noRecruiterAvailableLabel.SetActive(!_isRecruiterSavegameAvailable);
        _recruiterAvailableLabel.SetActive(_isRecruiterSavegameAvailable);

        // With no save games, slot 0 is the "None" slot; it is preselected so the confirm button
        // can be used straight away.
        if (!_isRecruiterSavegameAvailable)
        {
            // expand first one since it is the only one
            _recruiterSlots[0].StartExpanded = true;
            _recruiterSlots[0].Expand(true);

            // also don't give him the play button..
            _recruiterSlots[0].SetEpisodeAlreadyPlayed(false);

            // just activate him for always..
            SetSelectedEpisode(_recruiterSlots[0]);
        }
    }

    public void SetSelectedEpisode(UIEpisodeSlot episode)
    {
        // Same selection rule as the episode window: only a different previous slot is shrunk.
        if (SelectedRecruiter != null && SelectedRecruiter != episode)
        {
            SelectedRecruiter.Shrink();
        }

        SelectedRecruiter = episode;

        UpdateSelectedRecruiterInfo();
        UpdateConfirmButton();
    }

    void UpdateSelectedRecruiterInfo()
    {
        if (HasRecruiterSelected())
        {
            string recruiterName = GetSelectedRecruiterName();
            _recruiterNameLabel.text = recruiterName;
            _recruiterCaseLabel.text = "Assigned Case: Bonton Bombings";
            _recruiterIdLabel.text = UIProfileSlot.GetOrwellId(recruiterName);

            // activate
            _recruiterInfoParent.SetActive(true);
        }
        else if (HasAnonymousRecruiterSelected() && _recruiterSaveGames.Count > 0)
        {
            _recruiterNameLabel.text = "None";
            _recruiterCaseLabel.text = "Disable Pairing";
            _recruiterIdLabel.text = "Note: We strongly recommend pairing with an investigator for an enhanced user experience.";

            // activate
            _recruiterInfoParent.SetActive(true);
        }
        else
        {
            _recruiterNameLabel.text = string.Empty;
            _recruiterCaseLabel.text = string.Empty;
            _recruiterIdLabel.text = string.Empty;

            // deactivate
            _recruiterInfoParent.SetActive(false);
        }
    }

    void UpdateConfirmButton()
    {
        _confirmRecruiterSelectionButton.interactable = SelectedRecruiter != null;
    }

    bool HasRecruiterSelected()
    {
        // Both checks read _recruiterSaveGames, so SetSaveGamesToSlots has to have filled it
        // before a slot is selected.
        return SelectedRecruiter != null && SelectedRecruiter.EpisodeIndex < _recruiterSaveGames.Count;
    }

    bool HasAnonymousRecruiterSelected()
    {
        return SelectedRecruiter != null && SelectedRecruiter.EpisodeIndex == _recruiterSaveGames.Count;
    }

    /// <summary>
    /// Use instead of void Start since it gets called during the profile creation too.
    /// </summary>
    public void OnOpened()
    {
        if (_initialized)
        {
            return;
        }

        // visual cleanup
        SetSelectedEpisode(null);
        // Selection is cleared before slots are filled; in the no-save-game case this call then
        // selects slot 0 itself.
        SetSaveGamesToSlots();

        // visual cleanup
        for (int i = 0; i < _recruiterSlots.Length; i++)
        {
            _recruiterSlots[i].Shrink(false);
        }

        _initialized = true;
    }

    bool _initialized;

    /// <summary>
    /// We need to reset these values if the player wants to pick different recruiter settings on his second profile creation..
    /// </summary>
    public static void ResetAllElementsUsedDuringProfileCreation()
    {
        if(Instance != null)
        {
            // Clearing both flags makes the next OnOpened reload save games and reset the
            // selection.
            Instance._initialized = false;

            Instance._savegamesInitialized = false;

            // also set the button interactable in case we are coming here from a failed creation..
            Instance._confirmRecruiterSelectionButton.interactable = true;
        }
    }

    /// <summary>
    /// Returns the player name of the selected recruiter or an empty string if anonymous is selected
    /// </summary>
    /// <returns>The selected recruiter name.</returns>
    public string GetSelectedRecruiterName()
    {
        if (SelectedRecruiter == null)
            return string.Empty;

        // The "None" slot and any later index give an empty name.
        if (SelectedRecruiter.EpisodeIndex >= _recruiterSaveGames.Count)
            return string.Empty;

        return _recruiterSaveGames[SelectedRecruiter.EpisodeIndex].PlayerName;
    }

    /// <summary>
    /// This is only used for the profile creation process..
    /// </summary>
    public SaveGame GetSelectedRecruiterSaveGame()
    {
        if (!HasRecruiterSelected())
            return null;
   
        return _recruiterSaveGames[SelectedRecruiter.EpisodeIndex];
    }
}
