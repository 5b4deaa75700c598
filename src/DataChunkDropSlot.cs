/*
 * Drop target for dragged data chunks, tagged with a task id and a person id that the creating
 * code assigns. Pointer enter and exit report hovering to the Profile app by task id, and a drop
 * locates the DragChunkTool and reads the dragged chunk's id.
 */
using Orwell.Applications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DataChunkDropSlot : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    // use taskId to describe a set of DataChunkDropSlot
    private uint _taskId;

    public uint TaskId
    {
        get { return _taskId; }
        set { _taskId = value; }
    }

    private string _personId;

    public string PersonId
    {
        get { return _personId; }
        set { _personId = value; }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ApplicationManager.Profile.OnBeginDataChunkDropSlotHover(_taskId);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ApplicationManager.Profile.OnEndDataChunkDropSlotHover(_taskId);
    }

    public void OnDrop(PointerEventData eventData)
    {
        DragChunkTool dragTool;
        GameObject pointerDrag;
        // When the event has a selected object, the tool is looked up on that object's parent;
        // otherwise it is looked up on the drag object itself. Without a tool, the drop is logged
        // and ignored.
        if (eventData.selectedObject != null)
        {
            pointerDrag = eventData.selectedObject;
            dragTool = pointerDrag.transform.parent.GetComponent<DragChunkTool>();
        }
        else
        {
            pointerDrag = eventData.pointerDrag;
            dragTool = pointerDrag.transform.GetComponent<DragChunkTool>();
        }
        if (dragTool == null)
        {
            Debug.LogWarning("draggedChunk is null.");
            return;
        }
        
        string dataChunkId = dragTool.DataChunkDragged.Id;
    }
}
