using Orwell.Applications;

/// <summary>
/// A link to a document (tag l); shown as a TMP link with the id of the target in link colour.
/// </summary>
[System.Serializable]
public class TextContentClickable : TextContent
{
    public string _documentLinkId;

    public TextContentClickable(string text, string documentLinkId) : base(text)
    {
        _documentLinkId = documentLinkId;
    }

    public override string GetText()
    {
        return "<link=\"" + _documentLinkId + "\"><color=#" + ColorExtension.ColorToHex(TextLink.LINK_COLOR) + ">" + _text + "</color></link>";
    }
}
