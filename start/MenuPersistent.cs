using System.Linq;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;
using static MenuScenes;

/// <summary>
/// The objects of the first scene that live across scenes (kept by their own Awake): saves, sounds, music and the
/// shared yes/no popup.
/// </summary>
public static class MenuPersistent
{
    public static void Build()
    {
        new GameObject("SaveGameManager", typeof(SaveGameManager), typeof(SaveGameChanges)).GetComponent<SaveGameManager>().LoadSaveGameOnStart = false;
        new GameObject("AudioPlayer", typeof(AudioSource), typeof(AudioPlayer));
        var atmo = new GameObject("AtmoController").AddComponent<AtmoController>();
        Host.FillReferences(atmo);
        atmo._voiceOverMixer = new UnityEngine.Audio.AudioMixer();
        PopUp();
    }

    /// <summary>The popup sits two levels below its root (its Awake keeps that root); hidden until shown.</summary>
    static void PopUp()
    {
        var popUp = Ui("MenuPopUp", Ui("Canvas", Ui("PopUp").transform).transform).AddComponent<MenuPopUp>();
        Host.FillReferences(popUp);
        foreach (var child in popUp.transform.Cast<Transform>().ToList())
            if (child != popUp.Background.transform && child != popUp.ElementsParent.transform) child.SetParent(popUp.ElementsParent.transform, false);
        foreach (var button in new[] { popUp.YesButton, popUp.NoButton }) button.gameObject.AddComponent<Image>();
        popUp.YesButtonLabel.transform.SetParent(popUp.YesButton.transform, false);
        popUp.NoButtonLabel.transform.SetParent(popUp.NoButton.transform, false);
        popUp.Background.gameObject.SetActive(false);
        popUp.ElementsParent.gameObject.SetActive(false);
    }
}
