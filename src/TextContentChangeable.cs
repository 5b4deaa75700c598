/// <summary>
/// A text (tag c) that the flow can change later through a ChangeableText of id _attributeKey.
/// </summary>
[System.Serializable]
public class TextContentChangeable : TextContent
{
    public string _attributeKey;

    public TextContentChangeable(string text, string attributeKey, string attributeValue) : base(text)
    {
        _attributeKey = attributeKey;
    }
}
