using Orwell.Applications;
using Orwell.Saving;

/// <summary>
/// Loses or restores the connection to the server. The CommentaryTool announces the change and the
/// state is done once the player clicked the message; while loading, or when notifications are
/// skipped, the change is made at once.
/// </summary>
public class OrwellServerConnectionState : FlowState
{
	public bool HasConnectionToOrwellServer;

	private bool _systemMessageClicked;

	public bool SystemMessageClicked
	{
		set { _systemMessageClicked = value; }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_systemMessageClicked = false;
	}

	public override void Execute()
	{
		base.Execute();
		if (SaveGameManager.Instance.UpdatingGameFromSaveGame || ApplicationManager.CommentaryTool.SkipCommentaries)
		{
			DoConnectionChange();
			_systemMessageClicked = true;
		}
		else
		{
			ApplicationManager.CommentaryTool.RegisterNewOrwellConnectionChange(this);
		}
	}

	public void DoConnectionChange()
	{
		ApplicationManager.GetInstance().SetOrwellServerConnection(HasConnectionToOrwellServer);
	}

	protected override bool EvaluateConditions()
	{
		return _systemMessageClicked;
	}

	public override bool WaitsForUserInteraction()
	{
		return true;
	}
}
