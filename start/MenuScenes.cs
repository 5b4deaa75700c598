using UnityEngine;

/// <summary>
/// The first scene (with the objects that live across scenes), the main menu, the aptitude test and the intro.
/// </summary>
public static class MenuScenes
{
    public static void MainMenuLoader()
    {
        Persistent.Build();
        new GameObject("MainMenuSceneLoader", typeof(MainMenuSceneLoader));
        new GameObject("LoadMainMenu", typeof(LoadMainMenu));
    }

    public static void MainMenu()
    {
        new GameObject("MainMenu");
    }

    public static void AptitudeTest()
    {
        new GameObject("AptitudeTest");
    }

    public static void Intro()
    {
        new GameObject("Intro");
    }
}
