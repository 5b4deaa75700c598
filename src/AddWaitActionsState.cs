using Orwell.Saving;

/// <summary>
/// Raises the number of actions a wait state still waits for. While loading, the wait state's
/// count is taken from the savegame, which already holds the raise.
/// </summary>
public class AddWaitActionsState : FlowState
{
	public WaitState WaitState;
	public uint NumberOfActions;

	public override void Execute()
	{
		base.Execute();
		if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
		{
			FlowEventManager.GetInstance().AddWaitActions(WaitState, (int)NumberOfActions);
		}
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
