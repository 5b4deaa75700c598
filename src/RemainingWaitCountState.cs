/// <summary>
/// Waits until a wait state has no more than NumberOfActionsRemaining actions left.
/// </summary>
public class RemainingWaitCountState : FlowState
{
	public WaitState WaitState;
	public int NumberOfActionsRemaining;

	/// <summary>
	/// Set by the FlowEventManager when the wait state's count is low enough.
	/// </summary>
	public bool _waitingDone;

	public override void OnEnable()
	{
		base.OnEnable();
		_waitingDone = false;
	}

	public override void Execute()
	{
		base.Execute();
		FlowEventManager.GetInstance().RegisterListener(this);
	}

	protected override bool EvaluateConditions()
	{
		return _waitingDone;
	}

	public override bool WaitsForUserInteraction()
	{
		return true;
	}
}
