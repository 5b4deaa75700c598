using UnityEngine;

/// <summary>
/// The Reader app in the game scene, and the websites, persons and data chunks it shows.
/// </summary>
public static class ReaderSetup
{
    public static void Build(Transform desktop)
    {
    }
}
