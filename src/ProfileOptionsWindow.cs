/*
 * Drives a profile's options panel. SetCurrentProfileSlot fills the labels from the slot's
 * attached save game and unlocks episode slots. Clicks on those slots, wired up in Awake, go to
 * SetSelectedEpisode, which collapses the previous slot and refreshes the episode label and load
 * button. RewindSaveGame and DeleteCurrentProfile register the current slot with ProfileManager
 * and then open a confirmation pop-up in the matching mode. SetCurrentProfileSlot must run before
 * anything that reads the save game, because _currentProfileSlot starts out null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Orwell.Saving;

public class ProfileOptionsWindow : MonoBehaviour
{
    /// <summary>
    /// Only the first instance is stored; a later one keeps running but is not reachable through
    /// Instance.
    /// </summary>
    public static ProfileOptionsWindow Instance;

    UIProfileSlot _currentProfileSlot;

    UIEpisodeSlot[] _episodeSlots;
    public UIEpisodeSlot SelectedEpisode { get; private set; }

    public TextMeshProUGUI _selectedEpisodeLabel;
    public Button _loadEpisodeButton;
    public TextMeshProUGUI _profileNumber;
    public TextMeshProUGUI _profileName;
    public TextMeshProUGUI _profileDayOnDuty;
    public TextMeshProUGUI _profileOrwellID;
    public Image _profilePortrait;
    public GameObject _storyNotCompletedWarningLabel;

    void Awake()
    {
        if (Instance == null)
            Instance = this;

        InitializeEpisodeSlots();
    }

    void InitializeEpisodeSlots()
    {
        // Passing true includes inactive children. Each slot's EpisodeIndex is its order in the
        // hierarchy, which also indexes EPISODE_DESCR and is compared with the day count in
        // UpdateProfileUI.
        _episodeSlots = GetComponentsInChildren<UIEpisodeSlot>(true);

        if (_episodeSlots == null)
            return;

        for (int i = 0; i < _episodeSlots.Length; i++)
        {
            _episodeSlots[i].EpisodeIndex = i;
            _episodeSlots[i].SetClickEvent(SetSelectedEpisode);
        }
    }

    /// <summary>
    /// Indexed by EpisodeIndex, so this table covers indices 0 to 2.
    /// </summary>
    private readonly static string[] EPISODE_DESCR = new string[] {
        "Episode One: Thesis",
         "Episode Two: Antithesis",
         "Episode Three: Synthesis"
    };

    public void SetSelectedEpisode(UIEpisodeSlot episode)
    {
        // The old slot is shrunk whenever the selection changes, including a change to null, but
        // not when the same slot is clicked again.
        if (SelectedEpisode != null && SelectedEpisode != episode)
        {
            SelectedEpisode.Shrink();
        }

        SelectedEpisode = episode;

        UpdateSelectedEpisodeLabel();
        UpdateLoadEpisodeButton();
    }

    void UpdateSelectedEpisodeLabel()
    {
        // Unity's bool conversion is false for null or destroyed slots, which yields an empty
        // label.
        _selectedEpisodeLabel.text = SelectedEpisode ? EPISODE_DESCR[SelectedEpisode.EpisodeIndex] : string.Empty;
    }

    void UpdateLoadEpisodeButton()
    {
        // Loading needs a selection and a save game that is not flagged as coming from a newer
        // build.
        _loadEpisodeButton.interactable = SelectedEpisode != null && !_currentProfileSlot.AttachedSaveGame.IsIncompatibleDueToNewerVersionThanCurrentBuild();
    }

    public void SetCurrentProfileSlot(UIProfileSlot profile)
    {
        _currentProfileSlot = profile;

        UpdateProfileUI();
    }

    void UpdateProfileUI()
    {
        int dayOnDuty = _currentProfileSlot.AttachedSaveGame.GetCurrentDay();

        // The prefix is fixed, so slot 3 reads "Profile 03".
        _profileNumber.text = "Profile 0" + _currentProfileSlot.GetProfilSlotNumber();
        _profileName.text = _currentProfileSlot.AttachedSaveGame.PlayerName;

        _profilePortrait.sprite = SaveGameManager.GetPortrait(_currentProfileSlot.AttachedSaveGame);

        _profileDayOnDuty.text = "Days on duty: " + dayOnDuty;
        _profileOrwellID.text = "Orwell-ID: " + UIProfileSlot.GetOrwellId(_currentProfileSlot.AttachedSaveGame.PlayerName);


        // Example: with dayOnDuty 2 and the story completed, slots 0 and 1 are marked played and
        // slot 2 is not; if the story is not completed, no slot is marked played.
        bool storyCompleted = SaveGameManager.HasStoryCompletedOnce();
        _storyNotCompletedWarningLabel.SetActive(!storyCompleted);

        // activate episodes that the player can rewind to
        for (int i = 0; i < _episodeSlots.Length; i++)
        {
            // check that the episode was played and the story has been completed at least once
            _episodeSlots[i].SetEpisodeAlreadyPlayed(i < dayOnDuty && storyCompleted);
            // Every slot is collapsed so that no expansion carries over from a previously shown
            // profile.
            _episodeSlots[i].Shrink();
        }

        // visual cleanup
        SetSelectedEpisode(null);
    }

    public void RewindSaveGame()
    {
        // With no selection, the rewind request is ignored.
        if (SelectedEpisode == null)
            return;

        ProfileManager.Instance.SetProfileForRewinding(_currentProfileSlot);

        // The zero-based index becomes a word, so index 1 gives "Episode Two".
        var number = NumberToText(SelectedEpisode.EpisodeIndex);

        MenuPopUp.PopUpStrings strings = new MenuPopUp.PopUpStrings()
        {
            TitleText = "Load episode " + number,
            DialogueRow1Text = "Are you sure you want to load this Episode?",
            DialogueRow2Text = "All subsequent progress of this profile will be lost.",
            NoButtonText = "No, keep progress",
            YesButtonText = "Yes, load episode",
        };

        MenuPopUp.Instance.ShowPopUp(MenuPopUp.PopUpMode.RewindProfile, strings);
    }

    /// <summary>
    /// Should only be used for episodes
    /// </summary>
    public static string NumberToText(int number)
    {
        // Indices 0 to 4 map to words; any other value returns an empty string.
        switch (number)
        {
            case 0:
                return "One";
            case 1:
                return "Two";
            case 2:
                return "Three";
            case 3:
                return "Four";
            case 4:
                return "Five";
            default:
                return string.Empty;
        }
    }

    public Sprite GetSelectedEpisodeImage()
    {
        if (SelectedEpisode == null)
            return null;

        return SelectedEpisode.GetEpisodeImage();
    }

    public void DeleteCurrentProfile()
    {
        // The slot is registered before the pop-up opens, so it is already set when the player
        // answers.
        ProfileManager.Instance.SetProfileForDeletion(_currentProfileSlot);

        MenuPopUp.PopUpStrings strings = new MenuPopUp.PopUpStrings()
        {
            TitleText = "Delete profile",
            DialogueRow1Text = "Are you sure you want to delete this profile?",
            DialogueRow2Text = _currentProfileSlot.AttachedSaveGame.PlayerName,
            NoButtonText = "No, keep profile",
            YesButtonText = "Yes, delete profile",
        };
        MenuPopUp.Instance.ShowPopUp(MenuPopUp.PopUpMode.DeleteProfile, strings, SaveGameManager.GetPortrait(_currentProfileSlot.AttachedSaveGame));
    }
}
