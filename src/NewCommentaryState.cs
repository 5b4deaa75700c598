using System.Collections.Generic;
using Orwell.Applications;
using Orwell.Saving;

/// <summary>
/// A commentary: its lines are the states below it, run by a machine of their own that starts when
/// the CommentaryTool shows the commentary and is then ticked along with the flow. The flow goes on
/// meanwhile; the day's master machine waits for the lines before it finishes. When commentaries are
/// skipped, or while loading a commentary that was already shown, the lines run silently.
/// </summary>
public class NewCommentaryState : FlowState
{
	/// <summary>
	/// Commentary inside another dialogue; blocked separately and shown with a longer delay.
	/// </summary>
	public bool IsInnerCommentary;

	private OrwellFlowFSM _fsm;
	private bool _runsSilently;
	private bool _tickedAlongWithFlow;

	public bool RunsSilently
	{
		get { return _runsSilently; }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_fsm = null;
		_runsSilently = false;
		_tickedAlongWithFlow = false;
	}

	public override void Execute()
	{
		base.Execute();
		FlowFSMController controller = FlowFSMController.GetInstance();
		List<FlowState> firstLines = OrwellFlowFSM.GetSubmergeTargets(this, true);
		_fsm = controller.gameObject.AddComponent<OrwellFlowFSM>();
		_fsm.Init(firstLines, controller.GetCurrentFlowOptions()._fastForwardMode, controller.TimeBetweenTicks, OnLinesFinished);
		controller.SubFSMStarted(_fsm);

		SaveGameManager saveGameManager = SaveGameManager.Instance;
		_runsSilently = ApplicationManager.CommentaryTool.SkipCommentaries
			|| (saveGameManager.UpdatingGameFromSaveGame && firstLines.Count > 0 && saveGameManager.RequestExecutionFromSession(firstLines[0]._objectId));
		if (_runsSilently)
		{
			TickFSM();
		}
		else
		{
			ApplicationManager.CommentaryTool.RegisterNewCommentarySequence(this, IsInnerCommentary, false);
		}
	}

	public void TickFSM()
	{
		if (_fsm == null)
		{
			return;
		}
		if (!_tickedAlongWithFlow)
		{
			_tickedAlongWithFlow = true;
			FlowFSMController.GetInstance().AddAdditionalFSMToTick(_fsm);
		}
		_fsm.Tick();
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
