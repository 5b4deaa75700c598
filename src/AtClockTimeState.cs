using System;
using Orwell.Saving;

/// <summary>
/// Waits until the in-game clock reaches a time: a time of day, or a time span from the moment the
/// state was executed. That moment is saved, and taken from the savegame while loading.
/// </summary>
public class AtClockTimeState : FlowState
{
	public enum Mode
	{
		AtClockTime,
		InTimeFromNow
	}

	public int Hours;
	public int Minutes;
	public Mode TimeMode;

	private TimeSpan _targetTime;

	public override void Execute()
	{
		base.Execute();
		_targetTime = new TimeSpan(Hours, Minutes, 0);
		if (TimeMode == Mode.InTimeFromNow)
		{
			SaveGameManager saveGameManager = SaveGameManager.Instance;
			int hour;
			int minute;
			if (saveGameManager.UpdatingGameFromSaveGame)
			{
				hour = saveGameManager.GetAtClockTimeExecutionHour(_objectId);
				minute = saveGameManager.GetAtClockTimeExecutionMinute(_objectId);
			}
			else
			{
				DateTime now = TimeTool.Instance.GetCurrentTime();
				hour = now.Hour;
				minute = now.Minute;
				saveGameManager.SetAtClockExecutionTime(_objectId, hour, minute);
			}
			_targetTime += new TimeSpan(hour, minute, 0);
		}
	}

	protected override bool EvaluateConditions()
	{
		return TimeTool.Instance.GetCurrentTime().TimeOfDay >= _targetTime;
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
