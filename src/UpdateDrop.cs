/*
 * Base component for an area that updates are dropped on. Drops register by _dropId in a static
 * map, so a drop state registered for an id reaches every drop sharing it. Each drop keeps correct
 * states matched by update profile id, plus at most one wrong-update fallback. One static
 * reference tracks the drop currently visible; it is set one frame after IsVisible turns true and
 * cleared when it turns false or the drop is disabled. A static memory of updates dropped per id
 * answers whether an update was already used there, and saves on first use.
 */
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Orwell.Applications;
using UnityEngine;
using UnityEngine.EventSystems;
using Orwell.Saving;

public abstract class UpdateDrop : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {

	/// <summary>
	/// Filled by AddDropState. Order matters because GetFulfilledUpdateDrop returns the first
	/// match.
	/// </summary>
	public List<UpdateDropRepeatableState> CorrectDropStates = new List<UpdateDropRepeatableState>();
	public string _dropId;

	/// <summary>
	/// Only one is expected; registering a second one logs an error and overwrites the first.
	/// </summary>
	protected UpdateDropRepeatableState WrongUpdateDroppedState;
	protected Image _image;

	private int _siblingIndex;

	/// <summary>
	/// The two colors differ only in alpha: 0.7 while a drag is outside the drop and 0.8 under the
	/// pointer.
	/// </summary>
	protected static readonly Color COLOR_WHILE_DRAGGING = new Color(1f, 1f, 1f, 0.7f);
	private static readonly Color COLOR_WHILE_HOVERING = new Color(1f, 1f, 1f, 0.8f);

	public static bool _isInfluencerDropVisible = false;

	/// <summary>
	/// Only one drop is treated as visible at a time; the last to finish its delayed marking holds
	/// it.
	/// </summary>
	protected static UpdateDrop _currentlyVisibleDrop;

	public static bool IsDropProcessing {
		get; protected set;
	}

	public static bool IsAnyDropVisible() {
		return _currentlyVisibleDrop != null;
	}

	public static bool IsInfluencerDropVisible() {
		return _currentlyVisibleDrop != null &&  _isInfluencerDropVisible;
	}

	private Transform _parent;

	private bool _isAboveOverlay = false;

	public bool _becameVisible = false;
	
	protected abstract bool IsVisible();

	public virtual void OnDisable() {
		MarkDropAsInvisible ();
	}

	/// <summary>
	/// While the drop is visible and not yet marked, this starts a coroutine each frame, so two can
	/// run before the first completes; both set the same state.
	/// </summary>
	private void Update() {
		if (IsVisible ()) {
			if(!_becameVisible) {
				StartCoroutine(MarkDropAsVisibleDelayed());
			}
		} else {
			MarkDropAsInvisible();
		}
	}

	private void MarkDropAsInvisible() {
		// Only the drop that holds the visible slot clears it, and a document drop stops its
		// upload first. The flag is reset in every case so the drop is marked again when it
		// reappears.
		if (_becameVisible && _currentlyVisibleDrop == this) {
			if(_currentlyVisibleDrop != null && _currentlyVisibleDrop is DocumentUpdateDrop) {
				(_currentlyVisibleDrop as DocumentUpdateDrop).StopUpload();
			}
			_currentlyVisibleDrop = null;
		}
		_becameVisible = false;
	}

	private IEnumerator MarkDropAsVisibleDelayed() {
		yield return null;
		_becameVisible = true;
		_currentlyVisibleDrop = this;
		// Recomputed on every marking, so the flag follows whichever drop became visible last.
		_isInfluencerDropVisible = _currentlyVisibleDrop is InfluencerUpdateDrop;
		Debug.Log("new currently visible drop is: " + _currentlyVisibleDrop + ", parent: " + _currentlyVisibleDrop.transform.parent.gameObject);
	}

	/// <summary>
	/// Maps a drop id to the set of update profile ids already dropped on it, shared by all drops
	/// with that id.
	/// </summary>
	public static Dictionary<string, HashSet<long> > DroppedUpdatesMemory;

	private static GameObject _overlayReparentTarget;

	public static void ClearAllReferences() {
		if(DroppedUpdatesMemory != null) {
			DroppedUpdatesMemory.Clear();
		}
	}

	public static void RememberUpdateDrop(long updateProfileStateId, string updateDropId) {
		Debug.Log ("remembering drop of update " + updateProfileStateId + " onto update drop id: " + updateDropId);
		if(DroppedUpdatesMemory == null) {
			DroppedUpdatesMemory = new Dictionary<string, HashSet<long> >();
		}
		HashSet<long> updatesUsedOnDrop;
		if(!DroppedUpdatesMemory.TryGetValue(updateDropId, out updatesUsedOnDrop)) {
			updatesUsedOnDrop = new HashSet<long>();
			DroppedUpdatesMemory.Add(updateDropId, updatesUsedOnDrop);
		}
		// HashSet.Add returns false for a repeat. A save is written only for the first drop of an
		// update on an id, and not while the game is being restored from a save.
		bool added = updatesUsedOnDrop.Add(updateProfileStateId);
		if (added) {
			SaveGameManager save = SaveGameManager.Instance;
			if (save != null && !save.UpdatingGameFromSaveGame) {
				save.SaveUpdateDropping (updateDropId, updateProfileStateId);
			}
		}
	} 
	
	/// <summary>
	/// Looks up by the visible drop's id rather than by instance. After RememberUpdateDrop(7, "x"),
	/// any visible drop with id "x" reports true for 7.
	/// </summary>
	public static bool WasUpdateAlreadyUsedOnVisibleDrop(long updateProfileStateId) {
		if (_currentlyVisibleDrop == null) {
			return false;
		}
		if (DroppedUpdatesMemory == null) {
			return false;
		}
		if(!DroppedUpdatesMemory.ContainsKey(_currentlyVisibleDrop._dropId)) {
			return false;
		}
		return DroppedUpdatesMemory[_currentlyVisibleDrop._dropId].Contains(updateProfileStateId);
	}
	
	private GameObject OverlayReparentTarget {
		get {
			// Found by name once and cached in a static field. It is searched again only while the
			// result is null.
			if(_overlayReparentTarget == null) {
				_overlayReparentTarget = GameObject.Find("grey_out_everything_but_evaluation");
			}
			return _overlayReparentTarget;
		}
	}

	private bool _fulfilledOnce = false;

	/// <summary>
	/// Latches true once any correct state has its conditions met. For a document drop, the
	/// encrypted bookmark icon is removed at that first time only.
	/// </summary>
	public bool FulfilledOnce {
		get {
			if(_fulfilledOnce) {
				return true;
			}
			if(CorrectDropStates == null) {
				return false;
			}
			for(int i = 0; i < CorrectDropStates.Count; ++i) {
				if(CorrectDropStates[i].ConditionsMet) {
					_fulfilledOnce = true;
					if(this is DocumentUpdateDrop) {
						(this as DocumentUpdateDrop).RemoveEncryptedBookmarkIcon();
					}
					return true;
				}
			}
			return false;
		}
	}

	[SerializeField]
	private bool _dontRepeat;

	public bool DontRepeat {
		set {
			_dontRepeat = value;
		}
	}
	
	/// <summary>
	/// Several drops may share one id; each Awake appends to the list for its id.
	/// </summary>
	private static Dictionary<string, List<UpdateDrop>> Instances = new Dictionary<string, List<UpdateDrop>>();

	/// <summary>
	/// Removes this drop from the list for its id, and the list once no drop shares it.
	/// </summary>
	private void OnDestroy() {
		List<UpdateDrop> updateDrops;
		if (Instances.TryGetValue (_dropId, out updateDrops)) {
			updateDrops.Remove (this);
			if (updateDrops.Count == 0) {
				Instances.Remove (_dropId);
			}
		}
	}

	public static List<UpdateDrop> GetUpdateDrops(string dropId) {
		List<UpdateDrop> updateDrops = null;
		Instances.TryGetValue (dropId, out updateDrops);
		return updateDrops;
	}

	/// <summary>
	/// Passes the state to every drop with that id. If none are registered, the state is discarded
	/// after a warning, so drops must be awake before states are registered.
	/// </summary>
	public static void RegisterDropState(UpdateDropRepeatableState updateDropRepeatable, bool isCorrectUpdate) {
		List<UpdateDrop> updateDrops = GetUpdateDrops (updateDropRepeatable.DropId);
		if (updateDrops != null) {
			for(int i = 0; i < updateDrops.Count; ++i) {
				updateDrops[i].AddDropState(updateDropRepeatable, isCorrectUpdate);
			}
		} else {
			Debug.LogWarning("Can't find any UpdateDrops for the update drop id '" + updateDropRepeatable.DropId + "'.");
		}
	}

	protected virtual void AddDropState(UpdateDropRepeatableState state, bool isCorrectUpdate) {
		if (isCorrectUpdate) {
			CorrectDropStates.Add(state);
			// Each drop sharing an id overwrites this flag on the same state, so the setting of
			// the last drop in the list applies.
			state.DontRepeat = _dontRepeat;
		} else {
			if(WrongUpdateDroppedState != null) {
				Debug.LogError(this + ": You are trying to register another wrong update state. This is not expected. WrongUpdateDroppedState: " + WrongUpdateDroppedState);
			}
			WrongUpdateDroppedState = state;
		}
	}
	
	/// <summary>
	/// Acts only on drops that are both active and visible. Turning off always closes the tooltip,
	/// while turning on opens it only when showTooltip is true.
	/// </summary>
	public static void HighlightActiveDrops(bool b, bool showTooltip) {
		foreach(List<UpdateDrop> updateDrops in Instances.Values) {
			for(int i = 0; i < updateDrops.Count; ++i) {
				UpdateDrop updateDrop = updateDrops[i];
				if(updateDrop.gameObject.activeInHierarchy && updateDrop.IsVisible()) {
					updateDrop.HighlightArea(b);
					if(!b || showTooltip) {
						updateDrop.ShowDropTooltip(b);
					}
					updateDrop.PutAboveOverlay(b);
				}
			}
		}
	}

	public static List<Image> GetActiveDropImages() {
		List<Image> activeDropImages = new List<Image>();
		foreach(List<UpdateDrop> updateDrops in Instances.Values) {
			for(int i = 0; i < updateDrops.Count; ++i) {
				UpdateDrop updateDrop = updateDrops[i];
				if(updateDrop.gameObject.activeInHierarchy && updateDrop.IsVisible()) {
					activeDropImages.Add(updateDrop._image);
				}
			}
		}
		return activeDropImages;
	}
	
	protected abstract void HighlightArea(bool b);

	/// <summary>
	/// Registers under _dropId, which must already be set. Clearing the visible slot makes the
	/// previous owner, if still visible, mark itself again through Update.
	/// </summary>
	private void Awake() {
		List<UpdateDrop> updateDrops = null;
		if(!Instances.TryGetValue(_dropId, out updateDrops)) {
			updateDrops = new List<UpdateDrop>();
			Instances.Add(_dropId, updateDrops);
		}
		updateDrops.Add (this);
		if (_currentlyVisibleDrop != null) {
			_currentlyVisibleDrop._becameVisible = false;
		}
		_currentlyVisibleDrop = null;
	}

	private void Start() {
		_image = GetComponent<UnityEngine.UI.Image>();
		// Captured before any reparenting, so PutAboveOverlay can put the drop back in its
		// original position.
		_siblingIndex = transform.GetSiblingIndex();
	}
	
	/// <summary>
	/// Hover tints apply only while DragUpdateTool reports an update being dragged.
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData) {
		if (ApplicationManager.DragUpdateTool.UpdateDragged == null) {
			return;
		}
		_image.color = COLOR_WHILE_HOVERING;
	}

	public void OnPointerExit(PointerEventData eventData) {
		if (ApplicationManager.DragUpdateTool.UpdateDragged == null) {
			return;
		}
		_image.color = COLOR_WHILE_DRAGGING;
	}

	public void OnDrop(PointerEventData eventData) {
		// The routine runs on the flow controller rather than on this component, so disabling this
		// drop does not stop it.
		FlowFSMController.GetInstance().StartCoroutine(OnDropRoutine());
	}
	
	protected abstract IEnumerator OnDropRoutine();

	public float GetDropWidth() {
		RectTransform rt = transform as RectTransform;
		return rt.sizeDelta.x;
	}

	public Vector2[] GetDropBounds() {
		RectTransform rt = transform as RectTransform;
		Vector2 bl = rt.position;
		// Extends right and downward from the transform position by the size times the tooltip's
		// scale factors. A 100x20 rect at (0,0) with factors 1 gives tl (0,-20), bl (0,0), br
		// (100,0) and tr (100,-20).
		Vector2 br = new Vector2(bl.x + rt.sizeDelta.x * ToolTip.Instance.currentXScaleFactor, bl.y);
		Vector2 tl = new Vector2(bl.x, bl.y - rt.sizeDelta.y * ToolTip.Instance.currentYScaleFactor);
		Vector2 tr = new Vector2(br.x, tl.y);
		return new Vector2[] { tl, bl, br, tr };
	}

	private void ShowDropTooltip(bool b) {
		if(b) {
			UpdateDropWindowTool.Instance.OpenWindow(this);
		} else {
			UpdateDropWindowTool.Instance.CloseWindow();
		}
	}

	/// <summary>
	/// Lifting stores the parent and pauses upload time. Lowering runs only if the drop was lifted,
	/// so repeated calls to lower neither resume time nor reparent twice.
	/// </summary>
	private void PutAboveOverlay(bool b) {
		if(b) {
			_parent = transform.parent;
			transform.SetParent(OverlayReparentTarget.transform);
			transform.SetAsLastSibling();
			TimeManager.Pause(TimeManager.TimeType.UploadTime);
			_isAboveOverlay = true;
		} else if (_isAboveOverlay) {
			transform.SetParent(_parent);
			transform.SetSiblingIndex(_siblingIndex);
			TimeManager.Resume(TimeManager.TimeType.UploadTime);
			_isAboveOverlay = false;
		}
	}

	private bool IsCorrectDropArea(DragChunkTool chunk) {
		if(chunk == null) {
			return false;
		}
		return true;
	}

	protected bool WasAnUpdateDragged() {
		return ApplicationManager.DragUpdateTool.UpdateDragged != null;
	}

	/// <summary>
	/// Needs an update to be dragged. Returns the first correct state whose profile matches, or
	/// else the wrong-update state, which is null if none was registered.
	/// </summary>
	protected UpdateDropRepeatableState GetFulfilledUpdateDrop() {
		UpdateDrag drag = ApplicationManager.DragUpdateTool.UpdateDragged;
		for (int i = 0; i < CorrectDropStates.Count; ++i) {
			if(CorrectDropStates[i].CorrectUpdateProfile == drag.UpdateProfileStateId) {
				return CorrectDropStates[i];
			}
		}
		Debug.LogError("not found, returning wrong: " + WrongUpdateDroppedState);
		return WrongUpdateDroppedState;
	}

	/// <summary>
	/// Uses the same match as GetFulfilledUpdateDrop, but for a given id and with no fallback.
	/// </summary>
	public bool AcceptsUpdateDrop(long updateId) {
		for(int i = 0; i < CorrectDropStates.Count; ++i) {
			if(CorrectDropStates[i].CorrectUpdateProfile == updateId) {
				return true;
			}
		}
		return false;
	}
}
