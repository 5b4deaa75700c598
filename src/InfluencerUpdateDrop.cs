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
