/// <summary>
/// Waits for an update to be dropped onto the drops of an id: with CorrectUpdateProfile set, for that
/// profile update; without, for any wrong one. Registers itself with those drops when executed.
/// </summary>
public class UpdateDropRepeatableState : FlowState
{
	public string DropId;

	/// <summary>
	/// Object id of the UpdateProfileState whose update is the correct one; 0 for the wrong-update
	/// state.
	/// </summary>
	public long CorrectUpdateProfile;

	private bool _correctUpdateDropped;

	public bool CorrectUpdateDropped
	{
		set { _correctUpdateDropped = value; }
	}

	/// <summary>
	/// Set when the influencer upload of the dropped update has finished; nothing reads it.
	/// </summary>
	public bool UploadCompleted
	{
		set { }
	}

	/// <summary>
	/// Taken from the drop it registered with; nothing reads it.
	/// </summary>
	public bool DontRepeat
	{
		set { }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_correctUpdateDropped = false;
	}

	public override void Execute()
	{
		base.Execute();
		UpdateDrop.RegisterDropState(this, CorrectUpdateProfile != 0);
	}

	protected override bool EvaluateConditions()
	{
		return _correctUpdateDropped;
	}

	public override bool WaitsForUserInteraction()
	{
		return true;
	}
}
