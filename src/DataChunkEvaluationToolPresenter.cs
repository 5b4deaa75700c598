/*
 * Drives the overlays of the chunk evaluation panel: the drop-area hints, the spinning information
 * evaluation screen, the searching screen and the result screens that show how many documents were
 * unlocked. Most screens are paired with GreyOutTool's AllButChunkEvaluation overlay, so the rest
 * of the interface is dimmed while they show. The timed methods return how many seconds their
 * screen takes, so the caller can wait before moving on. While SkipEvaluation is set they return 0
 * or end at once. Result overlays stay up until HideSearchResultScreen or HideAllOverlays turns
 * them off.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DataChunkEvaluationToolPresenter : MonoBehaviour {


	// Inspector Variables ------------------------------------------------>
	[Header("Drop Area Overlays")]
	public OverlayController _wrongProfileScreen;
	public OverlayController _conflictingDataChunkScreen;
	public OverlayController _uploadDataChunkScreen;

	[Header("Info Evaluation Screen")]
	public OverlayController _informationEvaluationScreen;
	/// <summary>
	/// The transform spun by the uploading animation while the information evaluation screen shows.
	/// </summary>
	public Transform _innerIcon;

	[Header("Searching Data Screen")]
	public OverlayController _searchingForDocumentsOverlay;

	[Header("Resulting Documents Screen")]
	public OverlayController _resultingDocumentsOverlay;
	public OverlayController _noResultingDocumentsOverlay;
	public TextMeshProUGUI _resultNumberLabel;
	public TextMeshProUGUI _resultLabel;

	[Header("Submit Data Screen")]
	public OverlayController _submitDataOverlay;

	[Header("Infleuncer Upload Screen")]
	public OverlayController _influencerUploadScreen;

	public GameObject _chunkContainer;
	public GameObject _chunkPrefab;

	public TextMeshProUGUI _resultTextField;

	/// <summary>
	/// Delays are the seconds before a screen appears and durations the seconds it stays; the timed
	/// methods return their sum, e.g. 1.4 + 2.5 = 3.9 s for the searching screen with the defaults.
	/// </summary>
	public float _displayDelayInformationEvaluationScreen = 0.3f;
	public float _displayDurationInformationEvaluationScreen = 2f;
	public float _displayDelaySearchingDocumentsScreen = 1.4f;
	public float _displayDurationSearchingDocumentsScreen = 2.5f;
	public float _displayDelayResultingDocumentsScreen = 1.4f;
	public float _displayDurationResultingDocumentsScreen = 2.5f;
	public float _displayDurationSubmitScreen = 2.5f;

	// Private ------------------------------------------->
	private static readonly string LOCAKEY_PROFILER_POPUP_ONE_NEW_DOCUMENT = "PROFILER_POPUP_ONE_NEW_DOCUMENT";
	/// <summary>
	/// Localization keys looked up through LanguageManager: the ONE key is used for exactly one new
	/// document and the other for any other count.
	/// </summary>
	private static readonly string LOCAKEY_PROFILER_POPUP_NEW_DOCUMENTS 	= "PROFILER_POPUP_NEW_DOCUMENTS";
	// Setter & Getter ------------------------------------------------>
	public bool SkipEvaluation { get; set; }
	/// <summary>
	/// Both properties read the submit overlay's active state, so they always agree.
	/// </summary>
	public bool IsSubmitScreenActive { get { return _submitDataOverlay.IsActive; } }
	public bool IsOverlayShown { get { return _submitDataOverlay.IsActive; } }


	// Methods ------------------------------------------------>
	public float ShowSearchingDocumentsScreen(int bookmarksUnlockedImmediately)
	{
		// With evaluation skipped nothing is shown, and returning 0 tells the caller not to wait.
		if (SkipEvaluation)
			return 0;

		// So Graph Screen and Dropping Area are greyed out
		GreyOutTool.GetInstance().ShowOverlay ( GreyOutTool.Area.AllButChunkEvaluation, 
			_displayDurationSearchingDocumentsScreen, 
			_displayDelaySearchingDocumentsScreen );

		// Show the Searching Documents Screen
		_searchingForDocumentsOverlay.ShowOverlay (_displayDurationSearchingDocumentsScreen, 
			_displayDelaySearchingDocumentsScreen);

		// The grey-out and the searching overlay get the same delay and duration, so they vanish
		// together, and the sum is the whole wait.
		return _displayDurationSearchingDocumentsScreen + _displayDelaySearchingDocumentsScreen ;
	}

	public void HideSearchResultScreen()
	{
		// Removes the dimming and both result variants, whichever one ShowSearchResultScreen
		// chose.
		GreyOutTool.GetInstance().ShowOverlay( GreyOutTool.Area.AllButChunkEvaluation, false , false);

		_resultingDocumentsOverlay.ShowOverlay (false);
		_noResultingDocumentsOverlay.ShowOverlay (false);
	}


	public void EnableSearchResultScreens(bool b)
	{
		// Overlays should only be enabled on drag
		// as they are ultra large rect transforms
		var cg = _resultingDocumentsOverlay.gameObject.GetComponent<CanvasGroup>();
		// A CanvasGroup is added on first use so visibility and raycast blocking can be switched
		// without deactivating the overlay; alpha 0 with blocksRaycasts false hides it and lets
		// pointer events through to what lies below.
		if ( cg == null )
			cg = _resultingDocumentsOverlay.gameObject.AddComponent<CanvasGroup>();

		cg.alpha = b ? 1 : 0;
		cg.blocksRaycasts = b ;


		cg = _noResultingDocumentsOverlay.gameObject.GetComponent<CanvasGroup>();
		if ( cg == null )
			cg = _noResultingDocumentsOverlay.gameObject.AddComponent<CanvasGroup>();

		cg.alpha = b ? 1 : 0;
		cg.blocksRaycasts = b ;
	}

	// Influencer Upload Screen
	public void ShowInfluencerUploadScreen(bool show)
	{
		// Dims the rest of the interface together with the upload screen, and removes both on
		// hide.
		GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, show, false);
		_influencerUploadScreen.ShowOverlay (show);
	}

	public float ShowSearchResultScreen(int followingBookmarkCount, int bookmarksUnlockedImmediately)
	{
		if (SkipEvaluation)
			return 0;
		
		string newDocumentsText;

		// Exactly one picks the singular text; any other count, including 0, picks the plural key,
		// though the text is only displayed when the count is positive.
		if (bookmarksUnlockedImmediately == 1) {
			newDocumentsText = LanguageManager.Instance.GetTextValue (LOCAKEY_PROFILER_POPUP_ONE_NEW_DOCUMENT);
		} else {
			newDocumentsText = LanguageManager.Instance.GetTextValue (LOCAKEY_PROFILER_POPUP_NEW_DOCUMENTS);
		}

		GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, true, false);

		// A positive count fills the number and text labels of the results overlay; 0 or a
		// negative count shows the no-results overlay instead.
		if (bookmarksUnlockedImmediately > 0) {
			_resultNumberLabel.text = bookmarksUnlockedImmediately.ToString();
			_resultLabel.text = newDocumentsText;
			_resultingDocumentsOverlay.ShowOverlay (true);
		} else {
			_noResultingDocumentsOverlay.ShowOverlay (true);
		}

		// Both result overlays are shown without a duration, so the returned 3.9 s (defaults) is
		// only a wait for the caller; hiding is left to HideSearchResultScreen or HideAllOverlays.
		return _displayDurationResultingDocumentsScreen + _displayDelayResultingDocumentsScreen;
	}

	/// <summary>
	/// Hides the result, information and drop-area overlays, but leaves the grey-out and the
	/// searching, upload and submit overlays as they are.
	/// </summary>
	public void HideAllOverlays()
	{
		_noResultingDocumentsOverlay.ShowOverlay (false);
		_resultingDocumentsOverlay.ShowOverlay (false);
		_informationEvaluationScreen.ShowOverlay (false);


		_wrongProfileScreen.ShowOverlay (false);
		_conflictingDataChunkScreen.ShowOverlay (false);
		_uploadDataChunkScreen.ShowOverlay (false);
	}


	/// <summary>
	/// Coroutine: the caller must run it with StartCoroutine, and it finishes only after the spin
	/// has ended and the grey-out and screen are hidden again.
	/// </summary>
	public IEnumerator ShowInformationEvaluationScreen()
	{
		if (SkipEvaluation)
			yield break;
		
		// 1: Start the Overlay for the Grey Out effect
		GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, true, false);
		_informationEvaluationScreen.ShowOverlay (true);
		// Waits for the whole animation, about _displayDurationInformationEvaluationScreen
		// seconds, before hiding anything.
		yield return StartCoroutine (ShowUploadingCircleAnimation(_displayDurationInformationEvaluationScreen));
		GreyOutTool.GetInstance ().ShowOverlay (GreyOutTool.Area.AllButChunkEvaluation, false, false);
		_informationEvaluationScreen.ShowOverlay (false);
	}

	private IEnumerator ShowUploadingCircleAnimation(float duration) 
	{
		// Splits the duration into 100 steps; with the default 2 s each step waits 0.02 s and
		// turns the icon by 0.02 × -5000 = -100 degrees about Z, -10000 degrees in all. Each
		// WaitForSeconds lasts at least its step, so the whole animation can run slightly longer
		// than duration.
		int steps = 100;
		float stepDuration = duration / steps;

		for ( int i = 0;  i < steps;  i++) {
			_innerIcon.Rotate (new Vector3 (0, 0, stepDuration * -5000));
			yield return new WaitForSeconds (stepDuration);
		}
	}


	private void AnimateIcon(float value)
	{
		_innerIcon.Rotate (new Vector3 (0, 0, value * 15));
	}

	public void ShowWrongProfileChunkScreen(bool show)
	{
		_wrongProfileScreen.ShowOverlay (show);
	}

	public void ShowConflictingDataChunkScreen(bool show)
	{
		_conflictingDataChunkScreen.ShowOverlay (show);
	}

	public void ShowUploadDataChunkScreen(bool show)
	{
		_uploadDataChunkScreen.ShowOverlay (show);
	}

	public void ShowGreyAllOutOverlay(bool show)
	{
		GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, show, false);
	}

	private void AddChunkToScreen(DataChunk chunk)
	{

	}

	/// <summary>
	/// Clears the result text and destroys every child of the chunk container; Destroy takes effect
	/// at the end of the frame, so the loop still visits every child.
	/// </summary>
	private void Reset()
	{
		SetResultText (string.Empty);
		foreach (Transform t in _chunkContainer.transform) {
			Destroy (t.gameObject);
		}
	}

	public void SetResultText(string s)
	{
		_resultTextField.text = s;
	}




}
