/*
 * A UI Selectable placed behind part of an update's text. It forwards begin-drag, drag and
 * end-drag events to the shared DragUpdateTool and switches the cursor on hover. Its state
 * transition applies only color tints, fading the main target graphic and every extra graphic to
 * one color; sprite swaps and animations do nothing. On Awake it shows its owner's boxes at once
 * if a drop is already visible and the owner is not an influencer upload.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using Orwell.Applications;

public class UpdateDragBox : Selectable, IBeginDragHandler, IEndDragHandler , IPointerUpHandler, IPointerEnterHandler, IDragHandler, IPointerDownHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler {

	/// <summary>
	/// When a drop is already visible, Awake reads IsInfluencerUpload from this field, so it must
	/// be assigned by then.
	/// </summary>
	public UpdateDrag UpdateDrag;
	public int BoxIndex;


	[SerializeField]
	private List<Graphic> m_TargetGraphics;

	public ChunkBoxDiscoveryAnimation Animation;

	public void AddGraphic(Graphic g) {
		m_TargetGraphics.Add (g);
	}

	public void ClearGraphics() {
		m_TargetGraphics.Clear ();
	}

	void Awake() {
		base.Awake ();
		if (UpdateDrop.IsAnyDropVisible () && !UpdateDrag.IsInfluencerUpload) {
			UpdateDrag.ShowBackgroundBoxes (true, true);
		}
	}

	/// <summary>
	/// Picks the tint for the new state. Normal uses no sprite, and any other state falls back to
	/// black.
	/// </summary>
	protected override void DoStateTransition(SelectionState state, bool instant)
	{
		Color tintColor;
		Sprite transitionSprite;
		string triggerName;

		switch (state)
		{
		case SelectionState.Normal:
			tintColor = colors.normalColor;
			transitionSprite = null;
			triggerName = animationTriggers.normalTrigger;
			break;
		case SelectionState.Highlighted:
			tintColor = colors.highlightedColor;
			transitionSprite = spriteState.highlightedSprite;
			triggerName = animationTriggers.highlightedTrigger;
			break;
		case SelectionState.Pressed:
			tintColor = colors.pressedColor;
			transitionSprite = spriteState.pressedSprite;
			triggerName = animationTriggers.pressedTrigger;
			break;
		case SelectionState.Disabled:
			tintColor = colors.disabledColor;
			transitionSprite = spriteState.disabledSprite;
			triggerName = animationTriggers.disabledTrigger;
			break;
		default:
			tintColor = Color.black;
			transitionSprite = null;
			triggerName = string.Empty;
			break;
		}

		// Tweens only while the box is active in the hierarchy; an inactive box keeps its current
		// color.
		if (gameObject.activeInHierarchy) {
			switch (transition)
			{
			case Transition.ColorTint:
				StartColorTween(tintColor * colors.colorMultiplier, instant);
				break;
			case Transition.SpriteSwap:
				break;
			case Transition.Animation:
				break;
			}
		}
	}

	void StartColorTween(Color targetColor, bool instant)
	{
		// Without a main targetGraphic, the extra graphics are not tinted either.
		if (targetGraphic == null)
			return;

		// Fade time is zero when instant and colors.fadeDuration otherwise. The extra graphics use
		// the same color and timing so the box fades as one.
		targetGraphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
		for (int i = 0; i < m_TargetGraphics.Count; ++i) {
			m_TargetGraphics[i].CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
		}
	}

	/// <summary>
	/// Only the drag start passes the owning UpdateDrag. Later drag and end events pass just the
	/// pointer data, so the tool must remember what is being dragged.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData) {
		ApplicationManager.DragUpdateTool.BeginDrag (UpdateDrag, eventData);
	}
	
	public void OnEndDrag(PointerEventData eventData) {
		ApplicationManager.DragUpdateTool.EndDrag(eventData);
	}
	
	public void OnDrag(PointerEventData eventData) {
		ApplicationManager.DragUpdateTool.Drag(eventData);
	}

	public override void OnPointerEnter(PointerEventData eventData) {
		base.OnPointerEnter (eventData);
		// Entering shows the chunk-hover cursor and exiting restores the normal one.
		CursorController.GetInstance ().ShowCursor(CursorController.CursorEvent.DataChunkHovered, false);
	}

	public override void OnPointerExit(PointerEventData eventData) {
		base.OnPointerExit (eventData);
		CursorController.GetInstance ().ShowCursor(CursorController.CursorEvent.Normal, false);
	}

}
