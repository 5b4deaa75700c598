using UnityEngine;

/// <summary>
/// One piece of a parsed text. GetText is what the TMP text shows (with link and colour tags),
/// GetRawText the plain text.
/// </summary>
[System.Serializable]
public abstract class TextContent
{
    [SerializeField]
    protected string _text;

    protected TextContent(string text)
    {
        _text = text;
    }

    public virtual string GetText()
    {
        return _text;
    }

    public string GetRawText()
    {
        return _text;
    }
}
