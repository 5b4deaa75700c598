using Orwell.Saving;

/// <summary>
/// Holds the flow for a number of seconds, until the FlowEventManager ends the wait; no delay
/// while loading. A delay executed while loading that the savegame does not hold as met waits
/// its time again once loading has ended.
/// </summary>
public class DelayState : FlowEventWaitingState
{
	public float Seconds;

	private bool _executedWhileLoading;

	public override void Execute()
	{
		base.Execute();
		_executedWhileLoading = SaveGameManager.Instance.UpdatingGameFromSaveGame;
		FlowEventManager.GetInstance().DelayForSeconds(this, Seconds);
	}

	protected override bool EvaluateConditions()
	{
		// Only the live flow asks this of a delay executed while loading: one that the savegame holds
		// as met was advanced from the savegame.
		if (_executedWhileLoading && !SaveGameManager.Instance.UpdatingGameFromSaveGame)
		{
			_executedWhileLoading = false;
			_waitingDone = false;
			FlowEventManager.GetInstance().DelayForSeconds(this, Seconds);
		}
		return base.EvaluateConditions();
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
