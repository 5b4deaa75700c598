using UnityEngine;

/// <summary>
/// The transcript of a podcast, added to the text of this object once the podcast was heard.
/// </summary>
public class PodcastTranscript : MonoBehaviour
{
    public string Text;

    public string PodcastId;
}
