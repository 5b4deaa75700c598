/*
 * Runs the profiler app: it unlocks people into a relationship graph, shows one person's profile
 * at a time, applies profile updates, and handles dragging data chunks onto the open profile.
 * Unlocks and profile updates go through Cosmos lookups, so the Person objects change, and the
 * presenters are then refreshed from those objects. A chunk drop starts TryInsertDataChunk, which
 * greys out the profile, marks the chunk submitted, shows the evaluation screens, and ends in
 * CompleteUploading. _isEvaluatingChunk and _lastDrag are the shared state that ties the drag
 * callbacks to the upload sequence. Many steps wait a short time first, but skip that wait while a
 * save game is loading and mostly also in fast-forward mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Orwell.Applications.Presenter;
using Orwell.Saving;

namespace Orwell.Applications
{
	[RequireComponent(typeof(Orwell.Applications.Presenter.WindowPresenter))]
	[RequireComponent(typeof(ProfilerProfilePresenter))]
	[RequireComponent(typeof(Orwell.Applications.ProfilerRelationshipPresenter))]
	public class Profile : App, IDataChunkDragHandler
	{
		/// <summary>
		/// Tab indices passed to the SwipeTabbedPresenter: 0 is the relationship graph and 1 is the
		/// profile page.
		/// </summary>
		private static class Tabs {
			public const int Relationship = 0;
			public const int Profile = 1;
		}

		/// <summary>
		/// The person whose profile is shown, or null until the first OpenProfile call; OpenProfile
		/// is the only place that sets it.
		/// </summary>
		public Person _currentPerson { get; private set; }
		/// <summary>
		/// People unlocked but not yet opened; while the list is non-empty, the relationship tab
		/// notification stays on.
		/// </summary>
		private List<Person> _unviewedPersons;

		public GameObject _notificationRelationshipTab;
		public GameObject _notificationProfileTab;

		public ProfilerProfilePresenter ProfilePresenter;
		
		private ProfilerRelationshipPresenter _relationshipPresenter;
		/// <summary>
		/// Fetched lazily, so it can be used before Awake has run; the component is guaranteed by
		/// the RequireComponent attribute above.
		/// </summary>
		public ProfilerRelationshipPresenter RelationshipPresenter {
			get {
				if(null == _relationshipPresenter) {
					_relationshipPresenter = GetComponent<ProfilerRelationshipPresenter>();
				}

				return _relationshipPresenter;
			}
		}

		/// <summary>
		/// Not in the RequireComponent list, so it may be null; every influencer method here checks
		/// for that.
		/// </summary>
		private ProfilerInfluencerPresenter _influencerPresenter;

		/// <summary>
		/// Task id of the drop slot under the pointer; 0 means no slot is hovered.
		/// </summary>
		private uint _dataChunkDropSlotHovered;
		/// <summary>
		/// The drag in progress. OnBeginDataChunkDrag fills it, OnDataChunkDrop marks it as
		/// dropped, and OnEndDataChunkDrag clears its chunk.
		/// </summary>
		private DragChunkTool.DropInfo _lastDrag;

		/// <summary>
		/// Static, so it counts unlocks across all instances, and it is never reset here; only the
		/// second unlock triggers the delayed centering.
		/// </summary>
		private static int _profilesCreated = 0;

		/// <summary>
		/// Set by DisableChunkInteractions and cleared by EnableChunkInteractions; while true,
		/// drops are ignored and drag screens are not shown.
		/// </summary>
		private bool _isEvaluatingChunk;
		public bool IsEvaluatingChunk {
			get { return _isEvaluatingChunk; }
			set { _isEvaluatingChunk = value; }
		}

		/// <summary>
		/// Remembers whether opening the influencer view hid the search result screens, so that
		/// closing it restores them only in that case.
		/// </summary>
		private bool _searchResultScreenHiddenDueToOpeningInfluencer;

		/// <summary>
		/// Handle of the running SetTargetPersonAnimated coroutine, kept so
		/// StopTargetPersonAnimation can cancel it.
		/// </summary>
		private Coroutine _targetPersonAnimation;

		private void Awake() {
			base.Awake();
			_unviewedPersons = new List<Person>();

			// Both tab notifications start hidden; UnlockPersonInstant and
			// RemovePersonFromUnviewedList toggle them later.
			_notificationRelationshipTab.SetActive(false);
			_notificationProfileTab.SetActive(false);

			_influencerPresenter = GetComponent<ProfilerInfluencerPresenter>();
		}

		public override void ResetApp() {
			CloseAllButFirstTab();
		}

		/// <summary>
		/// Copies the target person's first name entry onto the origin person, merges the two,
		/// refreshes the target's profile, and removes the origin's graph nodes. If the origin's
		/// profile was open, the view switches to the target. The merge runs without any delay.
		/// </summary>
		public void MergePersons(string originPersonId, string targetPersonId) {
			Person originPerson = Cosmos.GetInstance().GetPerson(originPersonId);
			Person targetPerson = Cosmos.GetInstance().GetPerson(targetPersonId);

			// first transfer the targetPerson's name to the originPerson
			List<Person.DataEntry> nameData = targetPerson.GetData(Person.BaseData.Name);
			// Only the first name entry is copied; an empty or null list copies nothing.
			if(nameData != null && nameData.Count > 0) {
				// add to the name category
				originPerson.AddData(Person.BaseData.Name, nameData[0]);
			}

			targetPerson.MergePersons(originPerson);
			UpdateProfile(targetPerson);
			if(_currentPerson != null
					&& _currentPerson.Id == originPersonId) {
				OpenProfile(targetPerson);
			}
			RemoveRelationshipGraphNodes(originPersonId);
		}

		/// <summary>
		/// Timed variant of MergePersons: it waits, switches tabs, and removes the origin's nodes
		/// before the merge itself.
		/// </summary>
		private IEnumerator MergePersonsRoutine(string originPersonId, string targetPersonId) {
			Person originPerson = Cosmos.GetInstance().GetPerson(originPersonId);
			Person targetPerson = Cosmos.GetInstance().GetPerson(targetPersonId);
			yield return new WaitForSeconds(0.5f);

			OpenTab(Tab.Bookmarks);
			CenterPersonDelayed(0.2f, originPerson);
			
			yield return new WaitForSeconds(0.7f);

			RemoveRelationshipGraphNodes(originPersonId);

			CenterPersonDelayed(0.2f, targetPerson);
			
			yield return new WaitForSeconds(0.5f);

			targetPerson.MergePersons(originPerson);
			UpdateProfile(targetPerson);

			if(_currentPerson != null
					&& _currentPerson.Id == originPersonId) {
				OpenProfile(targetPerson);
			}
		}

		private void RemoveRelationshipGraphNodes(string personId) {
			RelationshipPresenter.RemoveGraphNodes(personId);
		}

		public void UnlockPerson(string personId) {
			StartCoroutine(UnlockPersonDelayed(personId));
		}

		/// <summary>
		/// Unknown ids are logged and ignored. Otherwise it waits 0.5 s, unless a save game is
		/// loading or fast-forward is on, and then unlocks.
		/// </summary>
		public IEnumerator UnlockPersonDelayed(string personId) {
			var person = Cosmos.GetInstance().GetPerson(personId);
			if (person == null) {
				Debug.LogError("UnlockPersonDelayed: no such person named '" + personId + "'");
				yield break;
			}

			if (SaveGameManager.Instance.UpdatingGameFromSaveGame == false &&
				FlowFSMController.GetInstance ().GetCurrentFlowOptions ()._fastForwardMode == false) {
				yield return new WaitForSeconds(0.5f);
			}

			UnlockPersonInstant(person);
		}

		public void UnlockPersonInstant(Person person) {
			// Returns early so that a repeated unlock does not create a second bookmark or a
			// duplicate unviewed entry.
			if(person.IsUnlocked) {
				Debug.Log("Skipping unlocking already unlocked person '" + person.Id + "'.");
				return;
			}

			person.IsUnlocked = true;
			RelationshipPresenter.CreatePersonBookmark(person);
			_unviewedPersons.Add(person);

			// inform relationship tab of the new person
			PlayNewEventInTabAndIconAnimation(Tabs.Relationship);

			// starting animation
			RelationshipPresenter.PlayNewPersonAnimation(person);
			
			// If the app itself is still locked, the icon notification is deferred through
			// _hasNotificationBeforeUnlocking instead of being shown now.
			if(HasIconPresenter()) {
				if(IsUnlocked) {
					_appIconPresenter.ShowNotificationIcon();
				} else {
					_hasNotificationBeforeUnlocking = true;
				}
			}

			// In fast-forward mode the person counts as viewed at once, which undoes the unviewed
			// entry and the new-person animation started above.
			if(FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode) {
				RemovePersonFromUnviewedList(person);
				RelationshipPresenter.StopNewPersonAnimation(person);
				person.WasViewedInProfiler = true;
			}

			AudioPlayer.PlaySoundForEvent(AudioEvent.ProfilerTargetNew);

			_profilesCreated++;

			// On the second unlock, outside save loading, the graph opens and centres on that
			// person after 4 s.
			if( _profilesCreated == 2 && 
				SaveGameManager.Instance.UpdatingGameFromSaveGame == false) {
				StartCoroutine(CenterPersonDelayed(4f, person));
			}
		}

		/// <summary>
		/// Waits for the delay, switches to the relationship tab, then waits 0.3 s before centring,
		/// so the tab is shown before the graph scrolls.
		/// </summary>
		private IEnumerator CenterPersonDelayed(float delay, Person person) {
			yield return new WaitForSeconds(delay);
			OpenRelationshipGraph();
			yield return new WaitForSeconds(0.3f);
			RelationshipPresenter.CenterPerson(person, true);
		}

		public void OpenProfile(string personId) {
			OpenProfile(Cosmos.GetInstance().GetPerson(personId));
		}

		/// <summary>
		/// Null is ignored. The app is opened if needed and the profile tab is always brought
		/// forward, even when the same person is already shown; that case then stops after clearing
		/// the unviewed entry.
		/// </summary>
		public void OpenProfile(Person person) {
			if (person == null) {
				return;
			}

			if(!_currentlyOpened) {
				ApplicationManager.GetInstance().OpenApplication(AppType.Profile);
			}

			// first set the tab to profile & that open directly
			var swipeTabbedPresenter = _appPresenter as SwipeTabbedPresenter;

			// Removes the Outline from every object tagged Player and untags it, so no outline
			// stays from an earlier highlight.
			var playerWithOutline = GameObject.FindGameObjectsWithTag("Player");
			foreach (var player in playerWithOutline) {
				Debug.LogError("destroying obj with player tag");
				Destroy(player.GetComponent<UnityEngine.UI.Outline>());
				player.tag = "Untagged";
			}

			// this fixes issues where the last object was dragged from one and then the other closed profile and then back to profile
			// => the object was deactivated in the other tab (and thus also in the new)
			foreach(Transform trans in swipeTabbedPresenter._tabs.GetComponentInChildren<Transform>(true))
			{
				// Enumerating the returned Transform visits its direct children, so each immediate
				// child is reactivated.
				trans.gameObject.SetActive(true);
			}

			swipeTabbedPresenter.ShowTabContent(Tabs.Profile, true);
			
			// remove person from "new" or "updated" list
			RemovePersonFromUnviewedList(person);

			if(person == _currentPerson) {
				Debug.Log("OpenPerson: this person is already displayed.");
				return;
			}

			// show the tab button of the profile tab on the first opened person
			bool isFirstPerson = _currentPerson == null;
			// The profile tab button becomes visible only when the first person is opened.
			if(isFirstPerson) {
				swipeTabbedPresenter.ShowTabButton(Tabs.Profile);
			}

			// actual opening of the profile
			_currentPerson = person;
			ProfilePresenter.ShowProfile(	person.Id, 
			                             	person.GetKnownName(),
			                             	person.FileNumber,
											person.DefaultPortraitPath,
											person.GetData(Person.BaseData.Portrait),
											person.GetData(Person.BaseData.Name),
											person.GetData(Person.BaseData.DateOfBirth),
											person.GetData(Person.BaseData.Residence),
											person.GetData(Person.BaseData.Occupation),
			                             	person.GetData(Person.BaseData.Relationship),
			                             	person.IsTarget);

			// graph
			RelationshipPresenter.StopNewPersonAnimation(person);

			// Runs only when the first person is opened while the influencer app is open. It turns
			// draggable highlighting on, then off at once.
			if(isFirstPerson && ApplicationManager.GetInstance().IsOpened(ApplicationManager.Influencer)) {
				HighlightDraggableUpdates(true);
				HighlightDraggableUpdates(false, true);
			}

			person.WasViewedInProfiler = true;

			// this is needed in the case when the user draggs from the influencer a data chunk into the relationship tab
			// => FlowFSM Tick check if the CurrentPerson is correct => otherwise because it is triggered on App.OnEndDataChunkDrag 
			// the open profile happens first.
			FlowFSMController.GetInstance().Tick();
		}

		/// <summary>
		/// Example: with two unviewed people, opening one leaves a count of 1 and the notification
		/// stays; opening the second empties the list and hides both the tab and icon
		/// notifications.
		/// </summary>
		private void RemovePersonFromUnviewedList(Person person) {
			if(_unviewedPersons != null && _unviewedPersons.Contains(person)) { 
				_unviewedPersons.Remove(person);

				if(_unviewedPersons.Count == 0) {
					_notificationRelationshipTab.SetActive(false);
					
					if(HasIconPresenter()) {
						_appIconPresenter.HideNotificationIcon();
					}
				}
			}
		}

		/// <summary>
		/// Pushes each dirty data category of the person to the presenters and then clears its
		/// dirty flag. It relies on CategoryIsDirty being indexed by the BaseData ordinal, from 0
		/// to the number of enum names minus 1.
		/// </summary>
		public void UpdateProfile(Person person) {
			if(person == null) {
				return;
			}

			for(int index = 0; index < Enum.GetNames(typeof(Person.BaseData)).Length; index++) {
				if(person.CategoryIsDirty[index]) {
					Person.BaseData category = (Person.BaseData)index;
					List<Person.DataEntry> entries = person.GetData(category);
					// The presenter is told whether the person is the one on screen, so it can
					// update the visible fields or only its stored data.
					bool isCurrentPerson = _currentPerson == null ? false : person.Id == _currentPerson.Id;
					
					ProfilePresenter.UpdateDataFields(	person.Id,
													    category,
														entries,
														person.DefaultPortraitPath,
					                                  	isCurrentPerson);
					// we have to do this manually, as we need the person there - thought of doing this via an event 
					// but (I believe) then we would have had to restructure the whole category setting via events first:( 
					person.CategoryIsDirty[index] = false;

					if(category == Person.BaseData.Portrait) {
						// first inform portrait manager that the person has a new picture!
						if(PortraitManager.GetInstance() != null) {
							PortraitManager.GetInstance().UpdateAllPortraits(person.Id);
						}

						ProfilePresenter.CloseProfileImageSelectionWindow();

						// finally allow again the possibility to interact with the profile portrait dropdown and the profile button, if the portrait was overridden (so no more a default one)
						bool portraitbuttonInteractable = entries.Count > 0;

						ProfilePresenter._arrowButton.GetComponent<Button>().interactable = portraitbuttonInteractable;
						ProfilePresenter._portrait.GetComponent<Button>().enabled = true;
						
						// we need to do this manually, as no UpdateProfileState is send through
						if(portraitbuttonInteractable) {
							NotifyPortraitChange(person.Id, entries[0].Text, person.DefaultPortraitRelationshipBookmark);
						}
					}

					// Contact and relationship entries are also turned into graph edges.
					if(category == Person.BaseData.Contacts || category == Person.BaseData.Relationship) {
						_relationshipPresenter.CreateGraphEdges(person.Id, entries);
					}
				}
			}
		}

		public void NotifyPortraitChange(string personId, string imageId, Sprite defaultSprite) {
			RelationshipPresenter.UpdatePortrait(personId, imageId, defaultSprite);
		}

		public void ApplyProfileUpdate(UpdateProfileState state) {
			ApplyProfileUpdateInstant(state);
		}

		private IEnumerator ApplyProfileUpdateDelayed(UpdateProfileState state) {
			if(SaveGameManager.Instance.UpdatingGameFromSaveGame == false &&
				FlowFSMController.GetInstance ().GetCurrentFlowOptions ()._fastForwardMode == false) {
				yield return new WaitForSeconds(0.5f);
			}

			ApplyProfileUpdateInstant(state);
		}

		/// <summary>
		/// Passes straight through to ProfilePresenter; instant skips any transition.
		/// </summary>
		public void HighlightDraggableUpdates(bool b, bool instant = false) {
			ProfilePresenter.HighlightDraggableUpdates(b, instant);
		}

		/// <summary>
		/// Returns the presenter's result, or 0 when there is no influencer presenter.
		/// </summary>
		public int AddInfluencerFollowerCount(int count) {
			if(_influencerPresenter != null) {
				return _influencerPresenter.AddFollowerCount(count);
			}

			return 0;
		}

		public void SetInfluencerThesisText(InfluencerThesisState state)
		{
			StartCoroutine(SetInfluencerThesisTextAnimated(state));
		}

		/// <summary>
		/// Waits 0.5 s unless a save game is loading, then waits for expired updates to be removed
		/// before setting the thesis text, so the text is applied to the already-cleaned list.
		/// </summary>
		private IEnumerator SetInfluencerThesisTextAnimated(InfluencerThesisState state)
		{
			if(_influencerPresenter != null)
			{
				if(SaveGameManager.Instance.UpdatingGameFromSaveGame == false)
				{
					yield return new WaitForSeconds(0.5f);
				}

				yield return StartCoroutine(_influencerPresenter.RemoveExpiredUpdates());
				_influencerPresenter.SetThesisText(state);
			}
		}

		/// <summary>
		/// Updates already replaced by more precise data are skipped. An update for a locked person
		/// unlocks that person first.
		/// </summary>
		private void ApplyProfileUpdateInstant(UpdateProfileState state) {
			if(state.MorePreciseDataSubmitted) {
				return;
			}

			Person person =  Cosmos.GetInstance().GetPerson(state.PersonId);
			if(person == null) {
				Debug.LogError("ApplyProfileUpdateInstant: no such person within cosmos: " + state.PersonId);
				return;
			}

			// implicit unlocking
			if(!person.IsUnlocked) {
				UnlockPersonInstant(person);
			}

			// Influencer uploads become influencer updates instead of profile data, and only while
			// their object has not expired.
			if (state.Data.IsInfluencerUpload == true)
			{
				if (ApplicationManager.Influencer.IsUpdateExpired (state._objectId) == false) {
					AddInfluencerProfilerUpdate(person.Id, state.Data.GetUpdateDropText, state._objectId, state.Data.DragTextStartIndex.GetTextIndex(), state.Data.DragTextEndIndex.GetTextIndex());
					ApplicationManager.Influencer.ShowAppIconNotification();
				}

			} else {
				// unmark precise uploads
				foreach (var removedUpdate in state.RemovesProfileUpdates) {
					person.RemoveData (removedUpdate.Field, removedUpdate._objectId);
					removedUpdate.MorePreciseDataSubmitted = true ;
					if (removedUpdate.ParentChunkState.AllUpdatesObsoleteDueToMorePreciseData ()) {
						Cosmos.GetInstance ().MarkChunksHaveMorePreciseData (removedUpdate.ParentChunkState);
					}
				}

				// save new data
				person.AddData (state.Field, state.Data);
				UpdateProfile (person);
			}
		}

		/// <summary>
		/// Upload sequence for a dropped chunk. It runs only if the open person is a target and the
		/// chunk has updates for that person. Interactions stay disabled until
		/// DisableUploadOverlays runs from CompleteUploading.
		/// </summary>
		private IEnumerator TryInsertDataChunk(DataChunk chunk) {
			if(_currentPerson == null || !_currentPerson.IsTarget) {
				yield break;
			}

			if(!ChunkUpdatesCurrentlyOpenedProfile(chunk)) {
				yield break;
			}

			DisableChunkInteractions();

			// Cosmos bookkeeping comes before the screens below: the chunk is marked inserted, the
			// chunks it replaces are set inactive, and conflicting chunks are marked.
			Cosmos.GetInstance().MarkChunksInserted(chunk, chunk.Id, false);

			Cosmos.GetInstance().SetReplacedChunksInactive(chunk);

			Cosmos.GetInstance().MarkConflictingChunksInserted(chunk);

			int followingBookmarkCount = 0;
			int bookmarksUnlockedImmediately = 0;

			// Both counters are filled by reference and later size the search result screen.
			chunk.GetNumberOfUnlockingBookmarks(ref followingBookmarkCount, ref bookmarksUnlockedImmediately);
			// hide all result screens from earlier uploads
			ApplicationManager.DataChunkEvaluationTool.ShowUploadDataChunkScreen(false);
			ApplicationManager.DataChunkEvaluationTool.ShowConflictingDataChunkScreen(false);

			yield return StartCoroutine(ApplicationManager.DataChunkEvaluationTool.ShowInformationEvaluationScreen());

			yield return new WaitForSeconds(0.15f);
			
			// Progress is saved only for live play; replaying a save must not record the chunk
			// again.
			if (SaveGameManager.Instance.UpdatingGameFromSaveGame == false) { 
				SaveGameManager.Instance.SaveChunkCurrentlyUploading(chunk.Id);
				SaveGameManager.Instance.AddSubmittedChunkToSession(chunk.Id);
			}
				
			chunk.WasSubmitted = true;
			// redetermine FSM state after a chunk has been submitted
			FlowFSMController.GetInstance().Tick();

			// check event case for data chunk submission at the state
			// -> we need to do this after the actual data chunk submission as the task also needs the "correct" flowcharts state
			FlowEventManager.GetInstance().HandleEvent(true);
			
			// this is needed for the case that the update leads to an exact info which results into the removal of the portrait dropdown
			ProfilePresenter.CloseProfileImageSelectionWindow();

			yield return new WaitForSeconds(0.2f);

			// open the corresponding category, if possible
			var updates = chunk.ChunkState.GetProfileUpdatesForPerson(_currentPerson.Id);
			// Opens the first category of this person's updates that can hold several entries;
			// other categories are not opened.
			if(updates != null) {
				foreach(var update in updates) {
					Person.BaseData baseCategory = update.Field;
					if(ProfilePresenter.CategoryCanHaveSeveralEntries(baseCategory)) {
						ProfilePresenter.ShowDataCategory((int) baseCategory);
						break;
					}
				}
			}

			// The screen returns how long it stays up, and the routine waits that long before the
			// grey-out overlay.
			float delay = ApplicationManager.DataChunkEvaluationTool.ShowSearchResultScreen(followingBookmarkCount, bookmarksUnlockedImmediately); 


			// schedule end of uploading
			yield return new WaitForSeconds(delay);

			GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, true);

			Debug.LogError("GamePhaseManager.CurrentPhase: " + GamePhaseManager.CurrentPhase);
			// Outside the aptitude test phase the upload runs on the in-game clock, which calls
			// CompleteUploading when its time has passed.
			if (GamePhaseManager.CurrentPhase == GamePhaseManager.Phase.AptitudeTest) {
				CompleteUploading();
				if (ProfileManager.Instance != null)
					ProfileManager.Instance.CheckEndOfAptitudeTest ();
			} else {
				TimeTool.Instance.AddTimeSteps(1);
			}
		}

		/// <summary>
		/// Hides the result and drop screens, removes both profile grey-outs, and re-enables chunk
		/// drops.
		/// </summary>
		public void DisableUploadOverlays() {
			ApplicationManager.DataChunkEvaluationTool.HideSearchResultScreen();
			ProfilePresenter.GreyEverythingOutButProfiler(false);
			ProfilePresenter.GreyEverythingOut(false);

			ApplicationManager.DataChunkEvaluationTool.HideDropAreaOverlay();

			EnableChunkInteractions();
		}

		/// <summary>
		/// Ends an upload. It clears the saved uploading chunk during live play, then lifts the
		/// overlays.
		/// </summary>
		public void CompleteUploading() {
			if (SaveGameManager.Instance.UpdatingGameFromSaveGame == false) { 
				SaveGameManager.Instance.SaveChunkCurrentlyUploading(null);
				if (_currentPerson != null) {
					SaveGameManager.Instance.SaveChunkUploadResultScreenVisible (_currentPerson.Id);
				}
				SaveGameManager.Instance.SaveChunkUploadResultScreenVisible (null);
			}

			DisableUploadOverlays();

			// fire this here, so that all changes from in between are taken into account
			if(_lastDrag.chunk != null) {
				OnBeginDataChunkDrag(_lastDrag.chunk);
			}
		}

		/// <summary>
		/// Cancelling mid-animation would leave the scroll rect ignoring raycasts, so it is
		/// re-enabled here.
		/// </summary>
		public void StopTargetPersonAnimation() {
			if(_targetPersonAnimation != null) {
				StopCoroutine(_targetPersonAnimation);
				RelationshipPresenter.GetProfilerScrollRect().GetComponent<Image>().raycastTarget = true;
				_targetPersonAnimation = null;
			}
		}

		/// <summary>
		/// The person is marked as target at once during recruiter selection, save loading or
		/// fast-forward; otherwise the animated version runs. Recruiter selection also unlocks the
		/// person.
		/// </summary>
		public void SetTargetPerson(Person person) {
			bool isRecruiterSelectionMode = RecruiterSelectionWindow.Instance != null;
			if (isRecruiterSelectionMode) {
				person.IsUnlocked = true;
			}

			if(isRecruiterSelectionMode || 
				SaveGameManager.Instance.UpdatingGameFromSaveGame ||
				FlowFSMController.GetInstance ().GetCurrentFlowOptions ()._fastForwardMode) {
				person.IsTarget = true;
				ProfilePresenter.UpdateTargetPersonIsOpened(person.Id);
				RelationshipPresenter.SetAsTargetPerson(person);
			} else {
				_targetPersonAnimation = StartCoroutine(SetTargetPersonAnimated(person));
			}
		}

		/// <summary>
		/// Blocks input on the graph scroll rect for about 2.05 s (0.5 + 0.3 + 0.75 + 0.2 + 0.3).
		/// It centres the node, shrinks it to 0.8, marks the person as target, and scales the node
		/// back to 1.
		/// </summary>
		private IEnumerator SetTargetPersonAnimated(Person person) {
			Image scrollRectImage = RelationshipPresenter.GetProfilerScrollRect().GetComponent<Image>();
			scrollRectImage.raycastTarget = false;
			yield return new WaitForSeconds(0.5f);
			OpenRelationshipGraph();
			yield return new WaitForSeconds(0.3f);

			RelationshipPresenter.CenterPerson(person, true);
			yield return new WaitForSeconds(0.75f);
			// shrink a little as if stamped
			RelationshipPresenter.ScaleLerpPersonsNode(person, Vector3.one, new Vector3(0.8f, 0.8f, 0.8f), 0.2f);
			yield return new WaitForSeconds(0.2f);
			person.IsTarget = true;	
			ProfilePresenter.UpdateTargetPersonIsOpened(person.Id);
			RelationshipPresenter.SetAsTargetPerson(person);
			RelationshipPresenter.ScaleLerpPersonsNode(person, new Vector3(0.8f, 0.8f, 0.8f), Vector3.one, 0.2f);
			yield return new WaitForSeconds(0.3f);
			scrollRectImage.raycastTarget = true;

			_targetPersonAnimation = null;
		}

		private void OpenRelationshipGraph() {
			var swipeTabbedPresenter = _appPresenter as SwipeTabbedPresenter;
			swipeTabbedPresenter.ShowTabContent(Tabs.Relationship, true);
		}

		/// <summary>
		/// The influencer view starts closed, which leaves the normal profile presenter open.
		/// </summary>
		private void Start() {
			base.Start();
			CloseInfluencerProfile();
		}

		/// <summary>
		/// The influencer view and the profile presenter are shown one at a time: opening one
		/// closes the other.
		/// </summary>
		public void OpenInfluencerProfile() {
			if(_influencerPresenter != null) {
				_influencerPresenter.Open();

				// Search result screens are hidden only during an evaluation and are flagged for
				// restoring.
				if(_isEvaluatingChunk) {
					ApplicationManager.DataChunkEvaluationTool.EnableSearchResultScreens(false);
					_searchResultScreenHiddenDueToOpeningInfluencer = true;
				} else {
					_searchResultScreenHiddenDueToOpeningInfluencer = false;
				}
			}
			
			ProfilePresenter.Close();
		}

		public void CloseInfluencerProfile() {

			if(_influencerPresenter != null) {
				_influencerPresenter.Close();

				if(_searchResultScreenHiddenDueToOpeningInfluencer) {
					ApplicationManager.DataChunkEvaluationTool.EnableSearchResultScreens(true);
				}
			}

			ProfilePresenter.Open();
		}

		public void AddInfluencerProfilerUpdate(	string personId,
		                                        	string text,
		                                        	long updateId,
													int dragTextStartIndex,
													int dragTextEndIndex
		) {
			_influencerPresenter.AddUpdate(personId,
			                               text,
			                               updateId,
										   dragTextStartIndex,
										   dragTextEndIndex
										   );
		}

		public void OnUpdateDropWaitingForInfluencerUpdateDrop(long correctUpdateDrop) {
			Debug.LogError ("OnUpdateDropWaitingForInfluencerUpdateDrop: " + correctUpdateDrop);
			_influencerPresenter.EnableBackgroundBoxes(correctUpdateDrop);
		}

		/// <summary>
		/// Non-zero means a drop slot is hovered, because the hover-end handler resets the id to 0.
		/// </summary>
		private bool IsDataChunkDropSlotHovered() {
			return _dataChunkDropSlotHovered != 0;
		}

		private void DisableChunkInteractions() {
			GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.Profile, true, true);
			_isEvaluatingChunk = true;
		}

		private void EnableChunkInteractions() {
			GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.Profile, false, true);
			_isEvaluatingChunk = false;
		}

		public bool CanBeginDrag() {
			return true;
		}

		/// <summary>
		/// Drops during an evaluation are ignored. Otherwise the drag is flagged as dropped, so
		/// OnEndDataChunkDrag plays the apply sound, and the upload starts.
		/// </summary>
		public void OnDataChunkDrop(DataChunk datachunk) {
			if(_isEvaluatingChunk) {
				return;
			}

			_lastDrag.wasDroppedOntoDroppingArea = true;
			StartCoroutine(TryInsertDataChunk(datachunk));
		}

		/// <summary>
		/// Records the drag first, so that HighlightDropArea and the end handler see it even when
		/// the method returns early below.
		/// </summary>
		public void OnBeginDataChunkDrag(DataChunk datachunk) {
			_lastDrag = new DragChunkTool.DropInfo()
			{
				chunk = datachunk,
				wasDroppedOntoDroppingArea = false
			};

			SwipeTabbedPresenter swipeTabbedPresenter = _appPresenter as SwipeTabbedPresenter;

			// if a data chunk can be dragged while opened this means the updates of the 
			// data chunk are applicable to the opened profile => display those
			if (ChunkUpdatesCurrentlyOpenedProfile(_lastDrag.chunk) && swipeTabbedPresenter._currentTabIndex != Tabs.Profile)
			{
				swipeTabbedPresenter.ShowTabContent(Tabs.Profile, true);
			}

			if(!_currentlyOpened) {
				return;
			}

			if(_isEvaluatingChunk) {
				return;
			}

			// show correct screen for data chunk
			if(!ChunkUpdatesCurrentlyOpenedProfile(datachunk)) {
				ApplicationManager.DataChunkEvaluationTool.ShowWrongProfileChunkScreen(true);
			} else if(datachunk.HasConflictingDataChunks() && !datachunk.HasConflictingCounterpieceFound()) {
				ApplicationManager.DataChunkEvaluationTool.ShowConflictingDataChunkScreen(true);
			} else {
				ApplicationManager.DataChunkEvaluationTool.ShowUploadDataChunkScreen(true);
			}

			ApplicationManager.DataChunkEvaluationTool.ShowGreyAllOutOverlay(true);

			// finally highlight drop area
			HighlightDropArea(true);
		}

		private void HighlightDropArea(bool b) {
			bool isDraggingChunkThatCanBeApplied = _lastDrag.IsDraggingChunk && ChunkUpdatesCurrentlyOpenedProfile(_lastDrag.chunk);
			var swipeTabbedPresenter = _appPresenter as SwipeTabbedPresenter;
			bool isInProfileTab = swipeTabbedPresenter.IsOpened(Tabs.Profile);
			if (_currentPerson != null 
				&& _currentPerson.IsTarget 
				&& isDraggingChunkThatCanBeApplied 
				&& isInProfileTab) {
				ProfilePresenter.GreyEverythingOutButProfiler(b);
			} else {
				ProfilePresenter.GreyEverythingOutButProfiler(b);
			}
		}

		/// <summary>
		/// True only for an open target person with a non-null id and at least one profile update
		/// in the chunk for that person.
		/// </summary>
		private bool ChunkUpdatesCurrentlyOpenedProfile(DataChunk chunk) {
			if(_currentPerson == null) {
				return false;
			}

			if(_currentPerson.Id == null) {
				return false;
			}

			if(!_currentPerson.IsTarget) {
				return false;
			}

			var updates = chunk.ChunkState.GetProfileUpdatesForPerson(_currentPerson.Id);
			return updates != null && updates.Count > 0;
		}

		public void OnEndDataChunkDrag(bool dragWasAborted) {
			ProfilePresenter.GreyEverythingOutButProfiler(false);

			if(!_lastDrag.IsDraggingChunk) {
				return;
			}

			HighlightDropArea(false);

			// Computed before the chunk is cleared, because the check needs it.
			bool updatesOpenedProfile = ChunkUpdatesCurrentlyOpenedProfile(_lastDrag.chunk);
			_lastDrag.chunk = null;

			if(dragWasAborted) {
				ApplicationManager.DataChunkEvaluationTool.HideDropAreaOverlay();
				return;
			}

			// The apply sound plays only when the chunk fits and was dropped on the area.
			// Otherwise the vanish sound plays and the drop overlay is hidden here, since no
			// upload will hide it.
			if(updatesOpenedProfile && _lastDrag.wasDroppedOntoDroppingArea) {
				AudioPlayer.PlaySoundForEvent(AudioEvent.SystemDatachunkApply);
			} else {
				AudioPlayer.PlaySoundForEvent(AudioEvent.SystemDatachunkVanish);
				// hide greyout tool
				ApplicationManager.DataChunkEvaluationTool.HideDropAreaOverlay();
			}
		}

		/// <summary>
		/// Stores the hovered slot and plays its animation only while a chunk is dragged over the
		/// profile tab.
		/// </summary>
		public void OnBeginDataChunkDropSlotHover(uint taskId) {
			_dataChunkDropSlotHovered = taskId;

			var swipeTabbedPresenter = _appPresenter as SwipeTabbedPresenter;
			if(_lastDrag.IsDraggingChunk && swipeTabbedPresenter.IsOpened(Tabs.Profile)) {
				ProfilePresenter.PlayDropSlotHoveredAnimation(taskId);
			}
		}

		public void OnEndDataChunkDropSlotHover(uint taskId) {
			_dataChunkDropSlotHovered = 0;

			var swipeTabbedPresenter = _appPresenter as SwipeTabbedPresenter;
			if(_lastDrag.IsDraggingChunk && swipeTabbedPresenter.IsOpened(Tabs.Profile)) {
				ProfilePresenter.StopDropSlotHoveredAnimation(taskId);
			}
		}

		protected override void SetWindowTarget() {
			Window = WindowTarget.Left;
		}

		protected override void SetAppType() {
			Type = AppType.Profile;
		}

		/// <summary>
		/// The document argument is ignored: the result is true only when the person is the open
		/// one and the profile tab is showing.
		/// </summary>
		public override bool DocumentOrPersonCurrentlyVisible(Orwell.Documents.Document document, Person person) {
			if(person == null) {
				return false;
			}

			var swipeTabbedPresenter = _appPresenter as SwipeTabbedPresenter;
			return _currentPerson != null && _currentPerson.Id == person.Id && swipeTabbedPresenter._currentTabIndex == Tabs.Profile;
		}

		public override void Open () {
			base.Open ();
		}

		public override void SetOrwellServerConnection(bool isOnline) 
		{
			// nothing to do here particularly for the profile
			// as no data is drawn from the cosmos ad-hoc
		}
	}
}
