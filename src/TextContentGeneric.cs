/// <summary>
/// A podcast text (tag p); Val1 is the podcast id (attribute target). A transcript stays hidden
/// until its podcast was heard (PodcastPlayButton.ShowTranscript).
/// </summary>
[System.Serializable]
public class TextContentGeneric : TextContent
{
    public enum TextType
    {
        PodcastTranscript,
        PodcastSubtitles,
        Unknown
    }

    public TextType Type;

    public string Val1;

    public TextContentGeneric(TextType type, string text, string key1, string val1, string key2, string val2) : base(text)
    {
        Type = type;
        Val1 = val1;
    }

    /// <summary>
    /// The type named by the attribute element.
    /// </summary>
    public static TextType GetTextType(string element)
    {
        switch (element)
        {
            case "transcript":
                return TextType.PodcastTranscript;
            case "subtitles":
                return TextType.PodcastSubtitles;
            default:
                return TextType.Unknown;
        }
    }

    public override string GetText()
    {
        return Type == TextType.PodcastTranscript ? string.Empty : _text;
    }
}
