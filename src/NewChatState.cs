using System.Collections.Generic;
using Orwell.Applications;
using Orwell.Saving;

/// <summary>
/// A chat or telephone call in the Listener. Its messages are the states below it, run by a machine
/// of their own that is ticked along with the flow once the chat was opened. The state is done when
/// the Listener has ended the chat.
/// </summary>
public class NewChatState : FlowState
{
	public string Id;
	public string ChannelOwnerId;
	public string From;
	public List<string> To;
	public Listener.CommunicationType Type;

	/// <summary>
	/// The chat shows all its messages at once, without being opened.
	/// </summary>
	public bool UseFastForwardMode;

	public bool DontShowArchiveOption;

	public int _dayIndex { get; set; }

	private OrwellFlowFSM _fsm;
	private bool _wereAllMessagesExecuted;
	private bool _hasEnded;

	public bool WereAllMessagesExecuted
	{
		get { return _wereAllMessagesExecuted; }
	}

	public bool HasEnded
	{
		get { return _hasEnded; }
	}

	public List<string> AllRecipientsExceptOwner
	{
		get { return To.FindAll(recipient => recipient != ChannelOwnerId); }
	}

	public List<string> GetToRecipients()
	{
		return To;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_fsm = null;
		_wereAllMessagesExecuted = false;
		_hasEnded = false;
	}

	/// <summary>
	/// While loading, a chat whose first message was shown before is opened again silently, so its
	/// messages are replayed.
	/// </summary>
	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Listener.AddChat(this, SaveGameManager.Instance.UpdatingGameFromSaveGame && WasFirstChatStateExecutedInCurrentSaveGame());
	}

	public bool WasFirstChatStateExecutedInCurrentSaveGame()
	{
		List<FlowState> firstMessages = OrwellFlowFSM.GetSubmergeTargets(this);
		return firstMessages.Count > 0 && SaveGameManager.Instance.RequestExecutionFromSession(firstMessages[0]._objectId);
	}

	public void AddChatFSMToBeTicked()
	{
		if (_fsm != null)
		{
			return;
		}
		FlowFSMController controller = FlowFSMController.GetInstance();
		_fsm = controller.gameObject.AddComponent<OrwellFlowFSM>();
		_fsm.Init(OrwellFlowFSM.GetSubmergeTargets(this), controller.GetCurrentFlowOptions()._fastForwardMode, controller.TimeBetweenTicks, OnAllMessagesExecuted);
		controller.AddAdditionalFSMToTick(_fsm);
	}

	/// <summary>
	/// The messages start with the first tick, not with the flow's ticks before (a call's first tick waits for
	/// its phone animation). Once all messages were executed, a tick asks the Listener again to end the chat,
	/// since the last message may only now be shown.
	/// </summary>
	public void TickFSM()
	{
		if (_wereAllMessagesExecuted)
		{
			ApplicationManager.Listener.TryToEndChat(this);
		}
		else if (_fsm != null)
		{
			OrwellFlowFSM.GetSubmergeTargets(this, true);
			_fsm.Tick();
		}
	}

	public bool WereAllMessagesShown()
	{
		List<FlowState> messages = OrwellFlowFSM.GetChildStates(this);
		for (int i = 0; i < messages.Count; i++)
		{
			NewChatMessageState message = messages[i] as NewChatMessageState;
			if (message != null && message.WasExecuted && !message.WasDisplayed)
			{
				return false;
			}
		}
		return true;
	}

	public void OnChatEnded()
	{
		_hasEnded = true;
		FlowFSMController.GetInstance().RemoveAdditionalFSMToTick(_fsm);
		Destroy(_fsm);
	}

	private void OnAllMessagesExecuted()
	{
		_wereAllMessagesExecuted = true;
		ApplicationManager.Listener.TryToEndChat(this);
	}

	protected override bool EvaluateConditions()
	{
		return _hasEnded;
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
