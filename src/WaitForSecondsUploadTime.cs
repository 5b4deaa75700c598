/// <summary>
/// Waits the given seconds of scaled time, not counting the time in which UploadTimeDimension is
/// paused.
/// </summary>
public class WaitForSecondsUploadTime : WaitForSecondsOfTimeDimension
{
	public WaitForSecondsUploadTime(float seconds) : base(seconds) { }

	protected override bool Paused => UploadTimeDimension.Pause;
}
