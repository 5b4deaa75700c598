using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The phase the game is in; it lives in the main menu scene. ProfileManager starts the aptitude
/// test phase, and the phase ends by itself when the aptitude test scene is unloaded (test finished
/// or cancelled), so that saving works again.
/// </summary>
public class GamePhaseManager : MonoBehaviour
{
    public enum Phase
    {
        None,
        AptitudeTest
    }

    public static GamePhaseManager Instance { get; private set; }

    public static Phase CurrentPhase { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        SceneManager.sceneUnloaded += OnSceneUnloaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneUnloaded -= OnSceneUnloaded;
    }

    public void SetPhase(Phase phase)
    {
        CurrentPhase = phase;
    }

    private void OnSceneUnloaded(Scene scene)
    {
        if (scene.name == GameSceneManager.GetSceneName(GameSceneManager.GameScenes.AptitueTest))
        {
            SetPhase(Phase.None);
        }
    }
}
