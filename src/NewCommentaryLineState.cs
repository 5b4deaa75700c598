using Orwell.Applications;

/// <summary>
/// One line of a commentary, shown by the CommentaryTool. It is done once clicked and, if it waits
/// for another state, once that state's conditions are met.
/// </summary>
public class NewCommentaryLineState : FlowState
{
	public NewCommentaryState Commentary;
	public string SpeakerId;
	public string Text;
	public FlowState WaitForCompletion;

	private bool _commentClicked;

	public bool CommentClicked
	{
		set { _commentClicked = value; }
	}

	/// <summary>
	/// Set when a newer commentary replaced this line while it waited for its state; nothing reads it.
	/// </summary>
	public bool SkipDisplayUntilStateDone
	{
		set { }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_commentClicked = false;
	}

	public override void Execute()
	{
		base.Execute();
		if (Commentary.RunsSilently)
		{
			_commentClicked = true;
		}
		else
		{
			ApplicationManager.CommentaryTool.ShowCommentaryLine(this, Commentary);
		}
	}

	protected override bool EvaluateConditions()
	{
		return _commentClicked && (WaitForCompletion == null || WaitForCompletion.ConditionsMet);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
