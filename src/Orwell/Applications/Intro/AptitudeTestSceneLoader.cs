using UnityEngine.SceneManagement;

namespace Orwell.Applications.Intro
{
    /// <summary>
    /// Loads the aptitude test scene in the background; its objects start as soon as it is loaded.
    /// Loaded additively, the main menu stays on screen around the test.
    /// </summary>
    public static class AptitudeTestSceneLoader
    {
        public static void LoadAptitudeTestScene(bool single)
        {
            SceneManager.LoadSceneAsync(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.AptitueTest),
                single ? LoadSceneMode.Single : LoadSceneMode.Additive);
        }
    }
}
