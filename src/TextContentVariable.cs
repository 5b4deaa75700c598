/// <summary>
/// A variable part of a text (tag v), which may wrap a data chunk.
/// </summary>
[System.Serializable]
public class TextContentVariable : TextContent
{
    public TextContentDraggable _innerTextContentDraggable;

    public TextContentVariable(string text, string attributeKey, string attributeValue, TextContentDraggable innerTextContentDraggable) : base(text)
    {
        _innerTextContentDraggable = innerTextContentDraggable;
    }

    /// <summary>
    /// The wrapped chunk's text is shown as the chunk.
    /// </summary>
    public override string GetText()
    {
        if (_innerTextContentDraggable == null)
        {
            return _text;
        }
        return _text.Replace(_innerTextContentDraggable.GetRawText(), _innerTextContentDraggable.GetText());
    }
}
