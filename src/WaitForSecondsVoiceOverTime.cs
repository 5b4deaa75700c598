/// <summary>
/// Waits the given seconds of scaled time, not counting the time in which VoiceOverTimeDimension
/// is paused.
/// </summary>
public class WaitForSecondsVoiceOverTime : WaitForSecondsOfTimeDimension
{
	public WaitForSecondsVoiceOverTime(float seconds) : base(seconds) { }

	protected override bool Paused => VoiceOverTimeDimension.Pause;
}
