/// <summary>
/// A state that is done once the FlowEventManager has set _waitingDone.
/// </summary>
public abstract class FlowEventWaitingState : FlowState
{
	public bool _waitingDone;

	public override void OnEnable()
	{
		base.OnEnable();
		_waitingDone = false;
	}

	protected override bool EvaluateConditions()
	{
		return _waitingDone;
	}
}
