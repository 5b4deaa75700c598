/// <summary>
/// A data chunk (tag d); shown as a TMP link with the chunk id, whose colour tag tells whether the
/// chunk is ignored.
/// </summary>
[System.Serializable]
public class TextContentDraggable : TextContent
{
    public string DataChunkId;

    public TextDataChunk DataChunk { private get; set; }

    public TextContentDraggable(string text, string dataChunkId) : base(text)
    {
        DataChunkId = dataChunkId;
    }

    public override string GetText()
    {
        string hex = DataChunk != null && DataChunk.IsIgnored ? TextDataChunk.IGNORE_COLOR_HEX : TextDataChunk.NORMAL_COLOR_HEX;
        return "<link=\"" + DataChunkId + "\"><color=#" + hex + ">" + _text + "</color></link>";
    }
}
