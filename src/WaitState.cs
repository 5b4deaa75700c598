/// <summary>
/// Waits until the player has done a number of actions (data chunk uploads, or any counted
/// action), counted down by the FlowEventManager.
/// </summary>
public class WaitState : FlowState
{
	public uint NumberOfActions;
	public bool ShowCounterInUI;
	public bool CountDataChunksOnly;

	/// <summary>
	/// Set by the FlowEventManager when the count reached zero.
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
