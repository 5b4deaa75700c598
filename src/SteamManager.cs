/// <summary>
/// The game's access to Steam. This build does not start the Steam API, so Initialized stays false and every
/// caller takes its path without Steam: local saves only, no cloud files, no stats or achievements.
/// </summary>
public static class SteamManager
{
    /// <summary>
    /// App id that new save games are tagged with: the one of the product this build makes.
    /// </summary>
    public static readonly uint APP_ID_FULL_GAME = ProductManager.CurrentProduct.AppID;

    /// <summary>
    /// No demo is built from this code, so no save game carries this id.
    /// </summary>
    public const uint APP_ID_DEMO = uint.MaxValue;

    public static bool Initialized
    {
        get { return false; }
    }
}
