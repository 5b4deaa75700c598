/*
 * Drags an update onto drop slots and acts as its own drag handler. BeginDrag accepts a
 * left-button drag only while no drop is processing and the profile is not evaluating a chunk.
 * With the influencer application open, it also prepares that application's insert widget and uses
 * the influencer icon without a tooltip. ShowDropUI switches the drop highlights, pooled masks,
 * grey-out and drop icon colour on and off together. DroppedOntoSlot is reset at each start and
 * set elsewhere; it decides whether the end of the drag plays the apply sound or the vanish sound.
 */
using System.Collections.Generic;
using Orwell.Applications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DragUpdateTool : DragTool, IDataChunkDragHandler {

	public GameObject _dragIconPrefab;
	public GameObject _dragInfluencerIconPrefab;
	public GameObject _dropAreaMaskPrefab;

	public UpdateDrag _updateDragged;

	public bool DroppedOntoSlot { private get; set; }


	public List<RectTransform> _maskPool = new List<RectTransform> ();


	public UpdateDrag UpdateDragged { get { return _updateDragged; } set { _updateDragged = value; } }

	public bool CanBeginDrag ()
	{	
		return !UpdateDrop.IsDropProcessing && !ApplicationManager.Profile.IsEvaluatingChunk;	
	}

	public void OnDataChunkDrop (DataChunk datachunk)
	{
	}

	public void OnBeginDataChunkDrag (DataChunk datachunk)
	{
	}

	public void OnEndDataChunkDrag (bool dragWasAborted)
	{
		ShowDropUI (false, false);

		if (DroppedOntoSlot)
			AudioPlayer.PlaySoundForEvent (AudioEvent.SystemDatachunkApply);
		else
			AudioPlayer.PlaySoundForEvent (AudioEvent.SystemDatachunkVanish);
	}

	public void BeginDrag (UpdateDrag update, PointerEventData eventData)
	{
		_updateDragged = update;

		if (eventData.button != PointerEventData.InputButton.Left)
		{
			return;
		}

		IDataChunkDragHandler dragHandler = GetDragHandler ();
		if (dragHandler.CanBeginDrag ())
		{				
			bool showTooltip;

			if (ApplicationManager.GetInstance ().IsOpened (ApplicationManager.Influencer) ) {
				// An upload in progress refuses the drag without creating an icon.
				if ( ApplicationManager.Influencer.IsUploadingData) {
					return;
				}

				GraphCentralizer.Disabled = true;
				ApplicationManager.Influencer.ResetInsertedUpdate ();
				ApplicationManager.Influencer.GetPresenter ().OpenInsertDataWidget ();
				ApplicationManager.Influencer.GetPresenter ().FadeInBackgroundResetGraph ();
				ApplicationManager.Influencer.GetPresenter ().ReadyAnimation.LaunchSizeAnimation (false, false);				
				m_DraggingIcon = GameObject.Instantiate (_dragInfluencerIconPrefab);

				showTooltip = false;
			}
			else {
				m_DraggingIcon = GameObject.Instantiate (_dragIconPrefab);
				showTooltip = true;
			}

			BeginDrag (eventData);
			ShowDropUI (true, showTooltip);

			DroppedOntoSlot = false;
		}
		else
		{
			// A refused drag carries no update, so no drop takes it.
			_updateDragged = null;
		}

	}
	/// <summary>
	/// Adds count masks under the grey-out overlay as first siblings, so they render before its
	/// other children. A count of zero or less adds none, so the pool only grows.
	/// </summary>
	private void CreateMaskObjects(int count)
	{
		RectTransform rt;
		for (int i = 0; i < count; i++) {		
			var go = Instantiate(_dropAreaMaskPrefab, GreyOutTool.GetInstance()._overlayConntrollerAllButEvaluation.transform);
			rt = go.transform  as RectTransform;
			rt.SetAsFirstSibling ();
			rt.localScale = Vector3.one ;
			_maskPool.Add(go.transform as RectTransform);
		}

	}

	private void HighlightActiveDrops(bool b)
	{	
		int poolSize = _maskPool.Count;

		if (b) {
			var images = UpdateDrop.GetActiveDropImages ();

			RectTransform dropRect, mask;

			int activeCount = images.Count;
			// Grows the pool to one mask per active drop: 2 pooled masks and 5 drops create 3
			// more. With more pooled masks than drops none is created, and the spare masks stay
			// disabled from the last hide.
			CreateMaskObjects (activeCount - poolSize);


			for (int i = 0; i < activeCount; i++) {
				
				mask = _maskPool [i];
				dropRect =  images[i].transform as RectTransform;

				// Each mask is 20 larger than its drop on both sizeDelta axes, e.g. 100×40 becomes
				// 120×60, and is shifted 5 left and 5 up in world position.
				mask.position = new Vector2( dropRect.position.x - 5, dropRect.position.y + 5);
				mask.sizeDelta = new Vector2( dropRect.sizeDelta.x + 20, dropRect.sizeDelta.y + 20);
				mask.transform.localScale = dropRect.localScale ;

				mask.GetComponent<Image> ().enabled = true;
			}


		} else {
			for (int i = 0; i < poolSize; i++) {
				_maskPool [i].GetComponent<Image> ().enabled = false;
			} 
		}

	}

	public override void EndDrag (PointerEventData eventData)
	{
		// Fail save: As coroutines might be still running, even if EndDrag has been called
		// they might crash if the _updateDragged object is destroyed
		if (_updateDragged == null)
			return;

		// The base EndDrag then calls OnEndDataChunkDrag, which hides the drop UI and plays the
		// apply or vanish sound.
		_updateDragged = null;
		base.EndDrag (eventData);
		ShowDropUI (false, false);

		if (ApplicationManager.GetInstance ().IsOpened (ApplicationManager.Influencer) ) {
			GraphCentralizer.Disabled = false;
		}
			
	}


	private void ShowDropUI(bool b, bool showTooltip)
	{
		UpdateDrop.HighlightActiveDrops ( b, showTooltip );
		HighlightActiveDrops ( b );

		GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, b, false);

		ApplicationManager.Influencer.GetPresenter ().ColorDropAreaIconWhite(b);

	}

	protected override IDataChunkDragHandler GetDragHandler ()
	{
		return this;
	}


}
