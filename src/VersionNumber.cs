/*
 * Puts the running assembly's version into an assigned label, with a marker in exhibition mode.
 * Without a label it sets ShowVersionInformation, removing this component after 20 seconds when
 * that option is on, and places a rect near the screen's bottom-left corner.
 */
using UnityEngine;
using System;
using System.Reflection;
using TMPro;

public class VersionNumber : MonoBehaviour {

    public bool ShowVersionInformation = false;
    public bool ShowVersionDuringTheFirst20Seconds = true;
    string version;
    Rect position = new Rect(0, 0, 100, 20);

    public TextMeshProUGUI _versionLabel;

    public string Version {
        get {
            if (version == null) {
                // Read once from the executing assembly's name and cached.
                version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            return version;
        }
    }

    void Start() {
        if (_versionLabel != null) {
            string versionMessage = "OrwellOS_office v." + Version;
            if (GameConfiguration.IsExhibitionMode()) {
                versionMessage += " (Exhibition Mode)";
            }
            _versionLabel.text = versionMessage;
        } else {
            if (ShowVersionDuringTheFirst20Seconds) {
                ShowVersionInformation = true;
                // Destroys only this component after 20 seconds, not its GameObject.
                Destroy(this, 20);
            }
            position.x = 10;
            position.y = (Screen.height - position.height) - 10;
        }
    }
}
