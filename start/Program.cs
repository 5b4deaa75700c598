using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the player would: loads the first scene and runs the player loop, reading the player's
/// input as typed commands (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Setup(AppContext.BaseDirectory);
        Host.LoadFirstScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenuLoader));
        Host.RunSeconds(2f);
        Commands.Run(Console.In, Console.Out);
    }

    /// <summary>The machine's part: folders for the game's data and saves, and the scenes.</summary>
    public static void Setup(string runFolder)
    {
        var home = Environment.GetEnvironmentVariable("HOME");
        if (string.IsNullOrEmpty(home)) Environment.SetEnvironmentVariable("HOME", home = runFolder);
        Directory.CreateDirectory(Path.Combine(home, "Documents"));
        Application.RootFolder = Path.Combine(runFolder, "run");
        Host.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Scenes.Register();
    }
}
