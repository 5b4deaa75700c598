using UnityEngine;

/// <summary>
/// The engine's part of the game's scenes: each scene is registered as code that creates its root objects with
/// the game's components and sets the references a saved scene would hold.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenuLoader), MenuScenes.MainMenuLoader);
        Host.RegisterScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenu), MenuScenes.MainMenu);
        Host.RegisterScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.AptitueTest), MenuScenes.AptitudeTest);
        Host.RegisterScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.Intro), MenuScenes.Intro);
        Host.RegisterScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.Game), GameScene.Build);
    }
}
