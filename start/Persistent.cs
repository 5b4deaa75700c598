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
    const int MusicPieces = 19, IgnoranceAtmos = 7;

    public static void Build()
    {
        new GameObject("SaveGameManager", typeof(SaveGameManager));
        new GameObject("SaveGameChanges", typeof(SaveGameChanges));
        new GameObject("AudioPlayer", typeof(AudioSource), typeof(AudioPlayer));

        var atmo = new GameObject("AtmoController").AddComponent<AtmoController>();
        Host.FillReferences(atmo);
        atmo._voiceOverMixer = new AudioMixer();
        atmo._musicClipsStingerAndAtmos = Enumerable.Range(0, MusicPieces).Select(i => BlankClip("music" + i, 30)).ToArray();
        atmo._atmoRestartTimings = Enumerable.Repeat(60f, MusicPieces).ToArray();
        atmo._atmoLayers = Enumerable.Range(0, IgnoranceAtmos).Select(i =>
        {
            var layers = new AtmoController.AudioClipCollection();
            FlowBuilder.Set(layers, "_audioClips", new[] { BlankClip("atmo" + i, 60) });
            return layers;
        }).ToArray();

        // The popup sits two levels below the root that it keeps across scenes.
        var popUpRoot = new GameObject("PopUp", typeof(Canvas));
        var popUp = new GameObject("MenuPopUp").AddComponent<MenuPopUp>();
        popUp.transform.SetParent(new GameObject("Window").transform, false);
        popUp.transform.parent.SetParent(popUpRoot.transform, false);
        Host.FillReferences(popUp);
        popUp.YesButton.gameObject.AddComponent<Image>();
        popUp.NoButton.gameObject.AddComponent<Image>();
    }

    public static AudioClip BlankClip(string name, int seconds) => AudioClip.Create(name, 44100 * seconds, 1, 44100, false);
}
