/// <summary>
/// Plain text.
/// </summary>
[System.Serializable]
public class TextContentSimple : TextContent
{
    public TextContentSimple(string text) : base(text)
    {
    }
}
