/// <summary>
/// The time in which voice-over lines are timed; it stands still while a pause request is open
/// (see TimeManager).
/// </summary>
public static class VoiceOverTimeDimension
{
	public static int PauseRequestCount { get; set; }

	public static bool Pause
	{
		get { return PauseRequestCount > 0; }
	}
}
