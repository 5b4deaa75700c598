/// <summary>
/// An imported image: it may be a data chunk, a link, or a podcast control (PodcastElement "play",
/// "stop" or "spectrum" of the podcast PodcastId).
/// </summary>
[System.Serializable]
public class ImageParagraph : IInteractiveElement
{
    public string ImageId;

    public string DataChunkId;

    public string LinkTargetDocumentId;

    public string PodcastId;

    public string PodcastElement;

    public bool CanBeDragged()
    {
        return !string.IsNullOrEmpty(DataChunkId);
    }

    public bool CanBeClicked()
    {
        return !string.IsNullOrEmpty(LinkTargetDocumentId);
    }

    public bool IsPodcastPlayButton()
    {
        return !string.IsNullOrEmpty(PodcastId) && PodcastElement == "play";
    }

    public bool IsPodcastStopButton()
    {
        return !string.IsNullOrEmpty(PodcastId) && PodcastElement == "stop";
    }

    public bool IsPodcastSpectrumImage()
    {
        return !string.IsNullOrEmpty(PodcastId) && PodcastElement == "spectrum";
    }
}
