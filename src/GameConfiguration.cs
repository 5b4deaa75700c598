/// <summary>
/// Settings of the build. Exhibition builds define EXHIBITION_MODE: profile creation starts by
/// itself, the recruiter choice is skipped and the settings and quit buttons stay hidden.
/// </summary>
public static class GameConfiguration
{
    public static bool IsExhibitionMode()
    {
#if EXHIBITION_MODE
        return true;
#else
        return false;
#endif
    }
}
