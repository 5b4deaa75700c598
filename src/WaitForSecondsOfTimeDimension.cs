using UnityEngine;

/// <summary>
/// Waits the given seconds of scaled time, not counting the time in which its time dimension is
/// paused.
/// </summary>
public abstract class WaitForSecondsOfTimeDimension : CustomYieldInstruction
{
	private float _remainingSeconds;
	private float _lastTime;

	protected WaitForSecondsOfTimeDimension(float seconds)
	{
		_remainingSeconds = seconds;
		_lastTime = Time.time;
	}

	protected abstract bool Paused { get; }

	public override bool keepWaiting
	{
		get
		{
			if (!Paused)
				_remainingSeconds -= Time.time - _lastTime;
			_lastTime = Time.time;
			return _remainingSeconds > 0f;
		}
	}
}
