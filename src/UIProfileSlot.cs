using System.Collections;
using Orwell.Saving;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One profile card of the profile view. A card without a save is the "create" card: a click starts
/// profile creation. A card with a save logs in on a click, and its options button opens the
/// profile options. The card's number is its place among its siblings, counted from 1, so the
/// slots must be the only children of their parent.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIProfileSlot : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Alpha of a card that is shown but not active, e.g. the next "create" card.
    /// </summary>
    private static readonly float INACTIVE_ALPHA = 0.5f;

    /// <summary>
    /// A field, so that a rewind can replace the save in place (passed by ref). Not scene data: a
    /// slot without a save has none.
    /// </summary>
    [System.NonSerialized]
    public SaveGame AttachedSaveGame;

    public GameObject _createProfileContent;
    public GameObject _profileContent;
    public TextMeshProUGUI _profileNumberLabel;
    public TextMeshProUGUI _profileNameLabel;
    public TextMeshProUGUI _profileDayOnDutyLabel;
    public Image _profilePortrait;
    public Button _optionsButton;

    private CanvasGroup mCanvasGroup;

    private void Awake()
    {
        mCanvasGroup = GetComponent<CanvasGroup>();
        _optionsButton.onClick.AddListener(OpenProfileOptions);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (AttachedSaveGame == null)
        {
            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
            ProfileManager.Instance.LaunchProfileCreation(this);
        }
        else
        {
            LoadAttachedSavegame();
        }
    }

    private void OpenProfileOptions()
    {
        // The window is opened first, so its episode cards are active when they are reset.
        MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.ProfileOptions, true, true);
        ProfileOptionsWindow.Instance.SetCurrentProfileSlot(this);
    }

    /// <summary>
    /// Null turns the card into the "create" card.
    /// </summary>
    public void SetSaveGame(SaveGame saveGame)
    {
        AttachedSaveGame = saveGame;
        _createProfileContent.SetActive(saveGame == null);
        _profileContent.SetActive(saveGame != null);

        if (saveGame != null)
        {
            _profileNameLabel.text = saveGame.PlayerName;
            _profilePortrait.sprite = SaveGameManager.GetPortrait(saveGame);
            _profileDayOnDutyLabel.text = "Days on duty: " + saveGame.GetCurrentDay();
        }

        UpdatePorfileSlotNumber();
    }

    public int GetProfilSlotNumber()
    {
        return transform.GetSiblingIndex() + 1;
    }

    /// <summary>
    /// Shows the number again after the cards changed their order.
    /// </summary>
    public void UpdatePorfileSlotNumber()
    {
        _profileNumberLabel.text = "Profile 0" + GetProfilSlotNumber();
    }

    public void LoadAttachedSavegame()
    {
        ProfileManager.Instance.LaunchProfileAndGameSceneLoading(AttachedSaveGame, GetProfilSlotNumber());
    }

    /// <summary>
    /// Active cards are fully visible, inactive ones dimmed.
    /// </summary>
    public void SetActiveImmediately(bool active)
    {
        mCanvasGroup.alpha = active ? 1.0f : INACTIVE_ALPHA;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Fades the card from invisible to fully visible.
    /// </summary>
    public IEnumerator FadeInAnimation(float time)
    {
        transform.localScale = Vector3.one;
        yield return StartCoroutine(FadeTo(0.0f, 1.0f, time));
    }

    /// <summary>
    /// Fades the card out over fadeTime; with shrink it then shrinks to nothing over shrinkTime, as
    /// it leaves its place to the cards after it.
    /// </summary>
    public IEnumerator DeletionAnimation(float fadeTime, float shrinkTime, bool shrink)
    {
        yield return StartCoroutine(FadeTo(mCanvasGroup.alpha, 0.0f, fadeTime));

        if (shrink)
        {
            float i = 0.0f;
            float rate = 1.0f / shrinkTime;
            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, i);
                yield return null;
            }
        }
    }

    private IEnumerator FadeTo(float from, float to, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            mCanvasGroup.alpha = Mathf.Lerp(from, to, i);
            yield return null;
        }
    }

    /// <summary>
    /// A stable id of the form "ddd-dd-ddd" (as Person.GenerateFileNumber) made from a name, so the
    /// same name always gets the same id.
    /// </summary>
    public static string GetOrwellId(string name)
    {
        uint hash = 2166136261;
        for (int i = 0; i < name.Length; i++)
        {
            hash = (hash ^ name[i]) * 16777619;
        }

        string digits = (hash % 100000000).ToString("D8");
        return digits.Substring(0, 3) + "-" + digits.Substring(3, 2) + "-" + digits.Substring(5, 3);
    }
}
