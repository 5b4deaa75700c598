using Orwell.Applications;

/// <summary>
/// One message of a chat or one line of a call, shown by the Listener; done once displayed.
/// </summary>
public class NewChatMessageState : FlowState
{
	public NewChatState ParentChatState;
	public string Speaker;
	public string Text;
	public string VoiceOverIdFull;

	/// <summary>
	/// Scales the time the message's voice-over is given.
	/// </summary>
	public float VoiceOverDurationMod = 1f;

	private bool _wasDisplayed;

	public bool WasDisplayed
	{
		get { return _wasDisplayed; }
		set { _wasDisplayed = value; }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_wasDisplayed = false;
	}

	public override void Execute()
	{
		base.Execute();
		bool isFirstInChat = _connectionsIn != null && _connectionsIn.Exists(connection => connection.Direction == FlowStateConnection.DirectionType.Submerge);
		ApplicationManager.Listener.ShowChatMessage(ParentChatState, this, isFirstInChat, VoiceOverDurationMod);
	}

	protected override bool EvaluateConditions()
	{
		return _wasDisplayed;
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
