/*
 * Runs the in-game pause menu. Escape or any of three log buttons toggles it, and the game is
 * paused while it is open. It also fills the menu's date, weather and motto labels and keeps two
 * lists of objectives, new and solved. Show refuses to open the menu during debriefing, flow
 * loading, an open modal or popup, the fade to the next day, save restore or the end-of-game
 * cutscene, but closing is never blocked. Objectives are tracked by id. A completion that arrives
 * before its objective exists is remembered and applied when AddNewObjective later creates it.
 * Start must run before any objective calls, because it creates that pending set.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Orwell.Applications;
using Orwell.Saving;

public class IngameMenuTool : MonoBehaviour
{
	public GameObject _ingameMenuUI;
	public OverlayController _additionalIngameMenuOverlay;
	public bool IsOpen {
		get {
			return _isOpen;
		}
	}
	/// <summary>
	/// Set only by Show, and only after its guard has let the change through, so it always matches
	/// the menu's visible state.
	/// </summary>
	private bool _isOpen = false;
	//Interface elements
	public TextMeshProUGUI _dateLabel;
	public TextMeshProUGUI _weatherDescriptionLabel;
	public TextMeshProUGUI _mottoOfTheDayLabel;
	public TextMeshProUGUI _degreeLabel;
	public Image _weatherIcon;
	public Transform _newObjectiveParent;
	public Transform _completedObjectiveParent;
	public Button _toggleLogButton;
	public Button _toggleLogButtonOrwellLogo;
	public Button _toggleLogButtonOrwellLogoIngameMenu;

	public Button _toMainMenuButton;
	public GameObject _toMainMenuButtonGO;

	public GameObject _quitButtonGO;
	public Button _quitButton;

	/// <summary>
	/// Created lazily on the first AddNewObjective. Until then it stays null, and
	/// SetObjectiveCompleted treats that the same as an unknown id.
	/// </summary>
	private Dictionary<long, ObjectiveIngameMenuEntry> _activeObjectives = null;
	/// <summary>
	/// Ids marked completed before their new-objective entry existed. AddNewObjective checks this
	/// set and converts the entry at once.
	/// </summary>
	private HashSet<long> _notYetCreatedButCompletedObjectives;

	void Start()
	{
		_notYetCreatedButCompletedObjectives = new HashSet<long>();
		_toggleLogButton.onClick.AddListener(ToogleShow);
		_toggleLogButtonOrwellLogo.onClick.AddListener(ToogleShow);
		_toggleLogButtonOrwellLogoIngameMenu.onClick.AddListener(ToogleShow);

		SetupMainMenuButton();
		SetupQuitButton();
		_quitButton.onClick.AddListener(ShowQuitPopUp);
		// The menu starts hidden, which matches _isOpen being false.
		_ingameMenuUI.SetActive(false);
	}
	
	private void ShowLogoutPopUp()
	{
		MenuPopUp.Instance.ShowPopUp (
			MenuPopUp.PopUpMode.QuitToMainMenu,
			new MenuPopUp.PopUpStrings() {
				TitleText = "Log Out",
				DialogueRow1Text = "Are you sure you want to log out? Orwell will remember where you left off.",
				YesButtonText = "Yes",
				NoButtonText = "No"
			},
			null,
			null
		);
	}

	private void ShowQuitPopUp()
	{
		MenuPopUp.Instance.ShowPopUp (
			MenuPopUp.PopUpMode.QuitGame,
			new MenuPopUp.PopUpStrings() {
				TitleText = "Quit Orwell",
				DialogueRow1Text = "Are you sure you want to quit your session? Orwell will remember where you left off.",
				YesButtonText = "Yes",
				NoButtonText = "No"
			},
			null,
			null
		);
	}
	private void SetupMainMenuButton()
	{
		if(Demiurge.GetInstance().HasMainMenuScene()){
			_toMainMenuButton.onClick.AddListener(ShowLogoutPopUp);
		} else {
			_toMainMenuButtonGO.SetActive(false);
		}
	}

	private void SetupQuitButton()
	{
		// In exhibition mode the quit button is hidden and the main-menu button is moved down by
		// 120 local units.
		if(GameConfiguration.IsExhibitionMode()){
			_quitButtonGO.SetActive(false);
			_toMainMenuButtonGO.transform.localPosition = new Vector3(
				_toMainMenuButtonGO.transform.localPosition.x,
				_toMainMenuButtonGO.transform.localPosition.y - 120,
				_toMainMenuButtonGO.transform.localPosition.z
			);
		}
	}

	void Update()
	{
		// Opening still passes through Show's guard, so pressing Escape may do nothing while a
		// blocking state is active.
		if(InputManager.GetESCKeyDown())
		{
			Show(!_isOpen);
		}
	}

	public void Show(bool show)
	{
		// Only opening is checked. Any one of these conditions cancels the call before anything
		// changes, including _isOpen.
		if(show)
		{
			bool debriefingOpen = ApplicationManager.LogoutTool.DebriefingCurrentlyOpen;
			bool flowIsLoading = FlowFSMController.GetInstance().IsLoading;
			bool modalOpen = ApplicationManager.CommentaryTool.IsModalWindowOpened();
			bool popUpOpen = MenuPopUp.Instance.IsPopUpActive;
			bool fadingToNextDay = ApplicationManager.LogoutTool.FadingToNextDay;
			bool ingameCutsceneIsRunning = EndOfGameAnimation.AnimationIsRunning;
			if(debriefingOpen || flowIsLoading || modalOpen || popUpOpen || fadingToNextDay || SaveGameManager.Instance.UpdatingGameFromSaveGame || ingameCutsceneIsRunning){
				return;
			}
		}

		// A drag in progress is aborted before the game pauses, and the profile is told that the
		// drag ended, with true passed.
		if(show && DragTool.CurrentDragInstance != null)
		{
			DragTool.CurrentDragInstance.AbortDrag();
			Orwell.Applications.ApplicationManager.Profile.OnEndDataChunkDrag(true);
		}

		// Only the standalone logo toggle is hidden while the menu is open; the other two toggle
		// buttons are untouched.
		_toggleLogButtonOrwellLogo.gameObject.SetActive(!show);
		Demiurge.GetInstance().PauseGame(show);

		_ingameMenuUI.SetActive(show);
		_additionalIngameMenuOverlay.ShowOverlay(show);

		_isOpen = show;

		AudioPlayer.PlaySoundForEvent(show? AudioEvent.SystemLogin : AudioEvent.SystemLogout);
	}

	public void ToogleShow()
	{
		Show(!_isOpen);
	}

	public void SetDate(DateTime newDate)
	{
		// Gives the abbreviated month, a two-digit day, a line break and a four-digit year, so the
		// label shows two lines. The month name follows the current culture.
		string newDateString = newDate.ToString("MMM dd\nyyyy");
		_dateLabel.text = newDateString;
	}
	
	public void SetWeatherDescription(string descr)
	{
		// A null or empty description leaves the previous text in place.
		if(!string.IsNullOrEmpty(descr)){
			_weatherDescriptionLabel.text = descr;
		}
	}
	
	public void SetMottOfTheDay(string motto)
	{
		if(!string.IsNullOrEmpty(motto)){
			_mottoOfTheDayLabel.text = motto;
		}
	}
	
	public void SetDegree(int degrees)
	{
		// Zero is skipped and leaves the old text, so a temperature of exactly 0 is never shown.
		// For example, 21 becomes "21°C" and -3 becomes "-3°C".
		if(degrees != 0){
			_degreeLabel.text = degrees + "°C";
		}
	}
	
	public void SetWeatherIcon(Sprite sprite)
	{
		_weatherIcon.sprite = sprite;
	}

	public void AddNewObjective(long id, string headerText, string objectiveText, string personId)
	{
		if(_activeObjectives == null)
		{
			_activeObjectives = new Dictionary<long, ObjectiveIngameMenuEntry>();
		}

		ObjectiveIngameMenuEntry newObjectiveEntry = CreateNewObjective(headerText, objectiveText, personId);
		newObjectiveEntry.transform.SetParent(_newObjectiveParent);
		newObjectiveEntry.transform.localScale = Vector3.one;
		// Index 1 puts the newest entry directly after child 0. RemoveAllObjectiveEntries also
		// keeps child 0.
		newObjectiveEntry.transform.SetSiblingIndex(1);

		// Dictionary.Add throws if this id is already active.
		_activeObjectives.Add(id, newObjectiveEntry);

		// A completion that arrived earlier is applied now, so this new entry is replaced straight
		// away by a solved entry.
		if(_notYetCreatedButCompletedObjectives.Contains(id))
		{
			SetObjectiveCompleted(id, personId);
		}
	}

	private ObjectiveIngameMenuEntry CreateNewObjective(string headerText, string objectiveText, string personId)
	{
		GameObject go = GameObject.Instantiate(ContentImportPrefabs.Instance._newObjectiveIngameMenuEntry);
		// Takes the first ObjectiveIngameMenuEntry in the instance, including inactive children.
		// It throws if the prefab contains none.
		ObjectiveIngameMenuEntry newEntry = go.GetComponentsInChildren<ObjectiveIngameMenuEntry>(true)[0];

		newEntry._objectiveHeaderLabel.text = headerText;
		newEntry._objectiveTextLabel.text = objectiveText;
		// Registers the label so that names in the objective text are resolved and kept up to
		// date.
		NameResolver.Instance.RegisterAndUpdateNames(newEntry._objectiveTextLabel, NameOccurrence.DocumentType.Neither);

		// With no person id, the portrait is hidden instead of left with the prefab's sprite.
		if(string.IsNullOrEmpty(personId))
		{
			newEntry._portrait.gameObject.SetActive(false);
		}
		else
		{
			newEntry._portrait.gameObject.SetActive(true);
			newEntry._portrait.sprite = PortraitManager.GetPortrait(personId);
			PortraitManager.GetInstance().RegisterPortraitToBeUpdated(personId, newEntry._portrait);
		}
		return newEntry;
	}

	private ObjectiveIngameMenuEntry CreateCompletedObjective(string headerText, string objectiveText, Sprite personPortrait, string personId)
	{
		GameObject go = GameObject.Instantiate(ContentImportPrefabs.Instance._completedObjectiveIngameMenuEntry);
		ObjectiveIngameMenuEntry newEntry = go.GetComponentsInChildren<ObjectiveIngameMenuEntry>(true)[0];
		
		newEntry._objectiveHeaderLabel.text = headerText;
		newEntry._objectiveTextLabel.text = objectiveText;

		// The solved entry shows a portrait only when a sprite was passed in. Its text is not
		// registered with the name resolver.
		bool existsPortrait = personPortrait != null;
		newEntry._portrait.gameObject.SetActive(existsPortrait);
		if(existsPortrait){
			newEntry._portrait.sprite = personPortrait;
			PortraitManager.GetInstance().RegisterPortraitToBeUpdated(personId, newEntry._portrait);
		}
		return newEntry;
	}

	public void SetObjectiveCompleted(long id, string personId)
	{
		//This situation is relatively common. We create an (all of the time) completed objective when starting a new game. But from a Game Data Set,
		//we only get the new objective, as Game Data Sets save all covered data. This means, to get a re-created new objective already in the complete list.
		//It needs to be checked if the objective exists in the list and moved if and only if it exists.
		
		ObjectiveIngameMenuEntry existingObjective = null;
		// Both an uncreated dictionary and an unknown id lead here. The id is parked until
		// AddNewObjective creates it.
		if(_activeObjectives == null || !_activeObjectives.TryGetValue(id, out existingObjective))
		{
			Debug.Log(this + ": You are trying to mark an objective as completed, but it wasn't added as new objective beforehand. (id " + id + "). Will be marked as completed once the objective is created.");
			_notYetCreatedButCompletedObjectives.Add(id);
			return;
		}

		// The entry was found but its GameObject has been destroyed, and Unity's overloaded null
		// check then reports true.
		if(existingObjective == null){
			Debug.LogError("SetObjectiveCompleted: you are trying to mark an objective as completed, but it was destroyed beforehand");
			return;
		}

		// The sprite is carried over only if the portrait was visible, so an entry without a
		// portrait stays without one.
		Sprite portrait = existingObjective != null && existingObjective._portrait.gameObject.activeSelf ? existingObjective._portrait.sprite : null;
		// The header is replaced with a fixed "Solved Objective". The text is copied from the
		// label as it currently reads.
		ObjectiveIngameMenuEntry newCompletedObjectiveEntry = CreateCompletedObjective("Solved Objective", existingObjective._objectiveTextLabel.text, portrait, personId);
		newCompletedObjectiveEntry.transform.SetParent(_completedObjectiveParent);
		newCompletedObjectiveEntry.transform.localScale = Vector3.one;
		newCompletedObjectiveEntry.transform.SetSiblingIndex(1);

		// The new entry is removed from tracking and destroyed; the solved entry replaces it under
		// the completed parent.
		_activeObjectives.Remove(id);
		Destroy(existingObjective.gameObject);

	}
		
	public void RemoveAllObjectiveEntries()
	{

		// Starts at 1 so child 0 survives. Destroy is deferred to the end of the frame, so
		// childCount and the indices stay stable during the loop.
		for(int i = 1; i < _newObjectiveParent.childCount; i++)
		{
			Destroy(_newObjectiveParent.GetChild(i).gameObject);
		}
		for(int i = 1; i < _completedObjectiveParent.childCount; i++)
		{
			Destroy(_completedObjectiveParent.GetChild(i).gameObject);
		}
	}
}
