/*
 * Gives other code one entry point to the chunk evaluation screens by forwarding every call to the
 * DataChunkEvaluationToolPresenter on the same GameObject. The presenter is fetched on first use
 * and then cached. Float results are the seconds the caller should wait. SkipChunkEvaluation sets
 * the presenter flag that makes those timed calls return 0.
 */
using System.Collections;
using Orwell.Applications;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications
{
	/// <summary>
	/// Unity adds the presenter when this component is added, so GetComponent finds one.
	/// </summary>
	[RequireComponent(typeof(DataChunkEvaluationToolPresenter))]
	public class DataChunkEvaluationTool : MonoBehaviour {

		// References ------------------------------------------------>
		private DataChunkEvaluationToolPresenter _presenter;

		// Getter & Setter ------------------------------------------------>
		private DataChunkEvaluationToolPresenter Presenter
		{
			get
			{
				if(_presenter == null)
					_presenter = GetComponent<DataChunkEvaluationToolPresenter>();
				return _presenter;
			}
		}

		public bool IsSubmitScreenActive { get { return Presenter.IsSubmitScreenActive; } }


		// Methods ------------------------------------------------>
		public float ShowSearchingDocumentScreen(int bookmarksUnlockedImmediately) 
		{	
			return Presenter.ShowSearchingDocumentsScreen (bookmarksUnlockedImmediately);
		}

		public float ShowSearchResultScreen(int followingBookmarkCount, int bookmarksUnlockedImmediately)
		{
			return Presenter.ShowSearchResultScreen (followingBookmarkCount, bookmarksUnlockedImmediately);
		}

		public void ShowInfluencerUploadScreen(bool show)
		{
			Presenter.ShowInfluencerUploadScreen (show);
		}

		public void HideSearchResultScreen()
		{
			Presenter.HideSearchResultScreen ();
		}

		public void EnableSearchResultScreens(bool b)
		{
			Presenter.EnableSearchResultScreens (b);
		}

		public IEnumerator ShowInformationEvaluationScreen()
		{
			// Runs the presenter coroutine on this component and resumes only when it has
			// finished, so the caller must start this method as a coroutine too.
			yield return StartCoroutine(Presenter.ShowInformationEvaluationScreen ());

		}

		// Overlays for Drop Area
		public void HideDropAreaOverlay()
		{
			// Hides the three drop-area overlays and removes the grey-out.
			ShowWrongProfileChunkScreen (false);
			ShowConflictingDataChunkScreen (false);
			ShowUploadDataChunkScreen (false);
			ShowGreyAllOutOverlay (false);
		}

		public void ShowWrongProfileChunkScreen(bool show)
		{
			Presenter.ShowWrongProfileChunkScreen (show);
		}

		public void ShowConflictingDataChunkScreen(bool show)
		{
			Presenter.ShowConflictingDataChunkScreen (show);
		}

		public void ShowUploadDataChunkScreen(bool show)
		{
			Presenter.ShowUploadDataChunkScreen (show);
		}

		public void ShowGreyAllOutOverlay(bool show)
		{
			Presenter.ShowGreyAllOutOverlay (show);
		}

		public void SkipChunkEvaluation(bool active)
		{
			Presenter.SkipEvaluation = active;
		}

		public void HideAllOverlays()
		{
			Presenter.HideAllOverlays ();
		}
	}
}
