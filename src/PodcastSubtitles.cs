using UnityEngine;

/// <summary>
/// Marks the subtitle text of a document's podcast; it sits in a mask and is scrolled by
/// PodcastPlayButton.StartSubtitles.
/// </summary>
public class PodcastSubtitles : MonoBehaviour
{
}
