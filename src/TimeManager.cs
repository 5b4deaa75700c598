using UnityEngine;

/// <summary>
/// Pauses and resumes the game's own time dimensions by counting the pause requests on them; a
/// dimension runs again once every request is resumed.
/// </summary>
public static class TimeManager
{
	public enum TimeType
	{
		UploadTime,
		VoiceOverTime
	}

	public static void Pause(TimeType type)
	{
		if (type == TimeType.UploadTime)
			UploadTimeDimension.PauseRequestCount++;
		else
			VoiceOverTimeDimension.PauseRequestCount++;
	}

	/// <summary>
	/// A resume without an open request leaves the count at 0, so it does not cancel a later pause.
	/// </summary>
	public static void Resume(TimeType type)
	{
		if (type == TimeType.UploadTime)
			UploadTimeDimension.PauseRequestCount = Mathf.Max(0, UploadTimeDimension.PauseRequestCount - 1);
		else
			VoiceOverTimeDimension.PauseRequestCount = Mathf.Max(0, VoiceOverTimeDimension.PauseRequestCount - 1);
	}
}
