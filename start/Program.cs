using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the player would: loads the first scene and runs the player loop, reading the player's
/// input as typed commands (see README).
/// </summary>
public static class Program
{
    /// <summary>The first argument, if any, is the game scene's language (en, de).</summary>
    public static void Main(string[] args)
    {
        Setup(AppContext.BaseDirectory, args.Length > 0 ? Enum.Parse<GameLanguage.Type>(args[0], true) : GameLanguage.Type.En);
        Host.LoadFirstScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenuLoader));
        Host.RunSeconds(2f);
        Commands.Run(Console.In, Console.Out);
    }

    /// <summary>The machine's part: folders for the game's data and saves, and the scenes.</summary>
    public static void Setup(string runFolder, GameLanguage.Type language = GameLanguage.Type.En)
    {
        GameScene.Language = language;
        var home = Environment.GetEnvironmentVariable("HOME");
        if (string.IsNullOrEmpty(home)) Environment.SetEnvironmentVariable("HOME", home = runFolder);
        Directory.CreateDirectory(Path.Combine(home, "Documents"));
        Application.RootFolder = Path.Combine(runFolder, "run");
        Host.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Scenes.Register();
    }
}
