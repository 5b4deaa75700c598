using UnityEngine;

/// <summary>
/// Waits the given seconds of scaled time, not counting the time in which VoiceOverTimeDimension
/// is paused.
/// </summary>
public class WaitForSecondsVoiceOverTime : CustomYieldInstruction
{
	private float _remainingSeconds;
	private float _lastTime;

	public WaitForSecondsVoiceOverTime(float seconds)
	{
		_remainingSeconds = seconds;
		_lastTime = Time.time;
	}

	public override bool keepWaiting
	{
		get
		{
			if (!VoiceOverTimeDimension.Pause)
				_remainingSeconds -= Time.time - _lastTime;
			_lastTime = Time.time;
			return _remainingSeconds > 0f;
		}
	}
}
