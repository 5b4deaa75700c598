using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's input and a text view of the screen, as typed commands: show, click, type, drag, key, wait, quit.
/// </summary>
public static class Commands
{
    public static void Run(TextReader input, TextWriter output)
    {
        output.WriteLine("Type a command: show | wait <seconds> | quit");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "quit": return;
                case "show": Show(output); break;
                case "wait": Host.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
    }

    static void Show(TextWriter output)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            var scene = SceneManager.GetSceneAt(i);
            output.WriteLine("scene " + scene.name + (scene == SceneManager.GetActiveScene() ? " (active)" : ""));
            foreach (var root in scene.GetRootGameObjects().Where(r => r.activeInHierarchy)) Show(output, root.transform, "  ");
        }
    }

    static void Show(TextWriter output, Transform t, string indent)
    {
        output.WriteLine(indent + t.name);
        foreach (Transform child in t) if (child.gameObject.activeSelf) Show(output, child, indent + "  ");
    }
}
