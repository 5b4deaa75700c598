/*
 * Shared base for dragging an icon across the UI. A subclass puts a new icon in m_DraggingIcon and
 * calls BeginDrag, which parents the icon to the drag canvas, starts the sounds and places the
 * icon. Drag then follows the pointer. EndDrag or AbortDrag notifies the subclass's handler,
 * destroys the icon and stops the hold sound. The icon, the abort flag and the current instance
 * are static, so only one drag at a time is tracked across all subclasses.
 */
using Orwell.Applications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public abstract class DragTool : MonoBehaviour {

	public Canvas _dragCanvas;
	public bool  dragOnSurfaces = true;



	public AudioEvent _audioLoopWhileDragging = AudioEvent.SystemDatachunkHold;


	protected static GameObject m_DraggingIcon = null;
	private static bool _manuallyStoppedDragging;

	private RectTransform m_DraggingPlane;

	private static DragTool _currentDragInstance;

	public static DragTool CurrentDragInstance { get { return _currentDragInstance; } }

	protected abstract IDataChunkDragHandler GetDragHandler ();

	public void Drag (PointerEventData eventData)
	{
		if (eventData.button != PointerEventData.InputButton.Left)
		{
			return;
		}

		// There is nothing to move until a subclass has accepted the drag and created the icon.
		if (m_DraggingIcon == null)
		{
			return;
		}

		SetDraggedPosition (eventData);
	}

	void Update ()
	{
		// Ends the drag on any left-button release while an icon exists; eventData is then null,
		// and EndDrag does not read it.
		if ( Input.GetMouseButtonUp(0) && m_DraggingIcon != null )
			 EndDrag (null);
	}

	public void BeginDrag (PointerEventData eventData)
	{	
		ApplicationManager.ChunkInfoWindowTool.CloseWindow ();
		_currentDragInstance = this;
		_manuallyStoppedDragging = false;
		AudioPlayer.PlaySoundForEvent (AudioEvent.SystemDatachunkPickup);
		AudioPlayer.PlaySoundForEvent (AudioEvent.SystemDatachunkHold, true);


		ApplicationManager.ChunkInfoWindowTool.StopOpenRequests ();

		m_DraggingIcon.transform.SetParent (_dragCanvas.transform, false);

		// Turning the canvas object off and on runs OnDisable and OnEnable on it and its children
		// after the icon has been added.
		_dragCanvas.gameObject.SetActive (false);
		_dragCanvas.gameObject.SetActive (true);

		// An icon with a width of zero or less gets a ContentSizeFitter, so it takes its preferred
		// width.
		if( ( (RectTransform)m_DraggingIcon.transform ).sizeDelta.x <= 0)
			m_DraggingIcon.AddComponent<ContentSizeFitter> ().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;


		if (dragOnSurfaces)
			m_DraggingPlane = transform as RectTransform;
		else
			m_DraggingPlane = _dragCanvas.transform as RectTransform;

		SetDraggedPosition (eventData);
	}


	public virtual void EndDrag (PointerEventData eventData)
	{
		// This is true only when AbortDrag has set it since the last BeginDrag.
		GetDragHandler ().OnEndDataChunkDrag (_manuallyStoppedDragging);

		if (m_DraggingIcon != null) 
			GameObject.Destroy (m_DraggingIcon, 0.15f);

		AudioPlayer.StopSoundForEvent (_audioLoopWhileDragging);

		_currentDragInstance = null;
	}

	public void AbortDrag(float delay = 0f)
	{
		if (m_DraggingIcon != null) 
			GameObject.Destroy (m_DraggingIcon, delay);

		AudioPlayer.StopSoundForEvent (_audioLoopWhileDragging);

		_manuallyStoppedDragging = true;
		GetDragHandler().OnEndDataChunkDrag (true);
		Debug.LogError ("AbortDrag");
		_currentDragInstance = null;
	}




	protected void SetDraggedPosition (PointerEventData data)
	{
		if (dragOnSurfaces && data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
			m_DraggingPlane = data.pointerEnter.transform as RectTransform;

		if (m_DraggingPlane == null) {
			return;
		}

		RectTransform rt = m_DraggingIcon.GetComponent<RectTransform> ();
		Vector3 globalMousePos;
		// When the pointer's ray misses the plane, the icon keeps its last position.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle (m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos)) {
			rt.position = globalMousePos;
			rt.rotation = m_DraggingPlane.rotation;
		}
			
	}


	/// <summary>
	/// Always allows dragging, and dims the whole screen for the length of a drag.
	/// </summary>
	private class EmptyDataChunkDragHandler : IDataChunkDragHandler
	{


		public bool CanBeginDrag ()
		{
			return true;
		}

		public void OnBeginDataChunkDrag (DataChunk datachunk)
		{
			
			GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.All, true, false);
		}

		public void OnEndDataChunkDrag (bool dragWasAborted)
		{
			GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.All, false, false);

		}

		public void OnDataChunkDrop (DataChunk datachunk)
		{
			
		}
	}
}
