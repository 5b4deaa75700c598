/// <summary>
/// Keys of localized texts (SmartLocalization).
/// </summary>
public static class LocaKeys
{
    public const string PROFILER_UNKNOWN_PERSON = "PROFILER_UNKNOWN_PERSON";
}
