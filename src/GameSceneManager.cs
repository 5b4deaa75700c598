using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Names the game's scenes. All of them are loaded additively; the enum name is the scene name.
/// </summary>
public static class GameSceneManager
{
    public enum GameScenes
    {
        MainMenuLoader,
        MainMenu,
        Game,
        AptitueTest,
        Intro,
        Wishlist
    }

    public static string GetSceneName(GameScenes scene)
    {
        return scene.ToString();
    }

    /// <summary>
    /// Unloads an additively loaded scene.
    /// </summary>
    public static void UnloadScene(GameScenes scene)
    {
        SceneManager.UnloadSceneAsync(GetSceneName(scene));
    }

    /// <summary>
    /// Whether the scene is part of this build (the wishlist scene is optional).
    /// </summary>
    public static bool HasScene(GameScenes scene)
    {
        return Application.CanStreamedLevelBeLoaded(GetSceneName(scene));
    }
}
