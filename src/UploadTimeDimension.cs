/// <summary>
/// The time in which uploads, the clock and the influencer graph run; it stands still while a
/// pause request is open (see TimeManager).
/// </summary>
public static class UploadTimeDimension
{
	public static int PauseRequestCount { get; set; }

	public static bool Pause
	{
		get { return PauseRequestCount > 0; }
	}
}
