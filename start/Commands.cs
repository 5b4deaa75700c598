/*
 * Drives the running game from typed lines and writes what it shows back as text. Run reads a
 * line, splits it into words and passes them to Execute. Execute finds objects by hierarchy path
 * and sends clicks, drags, key presses or typed text. After each input, Settle lets the game run
 * for SettleTime so the screen reacts before the next line. A line with a bad number, unknown key
 * or missing object prints "?" and the line, and reading goes on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's input and a text view of the screen, as typed commands (see README).
/// </summary>
public static class Commands
{
    /// <summary>
    /// Seconds of game time run after every input, so its effects show in the next "show".
    /// </summary>
    const float SettleTime = 0.5f;

    public static void Run(TextReader input, TextWriter output)
    {
        output.WriteLine("commands: show | click <path> [words] | type <path> <text> | drag <path> <path> [words] | key <KeyCode> | wait <seconds> | quit");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // At most three words, so the last keeps its spaces: "click Menu/Start Play now" gives
            // "click", "Menu/Start" and "Play now".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") return;
            // Only index, format and argument errors become "?"; any other exception leaves Run.
            try { output.WriteLine(Execute(words, output)); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) { output.WriteLine("? " + line); }
        }
    }

    static string Execute(string[] words, TextWriter output)
    {
        switch (words[0])
        {
            case "show": Show(output); return "";
            case "wait": Host.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Host.RunSeconds(SettleTime);
                return "";
            case "click":
                var target = Find(words[1]);
                // With words given, At moves the target to the text object showing them and aims
                // at their middle.
                var at = words.Length > 2 ? At(ref target, words[2]) : Centre(target);
                return Settle(EventSystem.Click(target, at));
            case "type":
                var field = Find(words[1]).GetComponent<TMP_InputField>();
                if (field == null) return "no input field at " + words[1];
                field.text = words.Length > 2 ? words[2] : "";
                return Settle(true);
            case "drag":
                // Run's split left "B Some words" in words[2] for "drag A B Some words"; joining
                // and splitting again gives A, B and "Some words".
                var parts = string.Join(" ", words[1..]).Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                GameObject from = Find(parts[0]), to = Find(parts[1]);
                var start = parts.Length > 2 ? At(ref from, parts[2]) : Centre(from);
                // The pointer position is set to the drop target's centre before the drag is sent.
                Input.mousePosition = Centre(to);
                return Settle(EventSystem.Drag(from, start, to, Centre(to)));
        }
        return "unknown command: " + words[0];
    }

    static string Settle(bool delivered)
    {
        // Runs even when nothing was delivered, so every input command takes the same game time.
        Host.RunSeconds(SettleTime);
        return delivered ? "" : "no input: the event system is off";
    }

    /// <summary>
    /// A missing path throws ArgumentException, which Run reports as "?".
    /// </summary>
    static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException(path);

    /// <summary>
    /// For UI objects, the rect's centre in world space; otherwise the transform's position,
    /// without z.
    /// </summary>
    static Vector2 Centre(GameObject go) =>
        go.transform is RectTransform rt ? (Vector2)rt.TransformPoint(rt.rect.center) : (Vector2)go.transform.position;

    // The first text at or under the object that shows these words (a link or a chunk in a paragraph), and their middle.
    static Vector2 At(ref GameObject go, string shown)
    {
        foreach (var text in go.GetComponentsInChildren<TMP_Text>())
        {
            var chars = text.textInfo.characterInfo;
            // Joins the per-character infos into one string, so a match index is also an index
            // into chars.
            int i = new string(chars.Select(c => c.character).ToArray()).IndexOf(shown, StringComparison.Ordinal);
            if (i < 0) continue;
            // Middle character: "the blog" (8 characters) found at 40 gives character 44.
            var c = chars[i + shown.Length / 2];
            go = text.gameObject;
            return text.transform.TransformPoint((c.bottomLeft + c.topRight) * 0.5f);
        }
        throw new ArgumentException(shown);
    }

    static void Show(TextWriter output)
    {
        // The objects kept across scenes (DontDestroyOnLoad) show as one more scene, as in the engine's hierarchy.
        var kept = MainMenuSceneLoader.Instance != null ? MainMenuSceneLoader.Instance.gameObject.scene : default;
        // One pass more than sceneCount; the last pass shows the kept scene, which is skipped when
        // no loader exists (default scene, not valid).
        for (int i = 0; i <= SceneManager.sceneCount; i++)
        {
            var scene = i < SceneManager.sceneCount ? SceneManager.GetSceneAt(i) : kept;
            if (!scene.IsValid()) continue;
            output.WriteLine("scene " + scene.name + (scene == SceneManager.GetActiveScene() ? " (active)" : ""));
            foreach (var root in scene.GetRootGameObjects().Where(r => r.activeInHierarchy)) Show(output, root.transform, "  ");
        }
    }

    static void Show(TextWriter output, Transform t, string indent)
    {
        // The first text found: TMP text, then legacy Text, then input field.
        var text = t.GetComponent<TMP_Text>()?.text ?? t.GetComponent<Text>()?.text ?? t.GetComponent<TMP_InputField>()?.text;
        var toggle = t.GetComponent<Toggle>();
        var slider = t.GetComponent<Slider>();
        var audio = t.GetComponent<AudioSource>();
        var sprite = t.GetComponent<Image>()?.sprite;
        output.WriteLine(indent + t.name + (text != null ? ": \"" + text.Replace("\n", "\\n") + "\"" : "")
            + (t.GetComponent<Button>() != null ? " [button]" : "") + (toggle != null ? " [toggle " + (toggle.isOn ? "on]" : "off]") : "")
            + (slider != null ? " [slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "]" : "") + (sprite != null ? " [image " + sprite.name + "]" : "")
            + (audio != null && audio.isPlaying ? " [plays " + (audio.clip?.name ?? "a sound") + ", volume " + audio.volume.ToString("0.##", CultureInfo.InvariantCulture) + "]" : ""));
        // Children use activeSelf: their parent is already known to be shown.
        foreach (Transform child in t) if (child.gameObject.activeSelf) Show(output, child, indent + "  ");
    }
}
