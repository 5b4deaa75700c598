using UnityEngine;

/// <summary>
/// Singleton located by scene search; shows or hides the cursor and sets its image for the pointer
/// event (normal, over a link, over a data chunk).
/// </summary>
public class CursorController : MonoBehaviour
{
	private static CursorController Instance = null;

	public enum CursorEvent
	{
		Normal,
		LinkHovered,
		DataChunkHovered
	}

	public Texture2D _normalCursor;
	public Texture2D _linkHoveredCursor;
	public Texture2D _dataChunkHoveredCursor;
	public Vector2 _hotspot;

	public static CursorController GetInstance()
	{
		if (!Instance) {
			Instance = FindObjectOfType<CursorController>();
		}
		return Instance;
	}

	public void ShowCursor(bool show)
	{
		Cursor.visible = show;
	}

	/// <summary>
	/// While a drag runs, hover changes keep the cursor as it is; ignoreWhileDragging false sets it
	/// anyway (resets).
	/// </summary>
	public void ShowCursor(CursorEvent cursorEvent, bool ignoreWhileDragging = true)
	{
		if (ignoreWhileDragging && DragTool.CurrentDragInstance != null)
			return;

		Texture2D cursor = _normalCursor;
		if (cursorEvent == CursorEvent.LinkHovered)
			cursor = _linkHoveredCursor;
		else if (cursorEvent == CursorEvent.DataChunkHovered)
			cursor = _dataChunkHoveredCursor;
		Cursor.SetCursor(cursor, _hotspot, CursorMode.Auto);
	}
}
