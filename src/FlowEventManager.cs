using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Orwell.Saving;

/// <summary>
/// Counts down the actions that waiting states of the flow depend on and handles delays.
/// </summary>
public class FlowEventManager : MonoBehaviour
{
	private static readonly string REMAINING_CHUNK_UPLOADS_PLURAL = " datachunk uploads remaining.";
	private static readonly string REMAINING_CHUNK_UPLOADS_SINGULAR = " datachunk upload remaining.";

	/// <summary>
	/// Label showing the remaining count.
	/// </summary>
	public TextMeshProUGUI _counterLabel;

	/// <summary>
	/// The root object of the counter UI.
	/// </summary>
	public GameObject _counterUI;

	/// <summary>
	/// Animation played whenever the counter changes.
	/// </summary>
	public ScaleImageAnimation _iconAnimation;

	/// <summary>
	/// The wait state whose count is currently shown in the UI.
	/// </summary>
	private WaitState _counterStateInUI;

	private static FlowEventManager Instance;

	/// <summary>
	/// Maps each registered wait state to its remaining actions.
	/// </summary>
	private Dictionary<WaitState, int> _waitStateListener;

	/// <summary>
	/// States waiting until a wait state has a certain amount of actions left.
	/// </summary>
	[SerializeField]
	private List<RemainingWaitCountState> _actionsRemainingListeners;

	/// <summary>
	/// Gets the event manager instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static FlowEventManager GetInstance()
	{
		if (!Instance)
		{
			Instance = GameObject.FindObjectOfType(typeof(FlowEventManager)) as FlowEventManager;
		}
		return Instance;
	}

	private void Start()
	{
		_waitStateListener = new Dictionary<WaitState, int>();
		_actionsRemainingListeners = new List<RemainingWaitCountState>();
		ShowCounterInUI(false);
	}

	/// <summary>
	/// Determines whether a counter is to be shown in the UI.
	/// </summary>
	/// <returns><c>true</c> if a counter is registered for the UI; otherwise, <c>false</c>.</returns>
	public bool HasUICounterToShow()
	{
		return _counterStateInUI != null;
	}

	private void RegisterUICounter(WaitState state)
	{
		_counterStateInUI = state;
		ShowCounterInUI(true);
		UpdateCounterInUI();
	}

	private void UpdateCounterInUI()
	{
		if(_counterStateInUI != null)
		{
			if(_waitStateListener.ContainsKey(_counterStateInUI))
			{
				int count = _waitStateListener[_counterStateInUI];
				// Count above 1 picks the plural text; 1 and also 0 or less show the singular.
				_counterLabel.text = count.ToString() + (count > 1 ? REMAINING_CHUNK_UPLOADS_PLURAL : REMAINING_CHUNK_UPLOADS_SINGULAR);
				_iconAnimation.LaunchAnimation();
				// The label is written and animated before hiding, so a count of zero still
				// updates the text.
				if(count <= 0)
				{
					ShowCounterInUI(false);
				}
			}
		}
		else
		{
			ShowCounterInUI(false);
		}
	}

	/// <summary>
	/// Shows or hides the counter UI.
	/// </summary>
	/// <param name="show">If set to <c>true</c> the counter is shown.</param>
	public void ShowCounterInUI(bool show)
	{
		if(_counterUI != null)
		{
			_counterUI.SetActive(show);
		}
	}

	/// <summary>
	/// Registers a wait state with its number of actions to count down.
	/// </summary>
	/// <param name="state">State.</param>
	public void RegisterListener(WaitState state)
	{
		int actions;
		try
		{
			// NumberOfActions above int.MaxValue makes the conversion throw, and the state then
			// waits for 0 actions.
			actions = Convert.ToInt32(state.NumberOfActions);
		}
		catch (Exception e)
		{
			actions = 0;
			Debug.LogError(this + ": can't convert state.NumberOfActions (uint) to int. Exception: " + e);
		}

		if(SaveGameManager.Instance.UpdatingGameFromSaveGame)
		{
			// A negative saved count means no saved value, so the configured number is kept.
			int savedCount = SaveGameManager.Instance.RequestWaitingStateCount(state._objectId);
			if(savedCount >= 0)
			{
				Debug.Log("Retrieved a wait state '" + state._stateName + "' count from savegame, was: " + savedCount);
				actions = savedCount;
			}
		}

		Debug.Log("Adding a wait state '" + state._stateName + "' (" + state._objectId + ") with left actions: " + actions);
		// Dictionary.Add throws if the same state is registered twice.
		_waitStateListener.Add(state, actions);

		// A state starting at zero actions never takes over the UI counter.
		if(state.ShowCounterInUI && actions > 0)
		{
			RegisterUICounter(state);
		}
	}

	/// <summary>
	/// Registers a state that waits for a wait state to reach a remaining amount of actions.
	/// </summary>
	/// <param name="state">State.</param>
	public void RegisterListener(RemainingWaitCountState state)
	{
		// An already-met condition ticks immediately and is never stored; duplicates are ignored.
		if(!HasWaitConditionMet(state) && !_actionsRemainingListeners.Contains(state))
		{
			_actionsRemainingListeners.Add(state);
		}
	}

	private bool HasWaitConditionMet(RemainingWaitCountState state)
	{
		int remaining;
		if(!_waitStateListener.TryGetValue(state.WaitState, out remaining) && !state.WaitState._waitingDone)
		{
			return false;
		}
		// Met once the remaining count is at or below the target, e.g. 2 left with a target of 3; a
		// wait state that is done is no longer registered and has none left.
		if(remaining <= state.NumberOfActionsRemaining)
		{
			state._waitingDone = true;
			FlowFSMController.GetInstance().Tick();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds an amount of actions to a registered wait state.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="amount">Amount.</param>
	public void AddWaitActions(WaitState state, int amount)
	{
		if(!_waitStateListener.ContainsKey(state))
		{
			Debug.LogErrorFormat("You are trying to add an amount of {0} actions to a state ('{1}') that is not registered at the FlowEventManager.", amount, state);
			return;
		}
		// Only logged; the amount is still added, so a counted-down state can be raised again.
		if(_waitStateListener[state] <= 0)
		{
			Debug.LogErrorFormat("You are trying to add an amount of {0} actions to a state ('{1}') that already has its amount fully counted down to 0.", amount, state);
		}

		_waitStateListener[state] += amount;
		int newAmount = _waitStateListener[state];
		SaveGameManager.Instance.AddWaitingStateCountToSession(state._objectId, newAmount);

		if(state.ShowCounterInUI)
		{
			UpdateCounterInUI();
		}
	}

	/// <summary>
	/// Counts down all registered wait states that are affected by the event.
	/// </summary>
	/// <param name="isChunkUploadEvent">If set to <c>true</c> the event is a datachunk upload.</param>
	public void HandleEvent(bool isChunkUploadEvent)
	{
		// The keys are copied first because states are removed from the dictionary inside the
		// loop.
		int count = _waitStateListener.Keys.Count;
		WaitState[] states = new WaitState[count];
		_waitStateListener.Keys.CopyTo(states, 0);

		for (int i = 0; i < count; i++)
		{
			WaitState state = states[i];
			// States counting chunks only ignore events other than uploads.
			if(!isChunkUploadEvent && state.CountDataChunksOnly)
			{
				continue;
			}

			_waitStateListener[state]--;
			int remaining = _waitStateListener[state];

			if(state == _counterStateInUI)
			{
				UpdateCounterInUI();
			}

			if(remaining <= 0)
			{
				state._waitingDone = true;
				// Removing the state means a later AddWaitActions on it logs that it is not
				// registered.
				_waitStateListener.Remove(state);
				SaveGameManager.Instance.AddWaitingStateCountToSession(state._objectId, 0);
				if(state == _counterStateInUI)
				{
					// Cleared so HasUICounterToShow reports false once the shown state is done.
					_counterStateInUI = null;
				}
			}
			else
			{
				SaveGameManager.Instance.AddWaitingStateCountToSession(state._objectId, remaining);
			}

			// Iterates backwards so RemoveAt does not skip the next listener.
			for (int j = _actionsRemainingListeners.Count - 1; j >= 0; j--)
			{
				RemainingWaitCountState listener = _actionsRemainingListeners[j];
				if(listener.WaitState._objectId == state._objectId && HasWaitConditionMet(listener))
				{
					_actionsRemainingListeners.RemoveAt(j);
				}
			}
		}
	}

	/// <summary>
	/// Finishes the delay state after the given time. There is no delay while loading.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="delay">Delay in seconds.</param>
	public void DelayForSeconds(DelayState state, float delay)
	{
		// While replaying a save or fast-forwarding, every delay collapses to zero.
		bool skipDelay = SaveGameManager.Instance.UpdatingGameFromSaveGame || FlowFSMController.GetInstance().IsLoading;
		StartCoroutine(DelayForSecondsRoutine(state, skipDelay ? 0f : delay));
	}

	private IEnumerator DelayForSecondsRoutine(DelayState state, float delay)
	{
		// A zero delay finishes in the same frame, before the coroutine's first yield.
		if(delay != 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		state._waitingDone = true;
		// Ticks all machines, since the delay state may belong to an additional one.
		FlowFSMController.GetInstance().TickAllFSMs();
	}
}
