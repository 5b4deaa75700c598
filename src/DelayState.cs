/// <summary>
/// Holds the flow for a number of seconds; no delay while loading.
/// </summary>
public class DelayState : FlowState
{
	public float Seconds;

	/// <summary>
	/// Set by the FlowEventManager when the delay has passed.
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
		FlowEventManager.GetInstance().DelayForSeconds(this, Seconds);
	}

	protected override bool EvaluateConditions()
	{
		return _waitingDone;
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
