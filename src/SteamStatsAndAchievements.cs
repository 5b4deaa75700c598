using UnityEngine;

/// <summary>
/// Steam achievements and the stat of registered profiles. Without Steam nothing is read or sent: the count
/// is 0, no achievement counts as accomplished and unlocking does nothing.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour
{
    public enum Achievement
    {
        ACH_IGN_SYNTHESIS,
        ACH_IGN_REPULSED
    }

    private const string STAT_REGISTERED_PROFILES = "STAT_REGISTERED_PROFILES";

    private static SteamStatsAndAchievements _instance;

    /// <summary>
    /// Awake sets the instance. Callers use it unchecked, so without one in the loaded scenes a persistent one
    /// is made.
    /// </summary>
    public static SteamStatsAndAchievements Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SteamStatsAndAchievements>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject("SteamStatsAndAchievements");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SteamStatsAndAchievements>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        if (SteamManager.Initialized)
        {
            // The global total arrives later; until then GetTotalRegisteredProfilesAmount gives 0.
            Steamworks.SteamUserStats.RequestGlobalStats(0);
        }
    }

    /// <summary>
    /// How many profiles all players have registered so far; 0 when unknown.
    /// </summary>
    public int GetTotalRegisteredProfilesAmount()
    {
        long total = 0;
        if (SteamManager.Initialized)
        {
            Steamworks.SteamUserStats.GetGlobalStat(STAT_REGISTERED_PROFILES, out total);
        }
        return (int)total;
    }

    public void IncrementRegisteredProfileAmount()
    {
        if (!SteamManager.Initialized) return;

        int amount;
        if (Steamworks.SteamUserStats.GetStat(STAT_REGISTERED_PROFILES, out amount))
        {
            Steamworks.SteamUserStats.SetStat(STAT_REGISTERED_PROFILES, amount + 1);
            Steamworks.SteamUserStats.StoreStats();
        }
    }

    public bool IsAchievementAccomplished(Achievement achievement)
    {
        bool achieved = false;
        if (SteamManager.Initialized)
        {
            Steamworks.SteamUserStats.GetAchievement(achievement.ToString(), out achieved);
        }
        return achieved;
    }

    public void UnlockAchievement(Achievement achievement)
    {
        if (!SteamManager.Initialized) return;

        if (Steamworks.SteamUserStats.SetAchievement(achievement.ToString()))
        {
            Steamworks.SteamUserStats.StoreStats();
        }
    }
}
