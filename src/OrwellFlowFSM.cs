using System;
using System.Collections.Generic;
using UnityEngine;
using Orwell.Saving;

/// <summary>
/// Walks a flow graph from its starting nodes: executes every reached state that can be executed,
/// advances every executed state whose conditions are met and calls onFinished once nothing is left.
/// While a savegame is loaded, states are executed in the saved order and their conditions are taken
/// from the savegame only.
/// </summary>
public class OrwellFlowFSM : MonoBehaviour
{
	/// <summary>
	/// Stops every machine from ticking, e.g. while leaving the game scene.
	/// </summary>
	public static bool PauseAllFlows;

	/// <summary>
	/// Machines that were ticked and are not finished; while loading they are ticked together, since
	/// the saved execution order runs across all of them.
	/// </summary>
	private static List<OrwellFlowFSM> _runningFSMs = new List<OrwellFlowFSM>();

	/// <summary>
	/// The master machine of a flow ticks the flow controller every timeBetweenTicks and waits for
	/// its sub machines before it finishes.
	/// </summary>
	public bool IsMasterFlowFSM { get; set; }

	private List<FlowState> _activeStates = new List<FlowState>();
	private HashSet<FlowState> _doneStates = new HashSet<FlowState>();
	/// <summary>
	/// The states this machine executed: a reset of the flows while it still ticks does not execute them again.
	/// </summary>
	private HashSet<FlowState> _executedStates = new HashSet<FlowState>();
	private List<OrwellFlowFSM> _subFSMsToWaitFor = new List<OrwellFlowFSM>();
	private bool _fastForward;
	private float _timeBetweenTicks;
	private float _timeSinceLastTick;
	private Action _onFinished;
	private bool _isTicking;
	private bool _tickRequested;
	private bool _finished;

	/// <summary>
	/// In fast-forward mode a state that waits for user interaction is passed as soon as it was
	/// executed.
	/// </summary>
	public void Init(List<FlowState> startingNodes, bool fastForward, float timeBetweenTicks, Action onFinished)
	{
		_activeStates.AddRange(startingNodes);
		_fastForward = fastForward;
		_timeBetweenTicks = timeBetweenTicks;
		_onFinished = onFinished;
	}

	public void AddSubFSMToWaitFor(OrwellFlowFSM fsm)
	{
		_subFSMsToWaitFor.Add(fsm);
	}

	public void RemoveSubFSMToWaitFor(OrwellFlowFSM fsm)
	{
		_subFSMsToWaitFor.Remove(fsm);
		Tick();
	}

	/// <summary>
	/// The states below a container state: the targets of its submerge connections and every state
	/// reached from them without emerging.
	/// </summary>
	public static List<FlowState> GetChildStates(FlowState container)
	{
		List<FlowState> children = GetSubmergeTargets(container);
		for (int i = 0; i < children.Count; i++)
		{
			List<FlowStateConnection> connections = children[i].ConnectionsOut;
			for (int j = 0; connections != null && j < connections.Count; j++)
			{
				if (connections[j].Direction != FlowStateConnection.DirectionType.Emerge && !children.Contains(connections[j].Target))
				{
					children.Add(connections[j].Target);
				}
			}
		}
		return children;
	}

	/// <summary>
	/// The first children of a container state. Marking their connections traversed hands them to a
	/// machine of their own, so that the container's machine does not submerge into them.
	/// </summary>
	public static List<FlowState> GetSubmergeTargets(FlowState container, bool markTraversed = false)
	{
		List<FlowState> targets = new List<FlowState>();
		List<FlowStateConnection> connections = container.ConnectionsOut;
		for (int i = 0; connections != null && i < connections.Count; i++)
		{
			if (connections[i].Direction == FlowStateConnection.DirectionType.Submerge)
			{
				targets.Add(connections[i].Target);
				if (markTraversed)
				{
					connections[i].WasTraversed = true;
				}
			}
		}
		return targets;
	}

	private void Update()
	{
		if (!IsMasterFlowFSM)
		{
			return;
		}
		_timeSinceLastTick += Time.deltaTime;
		if (_timeSinceLastTick >= _timeBetweenTicks)
		{
			_timeSinceLastTick = 0f;
			FlowFSMController.GetInstance().Tick();
		}
	}

	private void OnDestroy()
	{
		_runningFSMs.Remove(this);
	}

	public void Tick()
	{
		if (PauseAllFlows || _finished)
		{
			return;
		}
		// A state may tick the flow while it is executed; that tick runs after the current one.
		if (_isTicking)
		{
			_tickRequested = true;
			return;
		}
		if (!_runningFSMs.Contains(this))
		{
			_runningFSMs.Add(this);
		}

		_isTicking = true;
		bool progressed = false;
		do
		{
			_tickRequested = false;
			while (!_finished && Step())
			{
				progressed = true;
			}
		} while (_tickRequested && !_finished);
		_isTicking = false;

		// While loading, the SaveGameManager moves on to the next day, so a master machine only
		// finishes once loading has ended.
		bool loading = SaveGameManager.Instance.UpdatingGameFromSaveGame;
		if (!_finished && _activeStates.Count == 0 && _subFSMsToWaitFor.Count == 0 && !(IsMasterFlowFSM && loading))
		{
			_finished = true;
			_runningFSMs.Remove(this);
			_onFinished();
			return;
		}

		if (progressed && loading)
		{
			List<OrwellFlowFSM> others = new List<OrwellFlowFSM>(_runningFSMs);
			for (int i = 0; i < others.Count; i++)
			{
				if (others[i] != this && others[i] != null)
				{
					others[i].Tick();
				}
			}
		}
	}

	/// <summary>
	/// Executes or advances one state; false when no state can change.
	/// </summary>
	private bool Step()
	{
		SaveGameManager saveGameManager = SaveGameManager.Instance;
		bool loading = saveGameManager.UpdatingGameFromSaveGame;

		for (int i = 0; i < _activeStates.Count; i++)
		{
			FlowState state = _activeStates[i];
			if (!state.WasExecuted)
			{
				if (_executedStates.Contains(state) || !state.CanBeExecuted() || (loading && !IsNextToExecuteWhileLoading(state)))
				{
					continue;
				}
				if (loading && !state.IgnoreSaveGameLoadingOrder)
				{
					saveGameManager.IncreaseLoadingExecutedStateCount();
				}
				saveGameManager.AddExecutedStateToSession(state._objectId);
				if (!FlowFSMController.DirtyStates.Contains(state))
				{
					FlowFSMController.DirtyStates.Add(state);
				}
				_executedStates.Add(state);
				state.Execute();
				return true;
			}

			if (loading)
			{
				int day = 0;
				if (!saveGameManager.RequestConditionMetStateFromSession(state, ref day))
				{
					continue;
				}
				state.SetConditionsMetDueToSavegame();
				saveGameManager.IncreaseLoadingConditionMetCount(day);
			}
			else
			{
				if (!state.ConditionsMet && !(_fastForward && state.WaitsForUserInteraction()))
				{
					continue;
				}
				saveGameManager.AddPositiveConditionStateToSession(state);
			}
			Advance(state);
			return true;
		}
		return false;
	}

	/// <summary>
	/// While loading, a state that was not executed in the savegame waits until loading has ended,
	/// unless it was added by a newer flow version; the others wait for their turn in the saved order.
	/// </summary>
	private bool IsNextToExecuteWhileLoading(FlowState state)
	{
		if (state.IgnoreSaveGameLoadingOrder)
		{
			return true;
		}
		SaveGameManager saveGameManager = SaveGameManager.Instance;
		return saveGameManager.RequestExecutionFromSession(state._objectId) && saveGameManager.GetNextExecutedStateId() == state._objectId;
	}

	private void Advance(FlowState state)
	{
		List<FlowState> unreachableStates = null;
		List<FlowState> reachedStates = state.HasConnectionsOut() ? state.AdvanceUntraveledOutgoingConnections(ref unreachableStates) : new List<FlowState>();

		_activeStates.Remove(state);
		_doneStates.Add(state);
		if (unreachableStates != null)
		{
			for (int i = 0; i < unreachableStates.Count; i++)
			{
				_activeStates.Remove(unreachableStates[i]);
				_doneStates.Add(unreachableStates[i]);
			}
		}
		for (int i = 0; i < reachedStates.Count; i++)
		{
			if (!_doneStates.Contains(reachedStates[i]) && !_activeStates.Contains(reachedStates[i]))
			{
				_activeStates.Add(reachedStates[i]);
			}
		}
	}
}
