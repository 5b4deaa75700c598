using UnityEngine;

/// <summary>
/// The game scene: the desktop with its apps and tools, the world registry and the story flow of each day.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        var desktop = new GameObject("Desktop");
        ReaderSetup.Build(desktop.transform);
        AppsSetup.Build(desktop.transform);
    }
}
