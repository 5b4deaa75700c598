/// <summary>
/// The game's access to Steam: initialised only when the Steam API starts. Without it every caller takes its path
/// without Steam: local saves only, no cloud files, no stats or achievements.
/// </summary>
public static class SteamManager
{
    /// <summary>
    /// App id that new save games are tagged with: the one of the product this build makes.
    /// </summary>
    public static readonly uint APP_ID_FULL_GAME = ProductManager.CurrentProduct.AppID;

    /// <summary>
    /// No demo is built from this code: Steam's invalid app id (0), which no product of this code has.
    /// </summary>
    public const uint APP_ID_DEMO = 0;

    /// <summary>
    /// Whether the Steam API started; it is asked once, at the first use.
    /// </summary>
    public static bool Initialized { get; } = Steamworks.SteamAPI.Init();
}
