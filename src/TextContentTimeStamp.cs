/// <summary>
/// A clock time (tag t) shown MinutesAgo minutes before the current game time.
/// </summary>
[System.Serializable]
public class TextContentTimeStamp : TextContent
{
    public string Id;

    public int MinutesAgo;

    public TextContentTimeStamp(string text, string id, string minutesAgo) : base(text)
    {
        Id = id;
        MinutesAgo = System.Convert.ToInt32(minutesAgo);
    }
}
