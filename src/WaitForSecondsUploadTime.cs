using UnityEngine;

/// <summary>
/// Waits the given seconds of scaled time, not counting the time in which UploadTimeDimension is
/// paused.
/// </summary>
public class WaitForSecondsUploadTime : CustomYieldInstruction
{
	private float _remainingSeconds;
	private float _lastTime;

	public WaitForSecondsUploadTime(float seconds)
	{
		_remainingSeconds = seconds;
		_lastTime = Time.time;
	}

	public override bool keepWaiting
	{
		get
		{
			if (!UploadTimeDimension.Pause)
				_remainingSeconds -= Time.time - _lastTime;
			_lastTime = Time.time;
			return _remainingSeconds > 0f;
		}
	}
}
