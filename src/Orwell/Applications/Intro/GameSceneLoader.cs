using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Orwell.Applications.Intro
{
    /// <summary>
    /// Loads the intro or the game scene additively from the main menu when it is to be shown. The
    /// operations stay readable, so callers can wait for a scene to finish loading. Each main menu
    /// has its own loader and starts without operations.
    /// </summary>
    public class GameSceneLoader : MonoBehaviour
    {
        public static GameSceneLoader Instance { get; private set; }

        public static AsyncOperation LoadingIntroSceneOperation { get; private set; }

        public static AsyncOperation LoadingGameSceneOperation { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }

            LoadingIntroSceneOperation = null;
            LoadingGameSceneOperation = null;
        }

        public void ActivateIntroScene()
        {
            if (LoadingIntroSceneOperation == null)
            {
                LoadingIntroSceneOperation = LoadScene(GameSceneManager.GameScenes.Intro);
            }

            LoadingIntroSceneOperation.allowSceneActivation = true;
        }

        public void ActivateGameScene()
        {
            if (LoadingGameSceneOperation == null)
            {
                LoadingGameSceneOperation = LoadScene(GameSceneManager.GameScenes.Game);
            }

            LoadingGameSceneOperation.allowSceneActivation = true;
        }

        /// <summary>
        /// Once the intro is loaded it becomes the active scene. The main menu stays loaded: the
        /// log-in that follows the intro runs from it and unloads the intro, then the menu.
        /// </summary>
        public IEnumerator WaitForIntroSceneLoadedAndUpdated()
        {
            while (!LoadingIntroSceneOperation.isDone)
            {
                yield return null;
            }

            SceneManager.SetActiveScene(SceneManager.GetSceneByName(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.Intro)));
        }

        private static AsyncOperation LoadScene(GameSceneManager.GameScenes scene)
        {
            return SceneManager.LoadSceneAsync(GameSceneManager.GetSceneName(scene), LoadSceneMode.Additive);
        }
    }
}
