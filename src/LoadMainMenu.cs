/*
 * After waiting one frame, asks the shared MainMenuSceneLoader to activate the main menu scene,
 * then runs its wait coroutine on this object.
 */
using System.Collections;
using UnityEngine;

public class LoadMainMenu : MonoBehaviour {
    private IEnumerator Start() {
        yield return null;
        LoadAndActivateMainMenuScene();

    }

    private void LoadAndActivateMainMenuScene() {
        MainMenuSceneLoader.Instance.ActivateMainMenuScene();
        // This coroutine stops if this object is destroyed or its GameObject is deactivated.
        StartCoroutine(MainMenuSceneLoader.Instance.WaitForMainMenuSceneLoadedAndUpdated());
    }
}
