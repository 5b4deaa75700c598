using UnityEngine;

/// <summary>
/// The wishlist screen shown when quitting; a player who opted out of it quits straight away.
/// </summary>
public static class WishlistScreenManager
{
    private static readonly string OPTED_OUT_KEY_PLAYER_PREFS = "WishlistScreenOptedOut";

    public static bool IsWhistlistScreenOptedOut()
    {
        return PlayerPrefs.GetInt(OPTED_OUT_KEY_PLAYER_PREFS) == 1;
    }
}
