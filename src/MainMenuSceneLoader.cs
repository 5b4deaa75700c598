using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Main menu scene loader.
/// Allows us to preload the main menu scene (async) so the StartScreen can display without any lag.
/// This object stays cross-scene allowing us to use it anywhere in the game to activate the main menu.
/// </summary>
public class MainMenuSceneLoader : MonoBehaviour
{
    /// <summary>
    /// Gets the instance of this manager - in case we need it.
    /// </summary>
    /// <value>The instance.</value>
    public static MainMenuSceneLoader Instance { get; private set; }

    /// <summary>
    /// Gets or sets the loading main menu scene operation - used to activate the main menu (or wait for it to complete in case it's not yet done)
    /// </summary>
    /// <value>The loading main menu scene operation.</value>
    public static AsyncOperation LoadingMainMenuSceneOperation { get; private set; }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Only the first loader survives scene loads; later copies destroy themselves.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // This runs for duplicates too, so any Awake clears an operation started earlier.
        LoadingMainMenuSceneOperation = null;
    }

    /// <summary>
    /// Activates the main menu scene by allowing the operation to complete
    /// </summary>
    public void ActivateMainMenuScene()
    {
        // When no preload is pending (none was started, or the last one has finished, as on the way
        // back from the game) the scene is loaded here, so the activation below always has an
        // operation to release.
        if (LoadingMainMenuSceneOperation == null || LoadingMainMenuSceneOperation.isDone)
        {
            // manual load (start screen may be faster than main menu scene load.)
            LoadMainMenuScene();
        }

        StartCoroutine(ActivateSceneAfterDelay());
    }

    /// <summary>
    /// Loads the main menu scene.
    /// </summary>
    public static void LoadMainMenuScene()
    {
        Debug.Log("Began loading main menu scene! Any lag you are experiencing occurs only in editor mode!");

        LoadingMainMenuSceneOperation = SceneManager.LoadSceneAsync(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenu),
                                                                                                LoadSceneMode.Additive);
        // The async load stops short of activation until ActivateSceneAfterDelay sets this to
        // true; isDone stays false until then.
        LoadingMainMenuSceneOperation.allowSceneActivation = false;
    }

    private IEnumerator ActivateSceneAfterDelay()
    {
        // prevent scene from flickering in 
        yield return new WaitForSeconds(0.3f);

        // allow scene to actually load now
        LoadingMainMenuSceneOperation.allowSceneActivation = true;
    }

    /// <summary>
    /// Actives the main menu scene. Must be done after preloading.
    /// We  ('unload' Main Menu Loader and 'active' MainMenu Scene).
    /// </summary>
    public  IEnumerator WaitForMainMenuSceneLoadedAndUpdated()
    {
        // wait for scene loaded
        while (!LoadingMainMenuSceneOperation.isDone)
        {
            // Polls once per frame until activation and loading have both finished.
            yield return null;
        }

        // store currently loaded scene..
        var unloadScene = SceneManager.GetActiveScene().name;

        {
            // setting scene to active will make sure we can see the world again.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenu)));
        }

        // unload the scene we came from ('MainMenuLoader' or 'Game')
        if (unloadScene == GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenuLoader))
        {
            // The main menu was loaded additively, so the previous scene has to be unloaded
            // explicitly or both stay loaded.
            GameSceneManager.UnloadScene(GameSceneManager.GameScenes.MainMenuLoader);
        }
        else if (unloadScene == GameSceneManager.GetSceneName(GameSceneManager.GameScenes.Game))
        {
            GameSceneManager.UnloadScene(GameSceneManager.GameScenes.Game);
        }
        else
        {
            Debug.LogError("no scene found to unload.");
        }
    }
}
