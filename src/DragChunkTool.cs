/*
 * Starts and ends drags of data chunks, using the profile application as drag handler. A
 * left-button press that the handler accepts spawns a conflicting or a normal drag icon, and
 * DragTool then moves and ends the drag. The dragged chunk is cleared before the base EndDrag
 * notifies the handler.
 */
using Orwell.Applications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DragChunkTool : DragTool {


	public GameObject _draggingNormalChunk;
	public GameObject _draggingConflictingChunk;
	private DataChunk _dataChunkDragged;


	public DataChunk DataChunkDragged { get { return _dataChunkDragged; } set { _dataChunkDragged = value; } }

	// METHODS --------------------------->

	public void BeginDrag (DataChunk chunk, PointerEventData eventData)
	{
		_dataChunkDragged = chunk;

		if (eventData.button != PointerEventData.InputButton.Left)
		{
			return;
		}

		IDataChunkDragHandler dragHandler = GetDragHandler ();
		if (dragHandler.CanBeginDrag ())
		{			
			dragHandler.OnBeginDataChunkDrag (_dataChunkDragged);

			// Chunks with conflicts get their own icon prefab.
			if (_dataChunkDragged.HasConflictingDataChunks ())
				m_DraggingIcon = GameObject.Instantiate (_draggingConflictingChunk);
			else {	
				m_DraggingIcon = GameObject.Instantiate (_draggingNormalChunk);
			}
			BeginDrag (eventData);
		}
	}

	public override void EndDrag (PointerEventData eventData)
	{
		_dataChunkDragged = null;
		base.EndDrag (eventData);
	}

	protected override IDataChunkDragHandler GetDragHandler ()
	{
		return ApplicationManager.Profile;
	}


	/// <summary>
	/// Drop info.
	/// Used to evalutate which action shall be executed after
	/// the user has finished a drag.
	/// </summary>
	public struct DropInfo
	{
		public DataChunk chunk;
		public bool wasDroppedOntoDroppingArea;
		/// <summary>
		/// True whenever a chunk is set, whether or not it was dropped onto the dropping area.
		/// </summary>
		public bool IsDraggingChunk { get { return chunk != null; } }
	}
}
