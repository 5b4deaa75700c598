/// <summary>
/// Stops the podcast PodcastId; the voice-over controller then resets its play button.
/// </summary>
public class PodcastStopButton : StopClipButton
{
    public string PodcastId;

    protected override void StopMusic()
    {
        CallVoiceOverController.Instance.OnPodcastStopButtonClick(PodcastId);
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
    }
}
