using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
using Orwell.Saving;
using System.Diagnostics;
using Orwell.Documents;
using Orwell.Applications;

/// <summary>
/// Drives the game session: starts each day's flow, pauses, restarts, leaves to the main menu and
/// quits.
/// </summary>
public class Demiurge : MonoBehaviour
{
	public readonly static int TARGET_FRAMERATE = 60;
	public OverlayController _loadingOverlay = null;

	public EventSystem _eventSystem = null;

	public Camera _glitchCamera = null; // currently main camera (renamed to _GlitchCamera because of possibility of setting camera render modes)

	public Canvas _mainCanvas = null;

	bool _comingFromMainMenu = false;

	private static Demiurge _instance;


	public static Demiurge GetInstance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<Demiurge> ();
		}

		return _instance;
	}

	void OnEnable ()
	{
		// Paired with the removal in OnDisable, so a disabled instance receives no scene
		// callbacks.
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable ()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	void OnLevelFinishedLoading (Scene scene, LoadSceneMode mode)

	{
		// Static references held by hyperlinks and drag/drop handlers are cleared whenever the
		// main menu scene loads.
		if (scene.name == GameSceneManager.GetSceneName (GameSceneManager.GameScenes.MainMenu)) {
			Orwell.Applications.HyperLink.ClearAllReferences ();
			UpdateDrop.ClearAllReferences ();
			UpdateDrag.ClearAllReferences ();
		}
	}

	void Start ()
	{
		Application.targetFrameRate = TARGET_FRAMERATE;

		// Turns off output through Unity's default logger, including Debug.Log calls.
		UnityEngine.Debug.logger.logEnabled = false;

		StartGame ();
	}

	void Awake ()
	{
		// Unity raises sceneLoaded after Awake and OnEnable but before Start, so the flag is set
		// by the time StartGame reads it.
		SceneManager.sceneLoaded += CheckComingFromMainMenu;
	}

	void CheckComingFromMainMenu (Scene scene, LoadSceneMode mode)
	{
		// Re-evaluated on every scene load: true whenever a ProfileManager exists at that moment.
		_comingFromMainMenu = (ProfileManager.Instance != null);
	}

	public bool HasMainMenuScene ()
	{
		return true;
	}

	void OnApplicationFocus (bool focus)
	{
		if (!focus && DragTool.CurrentDragInstance != null) {
			DragTool.CurrentDragInstance.AbortDrag ();
		}
	}


	/// <summary>
	/// Scaled time, both TimeManager timers and the voice-overs are always switched together. Keep
	/// pause and resume symmetric.
	/// </summary>
	public void PauseGame (bool pause)
	{
		if (pause) {
			Time.timeScale = 0;

			TimeManager.Pause (TimeManager.TimeType.UploadTime);
			TimeManager.Pause (TimeManager.TimeType.VoiceOverTime);
			CallVoiceOverController.Instance.PauseVoiceOvers (true);
		} else {
			Time.timeScale = 1;
			TimeManager.Resume (TimeManager.TimeType.UploadTime);
			TimeManager.Resume (TimeManager.TimeType.VoiceOverTime);
			CallVoiceOverController.Instance.PauseVoiceOvers (false);
		}
	}

	void StartGame ()
	{
		// Clears the flag that RestartGame and EnterMainMenu set before leaving the scene.
		OrwellFlowFSM.PauseAllFlows = false;

		// These times needed to be reset in case an exception happened during a save
		UploadTimeDimension.PauseRequestCount = 0;
		VoiceOverTimeDimension.PauseRequestCount = 0;

		// From the main menu the next flow starts directly. Otherwise the logout tool runs the
		// next-day transition.
		if (_comingFromMainMenu) {
			ContinueWithNextFlow ();
		} else {
			ApplicationManager.LogoutTool.StartOverlayTransitionToNextDay ();
		}

		CursorController.GetInstance ().ShowCursor (CursorController.CursorEvent.Normal, false);
	}

	void StopInput ()
	{
		EventSystem.current.gameObject.SetActive (false);
	}

	public void StopGame ()
	{
		EnterMainMenu ();
	}

	[ContextMenu("Restart Game")]
	public void RestartGame ()
	{
		// Saves while the current flows are still intact; the reset follows.
		SaveGameManager.Instance.SaveSessionToFile ( false, null, false );

		// Restores timeScale 1 in case the game was paused when restarting.
		PauseGame (false);

		OrwellFlowFSM.PauseAllFlows = true;

		// Started as a coroutine and not awaited, so the scene load begins in the same frame.
		StartCoroutine (FlowFSMController.GetInstance ().ResetCurrentFlows ());

		LoadLevel (GameSceneManager.GetSceneName ( GameSceneManager.GameScenes.Game ) );
	}


	[ContextMenu("Enter Main Menu")]
	public void EnterMainMenu ()
	{
		StartCoroutine (EnterMainMenuDelayed ());
	}

	/// <summary>
	/// WaitForSeconds uses scaled time. PauseGame(false) must come before the first wait, or the
	/// coroutine would stall at timeScale 0.
	/// </summary>
	IEnumerator EnterMainMenuDelayed ()
	{
		AudioPlayer.PlaySoundForEvent (AudioEvent.SystemLogOut); 

		// Without this check, a savegame could be created after the final flow was resolved. This would cause a second save game credit.
		if (!FlowFSMController.GetInstance().IsPlayingEndingFlow) {
			SaveGameManager.Instance.SaveSessionToFile ( false, null, true ); // session needs to been saved before the flows will be resetted and and the documents will be unloaded
		}

		PauseGame (false);

		ShowLoadingOverlay ( true );
		OrwellFlowFSM.PauseAllFlows = true;
		yield return new WaitForSeconds (1.3f);

		// Flows needs to be resetted before the documents will be unloaded, because MainFlow could have references on asset bundles
		yield return FlowFSMController.GetInstance().ResetCurrentFlows();

		Website.UnloadAllAssetBundles ();
		InsiderDocument.UnloadAllAssetBundles ();

		yield return new WaitForSeconds (0.6f);

		// load Main Menu
		MainMenuSceneLoader.Instance.ActivateMainMenuScene ();
		ShowLoadingOverlay ( true, MainMenuSceneLoader.LoadingMainMenuSceneOperation );

		yield return new WaitForSeconds ( 1f );
		// Started separately and not yielded, so this coroutine ends here.
		StartCoroutine ( MainMenuSceneLoader.Instance.WaitForMainMenuSceneLoadedAndUpdated () );
	}

	public static void QuitApplication (bool loadWishlistScene)
	{
		// An opt-out overrides the caller's request for the wishlist scene.
		loadWishlistScene = loadWishlistScene && !WishlistScreenManager.IsWhistlistScreenOptedOut ();

		// demiurgeMissing is true when no Demiurge is found. The session is saved only when one
		// exists.
		bool demiurgeMissing = GetInstance () == null;
		bool hasDemiurge = !demiurgeMissing;

		if (hasDemiurge && SaveGameManager.Instance != null) {
			SaveGameManager.Instance.SaveSessionToFile ( false, null, true ); // session needs to been saved before the game will be resetted
		}

		if (ProductManager.IsKeepingAnEye && loadWishlistScene && GameSceneManager.HasScene ( GameSceneManager.GameScenes.Wishlist )) {
			SceneManager.LoadScene ( GameSceneManager.GetSceneName ( GameSceneManager.GameScenes.Wishlist ), LoadSceneMode.Single );
		} else if (!Application.isEditor) {
			// Kill ends the process at once. In the editor, when the wishlist scene is not loaded,
			// the method returns after saving without quitting.
			Process.GetCurrentProcess ().Kill ();
		}
	}

	IEnumerator ContinueWithNextFlowRoutine ()
	{
		yield return new WaitForSeconds (1f);

		FlowFSMController fsmController = FlowFSMController.GetInstance ();
		fsmController.StopCurrentFSM ();

		// The returned index is checked against the save game only while the game is being rebuilt
		// from a save.
		int flowIndex = fsmController.StartNextFSM ();
		SaveGameManager saveGameManager = SaveGameManager.Instance;
		if (saveGameManager.UpdatingGameFromSaveGame) {
			saveGameManager.AssertSaveGameCompatibility ( flowIndex );
		}

		// The overlay appears only if the flow is still loading after this first Tick, and it
		// hides once loading ends.
		fsmController.Tick ();

		if (fsmController.IsLoading) {
			ShowLoadingOverlay ( true );
		}

		while (fsmController.IsLoading) {
			yield return null;
		}

		ShowLoadingOverlay ( false );
	}

	void ShowLoadingOverlay (bool show, UnityEngine.AsyncOperation operation = null)
	{
		// NO_FADE is true, so every show request calls Show(0f, operation). Nothing happens when
		// no FullscreenLoadingScreen exists.
		bool NO_FADE = true;

		if (FullscreenLoadingScreen.Instance == null) {
			return;
		}

		if (!show) {
			FullscreenLoadingScreen.Instance.Hide ();
		} else if (show == NO_FADE)
			FullscreenLoadingScreen.Instance.Show ( 0f, operation );
	}

	public void ContinueWithNextFlow ()
	{
		StartCoroutine ( DoContinueWithNextFlow () );
	}

	/// <summary>
	/// Per-day reset, done before the next flow starts.
	/// </summary>
	IEnumerator DoContinueWithNextFlow ()
	{
		ApplicationManager.Profile.DisableUploadOverlays ();

		// Set to null after everything has been uploaded.
		SaveGameManager.Instance.SaveChunkCurrentlyUploading (null);

		// Set old debreifing null
		ApplicationManager.LogoutTool.ClearDebriefing ();

		// Called before IncreaseDayIndex advances the day.
		ChatBubbleTimeStamp.SetAllTimeStampsToCurrentDate ();

		ApplicationManager.DateTool.IncreaseDayIndex ();

		TimeTool.Instance.ResetTimeToBeginningOfDay ();
		ApplicationManager.IngameMenu.RemoveAllObjectiveEntries ();
		ApplicationManager.CommentaryTool.BlockCommentaries ( false );
		ApplicationManager.CommentaryTool.BlockInnerCommentaries ( false );

		yield return StartCoroutine ( ContinueWithNextFlowRoutine () );
	}

	void LoadLevel (string level)
	{
		StartCoroutine ( LevelLoadRoutine ( level ) ); 
	}

	IEnumerator LevelLoadRoutine (string level) 
	{
		AsyncOperation async = SceneManager.LoadSceneAsync ( level );
		ShowLoadingOverlay (true, async); // this has to be after starting asynchronous loading 
		// Waiting till the async operation has finished loading
		while (!async.isDone)
			yield return null;
	}

	public void StopPlayerInteraction (bool stopInteraction)
	{
		// Disables only the assigned EventSystem component. StopInput instead deactivates the
		// GameObject of EventSystem.current.
		_eventSystem.enabled = !stopInteraction;
	}

	public void SetGlitchCamera (bool useCameraGlitch)
	{
		if (useCameraGlitch)
		{
			// glitch camera
			_mainCanvas.renderMode = RenderMode.ScreenSpaceCamera;

			// adjust glitch camera: here we abuse the fact that Insider.GlitchIntensity is zero before the first transition from main menu (i. e. on startup of demiurge). As
			// the first transition is i. e. login into ai, we may skip the insider intro settings: glitch was already set to 0.0 using main menu glitch
			if (ProductManager.IsKeepingAnEye && FlowFSMController.GetInstance ().CurrentFlowIndex == 4 ) {
				// glitch camera insider intro settings
				GlitchEffect glitchEffect = _glitchCamera.GetComponentsInChildren<GlitchEffect> () [0];

				if (glitchEffect != null ) {
					_glitchCamera.GetComponentsInChildren<GlitchEffect> ()[0].intensity = 0.14f;
				}
			}
		} else
		{
			_mainCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
		}

		// The camera is active exactly while the canvas renders in ScreenSpaceCamera mode.
		_glitchCamera.gameObject.SetActive (useCameraGlitch);
	}
}
