using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Plays a podcast through the voice-over controller. When it has been heard to the end the event
/// PodcastCompleted is recorded and its transcript shown; subtitles scroll along the word timings.
/// </summary>
public class PodcastPlayButton : PlayClipButton
{
    public string PodcastId;

    /// <summary>
    /// The spectrum shown beside the podcast image of the document.
    /// </summary>
    public SpectrumVisualizer SpectrumVisualizer
    {
        get { return Document.GetComponentInChildren<SpectrumVisualizer>(true); }
    }

    public override void StartMusic()
    {
        CallVoiceOverController.Instance.PlayPodcastVoiceOver(_musicClip, this, PodcastId, OnPodcastCompleted);

        if (_stopButton != null)
        {
            _stopButton.ActivateButton(true);
            ActivateButton(false);
        }
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal, false);
    }

    private void OnPodcastCompleted()
    {
        GameEventManager.Instance.RegisterEventOccurance(GameEventManager.EventType.PodcastCompleted, PodcastId);
        ShowTranscript();
    }

    /// <summary>
    /// Adds each transcript of this podcast to its text once.
    /// </summary>
    public void ShowTranscript()
    {
        foreach (PodcastTranscript transcript in Document.GetComponentsInChildren<PodcastTranscript>(true))
        {
            TextMeshProUGUI text = transcript.GetComponent<TextMeshProUGUI>();
            if (transcript.PodcastId == PodcastId && !text.text.Contains(transcript.Text))
            {
                text.text += transcript.Text;
            }
        }
    }

    /// <summary>
    /// At each word's timing (seconds from the start) the subtitle text is moved up so that the
    /// word's line is the top line of its mask. Ends at the first word without timing.
    /// </summary>
    public override IEnumerator StartSubtitles()
    {
        PodcastSubtitles subtitles = Document.GetComponentInChildren<PodcastSubtitles>(true);
        if (subtitles == null)
        {
            yield break;
        }
        TextMeshProUGUI text = subtitles.GetComponent<TextMeshProUGUI>();
        text.ForceMeshUpdate();
        TMP_TextInfo info = text.textInfo;

        float elapsed = 0f;
        int word = 0;
        for (int i = 0; i < info.characterCount; i++)
        {
            // A word starts at a non-space character after a space or at the start.
            if (char.IsWhiteSpace(info.characterInfo[i].character) || (i > 0 && !char.IsWhiteSpace(info.characterInfo[i - 1].character)))
            {
                continue;
            }
            bool hasTiming;
            float timing = VoiceOverTimings.GetTiming(PodcastId, word++, out hasTiming);
            if (!hasTiming)
            {
                yield break;
            }
            yield return new WaitForSeconds(timing - elapsed);
            elapsed = timing;

            float lineOffset = info.lineInfo[0].ascender - info.lineInfo[info.characterInfo[i].lineNumber].ascender;
            subtitles.transform.localPosition = new Vector3(subtitles.transform.localPosition.x, lineOffset, 0f);
        }
    }
}
