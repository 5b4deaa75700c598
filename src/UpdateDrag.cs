/*
 * Base component for a draggable update. It holds the profile state id the update carries, the
 * background boxes drawn behind its text, and a static map from profile update id to drag for
 * influencer uploads. Boxes are added one at a time and tracked by a running count.
 * ShowBackgroundBoxes activates them, refreshes their colors a frame later through the abstract
 * UpdateBoxColors, and plays a discovery animation on each box, reversed when hiding. Whether the
 * update was already used comes from UpdateDrop, so the colors depend on which drop is visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Orwell.Saving;
using Orwell.Applications;


public abstract class UpdateDrag : MonoBehaviour {

	public long UpdateProfileStateId {
		get { return _updateProfileStateId; } set { _updateProfileStateId = value; }
	}

	public long _updateProfileStateId;

	[SerializeField]
	protected List<Selectable> _backgroundBoxes;

	/// <summary>
	/// Loops use this count rather than the list size, so it must stay equal to
	/// _backgroundBoxes.Count.
	/// </summary>
	protected int _backgroundBoxesCount;

	public int DragTextStartIndex;
	public int DragTextEndIndex;

	protected bool _isAlreadyDroppedOnThisObjectColorSet = false;

	public bool IsInfluencerUpload {
		get; set;
	}

	public string UpdateText {
		get; set;
	}

	/// <summary>
	/// Shared by all instances. Saving an id again replaces its entry instead of adding a second
	/// one.
	/// </summary>
	private static Dictionary<long, UpdateDrag> InfluencerUpateDrags;

	public static void ClearAllReferences() {
		if (InfluencerUpateDrags != null) {
			InfluencerUpateDrags.Clear ();
		}
	}
	
	public static void SaveInfluencerDragReference(long profileUpdateId, UpdateDrag updateDrag) {
		if (InfluencerUpateDrags == null) {
			InfluencerUpateDrags = new Dictionary<long, UpdateDrag>();
		}
		UpdateDrag ud = GetInfluencerUpdateDrag (profileUpdateId);
		if (!InfluencerUpateDrags.ContainsKey (profileUpdateId)) {
			InfluencerUpateDrags.Add (profileUpdateId, updateDrag);
			Debug.Log ("Saving an influencer drag reference with id: " + profileUpdateId + ", updateDrag: " + updateDrag);
		} else {
			InfluencerUpateDrags[profileUpdateId] = updateDrag;
		}
		Debug.LogError ("adding influencer drag reference: " + profileUpdateId + " updateDrag: " + updateDrag);
	}

	public static UpdateDrag GetInfluencerUpdateDrag(long profileUpdateId) {
		if (InfluencerUpateDrags == null) {
			return null;
		}
		if (InfluencerUpateDrags.ContainsKey (profileUpdateId)) {
			return InfluencerUpateDrags [profileUpdateId];
		}
		return null;
	}

	public bool CanBeDragged {
		get; set;
	}

	/// <summary>
	/// Returns the index the new box received: the first call after a clear returns 0, the next
	/// returns 1.
	/// </summary>
	public int AddBackgroundBox(Selectable s) {
		if (_backgroundBoxes == null) {
			_backgroundBoxes = new List<Selectable>();
		}
		_backgroundBoxes.Add (s);
		return _backgroundBoxesCount++;
	}

	/// <summary>
	/// Each box's GameObject is destroyed before the list is emptied, so no box is left in the
	/// scene after the count resets.
	/// </summary>
	public void RemoveAllBackgroundBoxes() {
		for(int i = 0; i < _backgroundBoxesCount; ++i) {
			Destroy (_backgroundBoxes [i].gameObject);
		}
		_backgroundBoxes.Clear ();
		_backgroundBoxesCount = 0;
	}

	public abstract void UpdateBoxColors (bool alreadyUsedOnVisibleDrop);
	
	/// <summary>
	/// Waits one frame before reading the visible drop; UpdateDrop also marks its visible drop one
	/// frame after it appears.
	/// </summary>
	IEnumerator UpdateBoxColors() {
		yield return null;
		bool alreadyUsedOnVisibleDrop = UpdateDrop.WasUpdateAlreadyUsedOnVisibleDrop(_updateProfileStateId);
		UpdateBoxColors (alreadyUsedOnVisibleDrop);
	}
	
	/// <summary>
	/// Hiding does not deactivate the boxes; it only plays the discovery animation in reverse.
	/// </summary>
	public void ShowBackgroundBoxes(bool b, bool instantly = false) {
		if (b) {
			StartCoroutine(UpdateBoxColors());
			for(int i = 0; i < _backgroundBoxesCount; ++i) {
				_backgroundBoxes[i].gameObject.SetActive(b);
			}
		}
		ShowDiscoveryAnimation(!b, instantly);
	}

	protected void ShowDiscoveryAnimation(bool reverse, bool instantly = false) {
		for (int i = 0; i < _backgroundBoxesCount; ++i) {
			GameObject go = _backgroundBoxes[i].gameObject;
			ChunkBoxDiscoveryAnimation animation = go.GetComponent<ChunkBoxDiscoveryAnimation> ();
			// A box without an animation gets one added. Starting in reverse is logged because no
			// forward run has played on that box yet.
			if(animation == null) {
				if(reverse) {
					Debug.LogError("error: you are starting with a reversed animation.");
				}
				animation = go.AddComponent<ChunkBoxDiscoveryAnimation>();
			}
			animation.LaunchAnimation(reverse, instantly);
		}
	}

}
