/// <summary>
/// Receives the drag of a data chunk or update from DragTool.
/// </summary>
public interface IDataChunkDragHandler
{
    bool CanBeginDrag();

    void OnBeginDataChunkDrag(DataChunk datachunk);

    void OnEndDataChunkDrag(bool dragWasAborted);
}
