/*
 * Builds the objects kept across scenes in one call to Build. It creates the save objects, then
 * fills every public AudioClip field of AudioPlayer by reflection, then gives the atmosphere
 * controller its music, restart timings and atmosphere layers, and last builds the popup. Every
 * clip comes from BlankClip, so all lengths are given in seconds at 44.1 kHz.
 */
using System.Linq;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The objects that live across scenes (each keeps itself with DontDestroyOnLoad): saves, sounds and music,
/// and the shared yes/no popup. They are created in the first scene.
/// </summary>
public static class Persistent
{
    /// <summary>
    /// The music clips and their restart timings are both MusicPieces long, so index i of one
    /// matches index i of the other.
    /// </summary>
    const int MusicPieces = 19, AtmoLayerSets = 7;

    public static void Build()
    {
        new GameObject("SaveGameManager", typeof(SaveGameManager));
        new GameObject("SaveGameChanges", typeof(SaveGameChanges));
        var sounds = new GameObject("AudioPlayer", typeof(AudioSource)).AddComponent<AudioPlayer>();
        // Each clip is named after its field and lasts one second.
        foreach (var clipField in typeof(AudioPlayer).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            clipField.SetValue(sounds, BlankClip(clipField.Name, 1));

        var atmo = new GameObject("AtmoController").AddComponent<AtmoController>();
        Host.FillReferences(atmo);
        atmo._voiceOverMixer = new AudioMixer();
        // There are 19 clips of 30 seconds each, named music0 to music18.
        atmo._musicClipsStingerAndAtmos = Enumerable.Range(0, MusicPieces).Select(i => BlankClip("music" + i, 30)).ToArray();
        atmo._atmoRestartTimings = Enumerable.Repeat(60f, MusicPieces).ToArray();
        // There are seven layer sets, each holding a single 60-second clip named atmo0 to atmo6.
        atmo._atmoLayers = Enumerable.Range(0, AtmoLayerSets).Select(i =>
        {
            var layers = new AtmoController.AudioClipCollection();
            FlowBuilder.Set(layers, "_audioClips", new[] { BlankClip("atmo" + i, 60) });
            return layers;
        }).ToArray();

        PopUp();
    }

    /// <summary>The popup sits two levels below the root that it keeps across scenes; hidden until shown.</summary>
    static void PopUp()
    {
        var popUpRoot = new GameObject("PopUp", typeof(Canvas));
        var popUp = new GameObject("MenuPopUp", typeof(RectTransform)).AddComponent<MenuPopUp>();
        popUp.transform.SetParent(new GameObject("Window").transform, false);
        popUp.transform.parent.SetParent(popUpRoot.transform, false);
        Host.FillReferences(popUp);
        // The children are copied to a list first because re-parenting while enumerating the
        // transform would change the enumeration. Every direct child except Background and
        // ElementsParent ends up under ElementsParent.
        foreach (var child in popUp.transform.Cast<Transform>().ToList())
            if (child != popUp.Background.transform && child != popUp.ElementsParent.transform) child.SetParent(popUp.ElementsParent.transform, false);
        popUp.YesButton.gameObject.AddComponent<Image>();
        popUp.NoButton.gameObject.AddComponent<Image>();
        popUp.YesButtonLabel.transform.SetParent(popUp.YesButton.transform, false);
        popUp.NoButtonLabel.transform.SetParent(popUp.NoButton.transform, false);
        // Both objects are hidden here, so nothing of the popup shows until it is opened.
        popUp.Background.gameObject.SetActive(false);
        popUp.ElementsParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// The clip is mono, 44100 Hz and not streamed, so its sample count is 44100 times the seconds:
    /// 30 seconds gives 1,323,000 samples. The int product overflows above 48,695 seconds.
    /// </summary>
    public static AudioClip BlankClip(string name, int seconds) => AudioClip.Create(name, 44100 * seconds, 1, 44100, false);
}
