using UnityEngine;

/// <summary>
/// The engine's part of the game's scenes: each scene is registered as code that creates its root objects with
/// the game's components and sets the references a saved scene would hold.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenuLoader), MainMenuLoader);
        Host.RegisterScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenu), MainMenu);
    }

    static void MainMenuLoader()
    {
        new GameObject("MainMenuSceneLoader", typeof(MainMenuSceneLoader));
        new GameObject("LoadMainMenu", typeof(LoadMainMenu));
    }

    static void MainMenu()
    {
        new GameObject("MainMenu");
    }
}
