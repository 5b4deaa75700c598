using Orwell.Applications;
using Orwell.Saving;

/// <summary>
/// A commentary: its lines are the states below it, run by a machine of their own that the
/// CommentaryTool ticks once it shows the commentary. The flow goes on meanwhile; the day's master
/// machine waits for the lines before it finishes. While loading, or when commentaries are skipped,
/// the lines run silently along with the flow.
/// </summary>
public class NewCommentaryState : FlowState
{
	/// <summary>
	/// Commentary inside another dialogue; blocked separately and shown with a longer delay.
	/// </summary>
	public bool IsInnerCommentary;

	private OrwellFlowFSM _fsm;
	private bool _runsSilently;

	public override void OnEnable()
	{
		base.OnEnable();
		_fsm = null;
		_runsSilently = false;
	}

	public override void Execute()
	{
		base.Execute();
		FlowFSMController controller = FlowFSMController.GetInstance();
		_fsm = controller.gameObject.AddComponent<OrwellFlowFSM>();
		_fsm.Init(OrwellFlowFSM.GetSubmergeTargets(this, true), controller.GetCurrentFlowOptions()._fastForwardMode, controller.TimeBetweenTicks, OnLinesFinished);
		controller.SubFSMStarted(_fsm);

		_runsSilently = SaveGameManager.Instance.UpdatingGameFromSaveGame || ApplicationManager.CommentaryTool.SkipCommentaries;
		if (_runsSilently)
		{
			controller.AddAdditionalFSMToTick(_fsm);
			_fsm.Tick();
		}
		else
		{
			ApplicationManager.CommentaryTool.RegisterNewCommentarySequence(this, IsInnerCommentary, false);
		}
	}

	public bool RunsSilently
	{
		get { return _runsSilently; }
	}

	public void TickFSM()
	{
		if (_fsm != null)
		{
			_fsm.Tick();
		}
	}

	/// <summary>
	/// Ends the commentary's machine, also when the CommentaryTool drops a blocked commentary
	/// before any line was shown.
	/// </summary>
	public void OnAllMessagesExecuted()
	{
		if (_fsm == null)
		{
			return;
		}
		OrwellFlowFSM fsm = _fsm;
		_fsm = null;
		FlowFSMController controller = FlowFSMController.GetInstance();
		controller.RemoveAdditionalFSMToTick(fsm);
		Destroy(fsm);
		controller.SubFSMFinished(fsm);
	}

	private void OnLinesFinished()
	{
		OnAllMessagesExecuted();
		if (!_runsSilently)
		{
			ApplicationManager.CommentaryTool.UnregisterNewCommentarySequence(this);
		}
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
