/*
 * Handles the end of a work day. It shows a logout button when a level completes, asks for
 * confirmation, then opens a debriefing window that lists collected elements grouped by person.
 * From there, the next-day button or the main-menu button either fades into the next flow or,
 * after the last flow, shows the teaser screen. ClearDebriefing must run before AddElement, and
 * ShowGameUILogout before OpenDebriefingWindow, because each one creates state the other uses. The
 * public FadingToNextDay and DebriefingCurrentlyOpen flags are also read by IngameMenuTool to
 * block the pause menu. Opening and closing the debriefing both save the state to file, except
 * during save restore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Orwell.Applications;
using Orwell.Saving;


public class LogoutTool : MonoBehaviour 
{
	public GameObject _debriefingUI;
	public DebriefingWindow _window;
	public Button _toMainMenuButton;
	public TextMeshProUGUI _toMainMenuLabel;
	public Button _nextDayButton;
	public TextMeshProUGUI _summaryDayXLabel;
	public Button _logoutToDebriefing;
	public OverlayController _logoutTransitionOverlay;
	public FadeInOutAnimator _episodeLabelOverlay;

	public ScaleImageAnimation LogoutButtonAnimationPrefab;

	public float _fadeInDuration = 1.0f;
	public float _fadeShowDuration = 1.0f;
	public float _fadeOutDuration = 1.0f;
	public float _timeToShowEpisodeName = 2.7f;

	/// <summary>
	/// Keyed by PersonId, with the empty string collecting global entries. It is null until
	/// ClearDebriefing runs.
	/// </summary>
	private Dictionary<string, List<NewDebriefingElementState>> _debriefingElements;
	/// <summary>
	/// Raised at the start of DoOverlayTransitionToNextDay and lowered at its end. While it is set,
	/// both debriefing buttons ignore clicks.
	/// </summary>
	public bool FadingToNextDay = false;
	public bool FadingToTeaserScreen = false;
	public TextMeshProUGUI _episodeLabelTop;
	public TextMeshProUGUI _episodeLabelBottom;

	private bool _debriefingCurrentlyOpen;
	public bool DebriefingCurrentlyOpen {
		get {
			return _debriefingCurrentlyOpen;
		}
	}

	private LevelCompleteState _currentLevelCompleteState;

	private ScaleImageAnimation _logoutAnimationInstance;

	private static readonly string SUMMARY_DAY_TEXT = "Summary Day ";

	/// <summary>
	/// Each hook-up removes existing listeners first, so it never adds a duplicate. The logout
	/// button, the debriefing window and the episode labels all start hidden.
	/// </summary>
	private void Awake()
	{
		HookUpOpenDebriefingButtonAction();
		HookUpContinueButtonAction();
		HookUpToMainMenuButton();
		HideGameUILogout();
		Hide();

		_episodeLabelTop.gameObject.SetActive(false);
		_episodeLabelBottom.gameObject.SetActive(false);
	}
	
	private void Hide()
	{
		_debriefingUI.SetActive(false);
	}

	public void ClearDebriefing()
	{
		_debriefingElements = new Dictionary<string, List<NewDebriefingElementState>>();
	}

	public void AddElement(NewDebriefingElementState element)
	{
		List<NewDebriefingElementState> elements = null;
		// PersonId is the dictionary key, so it must not be null.
		if(!_debriefingElements.TryGetValue(element.PersonId, out elements))
		{
			elements = new List<NewDebriefingElementState>();
			_debriefingElements.Add(element.PersonId, elements);
		}
		elements.Add(element);
	}

	private void HookUpOpenDebriefingButtonAction()
	{
		_logoutToDebriefing.onClick.RemoveAllListeners();
		_logoutToDebriefing.onClick.AddListener(ShowLogoutAcknowledgePopUp);

	}

	private void ShowLogoutAcknowledgePopUp()
	{
		// The pulsing button animation is stopped while the popup is up. The delegate passed last
		// relaunches it. If logout is refused below, the method returns with the animation
		// stopped.
		if(_logoutAnimationInstance != null){
			_logoutAnimationInstance.StopAnimation();
		}

		if(!CanLogout()){
			Debug.LogWarning("Can't logout due to pending or active commentary");
			return;
		}

		MenuPopUp.Instance.ShowPopUp(
			MenuPopUp.PopUpMode.EndDay,
			new MenuPopUp.PopUpStrings() {
				TitleText = "FINISH WORK?",
				DialogueRow1Text = "Are you sure you want to finish your work for today? All unprocessed Datachunks will expire.",
				YesButtonText = "Yes, log out",
				NoButtonText = "No, stay logged in"
			},
			null,
			delegate(){
				if(_logoutAnimationInstance != null){
					_logoutAnimationInstance.LaunchAnimation();
				}
			}
		);
	}

	private bool CanLogout()
	{
		return !ApplicationManager.CommentaryTool.IsCommentaryPending() && !ApplicationManager.CommentaryTool.IsCommentaryActive();
	}

	private void HookUpContinueButtonAction()
	{
		_nextDayButton.onClick.RemoveAllListeners();
		_nextDayButton.onClick.AddListener(OnNextDayButtonClick);
	}

	private void HookUpToMainMenuButton()
	{
		_toMainMenuButton.onClick.RemoveAllListeners();
		_toMainMenuButton.onClick.AddListener(OnMainMenuButtonClick);
	}

	private void OnNextDayButtonClick()
	{
		// Extra clicks during either transition are ignored.
		if(FadingToNextDay || FadingToTeaserScreen)
			return;
		
		//the teaser screen is shown only after the last flow in the sequence; otherwise the game fades to the next day
		bool hasNextDay = !FlowFSMController.GetInstance().CurrentFlowIsLastinSequence();
		// When the current flow is not the last in its sequence, the game fades to the next day.
		// Otherwise the teaser for the current flow index is shown.
		if(hasNextDay)
		{
			StartOverlayTransitionToNextDay();
		}
		else
		{
			ApplicationManager.TeaserScreenTool.ShowTeaser(FlowFSMController.GetInstance().CurrentFlowIndex);
			FadingToTeaserScreen = true;
		}
	}

	private void OnMainMenuButtonClick()
	{
		bool hasNextDay = !FlowFSMController.GetInstance().CurrentFlowIsLastinSequence();
		
		if(FadingToNextDay || FadingToTeaserScreen)
			return;
			
		// With a next day, leaving works only if a main-menu scene exists. It enters the menu
		// directly when no popup instance is available and asks first otherwise.
		if(hasNextDay)
		{
			if (Demiurge.GetInstance().HasMainMenuScene()) {
				if (MenuPopUp.Instance == null) {
					Demiurge.GetInstance().EnterMainMenu();
				} else {
					MenuPopUp.Instance.ShowPopUp(
						MenuPopUp.PopUpMode.QuitToMainMenu,
						new MenuPopUp.PopUpStrings() {
							TitleText = "Log out",
							DialogueRow1Text = "Are you sure you want to end the session and quit to the main menu?",
							NoButtonText = "No",
							YesButtonText = "Yes"
						},
						null,
						null
					);

				}
			}
		}
		else
		{
			// After the last flow this button behaves like the next-day button and shows the
			// teaser.
			ApplicationManager.TeaserScreenTool.ShowTeaser(FlowFSMController.GetInstance().CurrentFlowIndex);
			FadingToTeaserScreen = true;
		}
		
	}

	public void StartOverlayTransitionToNextDay(bool silent)
	{
		StartCoroutine(DoOverlayTransitionToNextDay(silent));
	}

	public void StartOverlayTransitionToNextDay()
	{
		StartCoroutine(DoOverlayTransitionToNextDay(false));
	}

	/// <summary>
	/// With the default durations, a non-silent run waits 2.7 s for the episode name, then 1 + 1 =
	/// 2 s, then 1 s more, about 5.7 s in all. The overlay it starts shows for 1 + 2.7 = 3.7 s
	/// between its 1 s fades. A silent run has no waits, so everything up to the flag reset happens
	/// in the same frame.
	/// </summary>
	private IEnumerator DoOverlayTransitionToNextDay(bool silent)
	{
		FadingToNextDay = true;

		// Music fade and sound are skipped while a save game is being applied.
		if(!SaveGameManager.Instance.UpdatingGameFromSaveGame)
		{
			AtmoController.GetInstance().FadeMainTheme(false);
			AudioPlayer.PlaySoundForEvent(AudioEvent.SystemLogoutContinue);
		}


		if(!silent)
		{
			StartCoroutine(_logoutTransitionOverlay.ShowOverlayWithFade(_fadeInDuration, _fadeShowDuration + _timeToShowEpisodeName, _fadeOutDuration, Color.white));
			_episodeLabelTop.gameObject.SetActive(true);
			_episodeLabelBottom.gameObject.SetActive(true);
			// The overlay object is switched off and on again before its labels fade in.
			_episodeLabelOverlay.gameObject.SetActive(false);
			_episodeLabelOverlay.gameObject.SetActive(true);
			StartCoroutine(_episodeLabelOverlay.FadeAllAtOnce(true, _fadeInDuration, _fadeInDuration));

			// For example, "Episode 1: Title" splits into top "Episode 1" and bottom "Title",
			// because Remove(0, 1) drops the first character after the colon. Without a colon,
			// both labels keep their previous text.
			string[] splitText = FlowFSMController.GetInstance().GetNextEpisodeName().Split(':');
			if(splitText.Length > 1) {
				_episodeLabelTop.text = splitText[0];
				_episodeLabelBottom.text = splitText[1].Remove(0, 1);
			}

			yield return new WaitForSeconds(_timeToShowEpisodeName);

			StartCoroutine(_episodeLabelOverlay.FadeAllAtOnce(false, _fadeInDuration, _fadeInDuration));
		}

		// Apps are closed and reset while the white overlay still covers the screen.
		HideLogoutWindow();
		ApplicationManager.GetInstance().CloseApplication(Orwell.Applications.App.AppType.Reader);
		ApplicationManager.GetInstance().CloseApplication(Orwell.Applications.App.AppType.Listener);
		ApplicationManager.GetInstance().CloseApplication(Orwell.Applications.App.AppType.Insider);
		AppLinePresenter.Instance.ShowLines(Orwell.Applications.App.AppType.Empty);
		ApplicationManager.Reader.ResetApp();
		ApplicationManager.Listener.ResetApp();
		ApplicationManager.Insider.ResetApp();
		ApplicationManager.Influencer.ResetApp();
		
		if(!silent)
			yield return new WaitForSeconds(_fadeShowDuration + _fadeOutDuration);
		
		Demiurge.GetInstance().ContinueWithNextFlow();
		
		if(!silent)
			yield return new WaitForSeconds(_fadeInDuration);
		
		FadingToNextDay = false;
	}
	
	public void ShowGameUILogout(LevelCompleteState state)
	{
		var flowOptions = FlowFSMController.GetInstance().GetCurrentFlowOptions();
		bool inFastForwardMode = flowOptions._fastForwardMode;
		bool stopAtFlowEnd = flowOptions._stopAtFlowEnd;

		// The logout button is hidden only in fast-forward mode, when the flow is neither the last
		// one nor set to stop at its end. The sound plays and the state is stored in every case.
		if(!inFastForwardMode || FlowFSMController.GetInstance().CurrentFlowIsLastinSequence() || stopAtFlowEnd){

			_logoutToDebriefing.gameObject.SetActive(true);

			if (LogoutButtonAnimationPrefab != null) {
				// The animation is parented to the logout button and reset to its local origin and
				// unit scale.
				_logoutAnimationInstance = Instantiate(LogoutButtonAnimationPrefab.gameObject, _logoutToDebriefing.transform).GetComponent<ScaleImageAnimation>();
				_logoutAnimationInstance.transform.localScale = Vector3.one;
				_logoutAnimationInstance.transform.localPosition = Vector3.zero;
				_logoutAnimationInstance.LaunchAnimation();
			}
		}
		
		AudioPlayer.PlaySoundForEvent(AudioEvent.SystemToolUnlocked);

		_currentLevelCompleteState = state;
	}

	private void HideGameUILogout()
	{
		_logoutToDebriefing.gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores the game header, clears the open flag and saves the closed state unless a save is
	/// being applied.
	/// </summary>
	private void HideLogoutWindow()
	{
		HideGameUILogout();
		_debriefingUI.SetActive(false);
		ApplicationManager.GetInstance().ShowGameHeaderUI(true);
		_debriefingCurrentlyOpen = false;

		var saveGameManager = SaveGameManager.Instance;
		if(saveGameManager != null && !saveGameManager.UpdatingGameFromSaveGame)
		{
			saveGameManager.SaveDebriefingOpenedState(false);
			saveGameManager.SaveSessionToFile();
		}

	}

	public void OpenDebriefingWindow()
	{
		// When a play-time limit exists, only its time-over overlay is shown and the debriefing is
		// not opened.
		if(PlayTimeLimit.Instance != null){
			PlayTimeLimit.Instance.ShowTimeOverOverlay();

		} else {
			// Make sure every (potentially reading) app is stopped 
			ApplicationManager.GetInstance().StopAllAppInteraction();

			_currentLevelCompleteState.DebriefingOpened = true; //This means, that the player saw the summary. Needed for saving as flag
			FlowFSMController.GetInstance().Tick(); //Without the change above, the flow controller will not notify the levels etc., which are necessary for saving...
			// Because the state is cleared here, ShowGameUILogout must run again before the next
			// open.
			_currentLevelCompleteState = null;

			_debriefingCurrentlyOpen = true;
			
			if (_logoutAnimationInstance != null)
			{
				Destroy(_logoutAnimationInstance.gameObject);
				_logoutAnimationInstance = null;
			}
			
			ApplicationManager.GetInstance().ShowGameHeaderUI(false);
			AtmoController.GetInstance().PlayMainTheme(false);
			
			// The flow index is zero-based, so index 2 shows "Summary Day 3".
			_summaryDayXLabel.text = SUMMARY_DAY_TEXT + (FlowFSMController.GetInstance().CurrentFlowIndex + 1).ToString();
			
			CreateDebriefingUI();

			_debriefingUI.SetActive(true);
			
			AudioPlayer.PlaySoundForEvent(AudioEvent.SystemLogout);

			var saveGameManager = SaveGameManager.Instance;
			if(saveGameManager != null && !saveGameManager.UpdatingGameFromSaveGame)
			{
				saveGameManager.SaveDebriefingOpenedState(true);
				saveGameManager.SaveSessionToFile();
			}
		}
	}

	private void CreateDebriefingUI()
	{
		_window.ClearUi();
		StartCoroutine(CreateDebriefingEntriesAnimated());
	}

	private IEnumerator CreateDebriefingEntriesAnimated()
	{
		// People are ordered by how many entries they have, most first. For example, A with 3
		// entries and B with 1 gives A then B. Global entries under the empty key come before all
		// of them, and the loop below skips that key.
		var sortedElements = _debriefingElements.ToList();
		sortedElements.Sort((pair1, pair2) => pair2.Value.Count.CompareTo(pair1.Value.Count));

		yield return new WaitForSeconds(0.2f);

		// This step needs ClearDebriefing to have created the dictionary. Each group is preceded
		// by a 0.55 s pause after the initial 0.2 s.
		if (_debriefingElements.ContainsKey(string.Empty))
		{
            yield return new WaitForSeconds(0.55f);

			for (int i = 0; i < _debriefingElements[string.Empty].Count; ++i)
			{
				yield return StartCoroutine(CreateUiEntry(_debriefingElements[string.Empty][i]));
			}
		}

		for (int i = 0; i < sortedElements.Count; ++i)
		{
			var elements = sortedElements[i];

			if (elements.Key != string.Empty)
			{
				yield return new WaitForSeconds(0.55f);

				for (int j = 0; j < elements.Value.Count; ++j)
				{
					yield return StartCoroutine(CreateUiEntry(elements.Value[j]));
				}
			}
		}
	}

	private IEnumerator CreateUiEntry(NewDebriefingElementState element)
	{
		// A null or empty PersonId produces a global entry followed by a 0.45 s pause. A person
		// entry is followed by 0.25 s.
		if (string.IsNullOrEmpty(element.PersonId))
		{
			_window.CreateGlobalEntry(element.Text, element.GlobalHeadlineText);
			yield return new WaitForSeconds(0.45f);
		}
		else
		{
			_window.CreatePersonEntry(element.PersonId, element.Text);
			yield return new WaitForSeconds(0.25f);
		}
	}
}
