using System.Collections;
using Orwell.Applications;
using UnityEngine;

/// <summary>
/// Upload slot of the Influencer; a drop hands the update to the Influencer, which uploads it on
/// the player's request.
/// </summary>
public class InfluencerUpdateDrop : UpdateDrop
{
    protected override bool IsVisible()
    {
        return gameObject.activeInHierarchy && ApplicationManager.GetInstance().IsOpened(ApplicationManager.Influencer);
    }

    /// <summary>
    /// Enabled beside an open Profile, the slot shows the boxes of the narratives it waits for; a
    /// Profile opened later draws them itself while the slot is visible.
    /// </summary>
    private void OnEnable()
    {
        if (ApplicationManager.GetInstance().IsOpened(ApplicationManager.Profile))
        {
            foreach (UpdateDropRepeatableState state in CorrectDropStates)
            {
                ApplicationManager.Profile.OnUpdateDropWaitingForInfluencerUpdateDrop(state.CorrectUpdateProfile);
            }
        }
    }

    protected override void HighlightArea(bool b)
    {
        _image.color = b ? COLOR_WHILE_DRAGGING : Color.white;
    }

    protected override IEnumerator OnDropRoutine()
    {
        if (!WasAnUpdateDragged())
        {
            yield break;
        }
        UpdateDrag drag = ApplicationManager.DragUpdateTool.UpdateDragged;
        ApplicationManager.DragUpdateTool.DroppedOntoSlot = true;
        ApplicationManager.Influencer.HandleUpdateDrop(_dropId, GetFulfilledUpdateDrop(), drag.UpdateText, drag);
    }
}
