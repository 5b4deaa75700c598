using System.Linq;
using Orwell.Documents;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound content: a radio station's website with a podcast (play and stop buttons, a spectrum, subtitles and a transcript
/// that shows once the podcast was heard), a page whose tune plays with its own play and stop buttons and that links to a
/// page with music of its own; each day's atmo with its first layer faded in, and day one's bookmarks of the podcast and
/// the tune. Clips are blank, of the given lengths. The station's texts are in the scene's language, English or German.
/// </summary>
public static class MediaContent
{
    public const string Podcast = "podcast_radio", PodcastPage = "website_radio_podcast", TunePage = "website_radio_tune", LivePage = "website_radio_live";
    public const int PodcastSeconds = 4, TuneSeconds = 3, BookmarksDelay = 10;

    /// <summary>The station's texts in the scene's language: station, podcast page, its text, the podcast's words, the
    /// transcript's heading, tune page, its text, live page, its text.</summary>
    static string[] Texts => GameScene.Language == GameLanguage.Type.De
        ? new[] { "Stadtradio", "Podcast", "Der Podcast der Woche: ein Interview im Rathaus.", "Willkommen zur Sendung. Heute geht es um den Stadtrat.",
            "Mitschrift: ", "Melodie der Woche", "Unsere Melodie der Woche. <l id=\"" + LivePage + "\">Live hören</l>", "Live", "Wir sind auf Sendung." }
        : new[] { "Town Radio", "Podcast", "This week's podcast: an interview at the town hall.", "Welcome to the show. Today we talk about the council.",
            "Transcript: ", "Tune of the week", "Our tune of the week. <l id=\"" + LivePage + "\">Listen live</l>", "Live", "We are on air." };

    public static string Subtitles => Texts[3];
    public static string Transcript => Texts[4] + Subtitles;

    /// <summary>The station's pages, in the form of Documents' presences.</summary>
    public static (string id, string name, (string id, string name, string[] text)[] pages)[] Presences => new[]
    {
        ("presence_radio", Texts[0], new[]
        {
            (PodcastPage, Texts[1], new[]
            {
                Texts[2],
                "<p target=\"" + Podcast + "\" element=\"subtitles\">" + Subtitles + "</p>",
                "<p target=\"" + Podcast + "\" element=\"transcript\">" + Transcript + "</p>",
            }),
            (TunePage, Texts[5], new[] { Texts[6] }),
            (LivePage, Texts[7], new[] { Texts[8] }),
        }),
    };

    /// <summary>Each day's atmo from its start, its first layer faded in; on day one, a while after the given state, the
    /// bookmarks of the station's pages; the day's summary (end) comes after them.</summary>
    public static void Flow(FlowBuilder b, FlowState after, int day, FlowState end)
    {
        FlowBuilder.Chain(b.Add<PlayMusicState>("Atmo day " + day, s => s.Music = AtmoController.MusicPiece.IgnoranceAtmoDayOne + day - 1),
            b.Add<FadeAtmoLayerState>("Atmo layer day " + day, s =>
            {
                s.AtmoLayer = new[] { AtmoController.AtmoLayer.Day1Layer1, AtmoController.AtmoLayer.Day2Layer1, AtmoController.AtmoLayer.Day3Layer1 }[day - 1];
                s.FadeIn = true;
            }), end);
        if (day != 1) return;
        var later = b.Add<DelayState>("Radio later in the morning", d => d.Seconds = BookmarksDelay);
        FlowBuilder.Connect(after, later);
        foreach (var page in new[] { PodcastPage, TunePage }) FlowBuilder.Chain(later, b.Add<NewBookmarkState>("Bookmark " + page, s => s.DocumentId = page), end);
    }

    /// <summary>What the import of the station's pages adds to their texts: the podcast's voice-over, word timings and
    /// its images (play, stop, spectrum) made controls; the tune page's buttons with their clip.</summary>
    public static void Import()
    {
        Host.Register("VoiceOver/" + Podcast, Persistent.BlankClip(Podcast, PodcastSeconds));
        Resources.Load<VoiceOverTimingsCollectionObject>("VoiceOverTimings")._timings[Podcast] =
            new FloatArray(Subtitles.Split(' ').Select((_, i) => i * 0.35f).ToArray());
        Spectrum(ContentImportPrefabsIgnorance.Instance.SoundSpectrumVisualizer);

        // The import looks for the page and the spectrum among active objects, as in the editor: the page leaves its
        // inactive presence meanwhile.
        var podcast = Cosmos.GetInstance().GetDocument(PodcastPage).transform;
        var presence = podcast.parent;
        podcast.SetParent(null, false);
        FileImportTools.PopulateTextAndImages(new[] { "play", "stop", "spectrum" }.Select(element =>
        {
            Image(podcast, "podcast_" + element);
            return (IInteractiveElement)new ImageParagraph { ImageId = "podcast_" + element, PodcastId = Podcast, PodcastElement = element };
        }).ToList(), podcast.gameObject, false);
        podcast.SetParent(presence, false);
        // The pages hold their buttons, as a saved scene does (the buttons' Start sets the same once a page shows).
        var document = podcast.GetComponent<Document>();
        (document._playClipButton, document._stopClipButton) = (podcast.GetComponentInChildren<PodcastPlayButton>(true), podcast.GetComponentInChildren<PodcastStopButton>(true));

        var tune = Cosmos.GetInstance().GetDocument(TunePage).transform;
        var play = Image(tune, "tune_play").AddComponent<PlayClipButton>();
        var stop = Image(tune, "tune_stop").AddComponent<StopClipButton>();
        play._musicClip = Persistent.BlankClip("tune", TuneSeconds);
        (play._stopButton, stop._startButton) = (stop, play);
        (tune.GetComponent<Document>()._playClipButton, tune.GetComponent<Document>()._stopClipButton) = (play, stop);
        Cosmos.GetInstance().GetDocument(LivePage)._backgroundMusic = Persistent.BlankClip("live", TuneSeconds);
    }

    static GameObject Image(Transform page, string name) => ReaderSetup.UI(name, page, 100, 100, typeof(Image)).gameObject;

    /// <summary>The spectrum's prefab: a visualizer over its bars, the first of them its template.</summary>
    static void Spectrum(GameObject prefab)
    {
        var visualizer = prefab.AddComponent<RectTransform>().gameObject.AddComponent<SpectrumVisualizer>();
        visualizer.BarsAmount = 4;
        for (int i = 0; i < visualizer.BarsAmount; i++) ReaderSetup.UI("bar" + (i + 1), prefab.transform, 10, 10, typeof(Image));
        visualizer.BarImage = prefab.GetComponentInChildren<Image>(true);
    }
}
