using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using Access;
using Orwell.Applications;
using Orwell.Saving;

/// <summary>
/// This class controlls the flow. It will trigger to open the next flow or setups one to run.
/// </summary>
public class FlowFSMController : MonoBehaviour {

	/// <summary>
	/// The temporarily unused flows.
	/// </summary>
	static public List<FlowState> DirtyStates = new List<FlowState>();

	/// <summary>
	/// The temporarily unused flow state connections.
	/// </summary>
	static public List<FlowStateConnection> DirtyConnections = new List<FlowStateConnection>();

	/// <summary>
	/// The configuration options for the input flows.
	/// </summary>
	[SerializeField]
	List<FlowOptions> _flowConfiguration;

	/// <summary>
	/// The configuration for the ending flows/sequences.
	/// </summary>
	[SerializeField]
	List<FlowOptions> _endingFlows;

	/// <summary>
	/// The mapping of flow name (id) to states container object, which is the root node to the scene object structure.
	/// </summary>
	[SerializeField]
	StringStringDictionary _flowFoldersImportedInto;

	/// <summary>
	/// The mapping of flowId to their corresponding Level names.
	/// </summary>
	[SerializeField]
	StringStringDictionary _flowLevelNames;

	/// <summary>
	/// Indicates whether a ending flow is being played.
	/// </summary>
	public bool IsPlayingEndingFlow;

	/// <summary>
	/// The indx of the current flow.
	/// </summary>
	int _currentFlowIndex = -1;

	/// <summary>
	/// The set time between each fsm tick.
	/// </summary>
	float _timeBetweenTicks = 0.01f; // fastest possible time = Time.deltaTime. 0.01 is a good fallback.

	/// <summary>
	/// The fsm instance.
	/// </summary>
	OrwellFlowFSM _fsm;

	/// <summary>
	/// Additional fsm that will be ticked each step of the main fsm.
	/// </summary>
	List<OrwellFlowFSM> _additionalFSMs;

	/// <summary>
	/// Gets or sets the time between each fsm tick.
	/// </summary>
	/// <value>The time between ticks.</value>
	public float TimeBetweenTicks
	{
		get { return _timeBetweenTicks; }
		set { _timeBetweenTicks = value; }
	}

	/// <summary>
	/// Gets the flow options.
	/// </summary>
	public List<FlowOptions> Flows
	{
		get
		{
			if(_flowConfiguration == null)
			{
				_flowConfiguration = new List<FlowOptions>();
			}
			return _flowConfiguration;
		}
	}

	/// <summary>
	/// Gets the ending flow options.
	/// </summary>
	public List<FlowOptions> EndingFlows
	{
		get
		{
			if(_endingFlows == null)
			{
				_endingFlows = new List<FlowOptions>();
			}
			return _endingFlows;
		}
	}

	/// <summary>
	/// Gets the index of the current flow.
	/// </summary>
	/// <value>The index of the current flow.</value>
	public int CurrentFlowIndex
	{
		get { return _currentFlowIndex; }
	}
	
	/// <summary>
	/// Gets or sets a value indicating wheter a datachunk got uploaded recently or not.
	/// </summary>
	/// <value><c>true</c> if data chunk uploaded recently; otherwise, <c>false</c>.</value>
	public bool DataChunkUploadedRecently { get; set; }
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="FlowFSMController"/> is loading.
	/// </summary>
	/// <value><c>true</c> if is loading; otherwise, <c>false</c>.</value>
	public bool IsLoading { get; private set; }

	/// <summary>
	/// Reference to the latest bookmarkable commentray in the dialog.
	/// </summary>
	public NewCommentaryState _latestCommentary { get; set; }

	/// <summary>
	/// Reference to the latest call or chat in the dialog.
	/// </summary>
	public NewChatState _latestCallOrChat { get; set; }

	/// <summary>
	/// Instance of the flow fsm controller.
	/// </summary>
	private static FlowFSMController _instance = null;

	/// <summary>
	/// Gets the controller instance.
	/// See https://unity3d.com/learn/tutorials/topics/scripting/singleton-continued for instantiation reference.
	/// </summary>
	/// <returns>The instance.</returns>
	public static FlowFSMController GetInstance()
	{
		if (!_instance)
		{
			_instance = GameObject.FindObjectOfType(typeof(FlowFSMController)) as FlowFSMController;
		}
		return _instance;
	}

	public void AddAdditionalFSMToTick(OrwellFlowFSM fsm)
	{
		_additionalFSMs.Add(fsm);
	}

	public void RemoveAdditionalFSMToTick(OrwellFlowFSM fsm)
	{
		_additionalFSMs.Remove(fsm);
	}
	
	public void SubFSMStarted(OrwellFlowFSM fsm)
	{
		_fsm.AddSubFSMToWaitFor(fsm);
	}

	public void SubFSMFinished(OrwellFlowFSM fsm)
	{
		_fsm.RemoveSubFSMToWaitFor(fsm);
	}

	void Start()
	{
		_additionalFSMs = new List<OrwellFlowFSM>();
	}
	
	/// <summary>
	/// Starts the next State Machine, assuming the flows are yet to catch up with the savegame and each flow is single played.
	/// In other words, any state machine that was already (fast) forwarded to in order to make a savegame catch up 
	/// mustn't be triggered by use of this method.
	/// </summary>
	/// <returns>The new current flow index.</returns>
	public int StartNextFSM()
	{
		IsPlayingEndingFlow = false;
		
		// While replaying a savegame, expiry and version saving are skipped, because the save
		// already holds that state.
		var replayingSaveGame = SaveGameManager.Instance.UpdatingGameFromSaveGame;
		// Disable all datachunks of the last flow, since they have now expired.
		if(!replayingSaveGame)
		{
		    // Runs before the index increment, so it expires the chunks of the flow that just
		    // ended; on the first call the index is -1 and nothing happens.
		    DisableAllChunksFromOldDay (_currentFlowIndex);
		}
		
		_currentFlowIndex++;
		
		// Checked after the increment, so it guards the Flows lookup against running past the last
		// configured flow.
		if(!replayingSaveGame && NotAllFlowsDone())
		{
			FlowOptions Flow = Flows[_currentFlowIndex];

			//Get the number of flow changes
			int flowVersion = Flow._flowStateCollectionObject._flowChangesReferences.Count;
		
			// make sure to save the last currently played flow index
			// Also save all current history up to the beginning of the new flow.
			// The new flow won't be added yet, because flow history contains all flows aside from its activeFlow field.
			SaveGameManager.Instance.SaveFlowVersionNumber(_currentFlowIndex,flowVersion);
		}

		// When every flow is done, no new machine is created and the returned index equals the
		// flow count.
		if(NotAllFlowsDone())
		{
			// setup the new flow
			CreateNewStateMachine (_flowConfiguration [_currentFlowIndex]);
		}
		else
		{
			Debug.LogWarning ("FlowFSMController: all flows were completed. You reached the END.");
		}

		return _currentFlowIndex;
	}

	/// <summary>
	/// Disables all chunks from old days.
	/// </summary>
	public void DisableAllChunksFromOldDays()
	{
		// Covers every flow before the current one, but not the current flow itself.
		for(var i = 0; i < _currentFlowIndex; i++)
		{
			DisableAllChunksFromOldDay(i);
		}
	}

	/// <summary>
	/// Disables all the Datachunks that belong to one flow (and in turn to one day).
	/// This prevents player from modifying old days when jumping forward to a later day.
	/// </summary>
	/// <param name="flow">The day to disable the chunks of, as the flow id number to disable the chunks for.</param>
	private void DisableAllChunksFromOldDay(int flow)
	{
		// -1 is the index before any flow started, so there is nothing to expire.
		if(flow < 0) return;

		// Get all data chunks from the flow.
		NewDataChunkState[] chunkStates = FlowData.GetAllImportedChunkStates(flow);

		// Diable all chunks from previous days.
		DataChunk foundChunk;
		Cosmos cosmos = Cosmos.GetInstance();
		for (int i = 0; i < chunkStates.Length; i++)
		{
			foundChunk = cosmos.GetFirstDataChunk(chunkStates[i].ChunkId);
			if(foundChunk != null)
			{
				// Submitted chunks are left alone; only unsubmitted ones are expired and marked
				// inserted so they can no longer be used.
				if(!foundChunk.WasSubmitted)
				{
					Cosmos.GetInstance().MarkChunksExpired(foundChunk.Id);
					Cosmos.GetInstance().MarkChunksInserted(foundChunk, foundChunk.Id, true);
				}
			}
			else
			{
				Debug.LogError("DisableAllChunksFromOldDay: A chunk is requested by the flow but is null within cosmos. chunk id: " + chunkStates[i].ChunkId + ". This will happen for alternative routes in chats that aren't actually traversed.");
			}
		}
	}
	
	/// <summary>
	/// Determines whether there are any flows left to be played or if all have been played.
	/// </summary>
	/// <returns><c>true</c> if not all flows done; otherwise, <c>false</c>.</returns>
	public bool NotAllFlowsDone()
	{
		// Index equal to the count means all flows have been played; -1 also counts as not done.
		return _currentFlowIndex < _flowConfiguration.Count;
	}
	
	/// <summary>
	/// Determines if the current flow is last in the sequence of flows that have been configured.
	/// </summary>
	/// <returns><c>true</c> if current flow is last; otherwise, <c>false</c>.</returns>
	public bool CurrentFlowIsLastinSequence()
	{
		return _currentFlowIndex == _flowConfiguration.Count - 1;
	}

	/// <summary>
	/// Create new fsm for the given flow options.
	/// </summary>
	/// <param name="options">Options.</param>
	void CreateNewStateMachine (FlowOptions options)
	{
		// Loading lasts as long as a fast-forwarded flow runs, and delays are skipped during that
		// time.
		IsLoading = options._fastForwardMode;

		_fsm = gameObject.AddComponent<OrwellFlowFSM> ();
		_fsm.Init (
			options._flowStateCollectionObject._startingNodes, 
			options._fastForwardMode, 
			_timeBetweenTicks, 
			OnFSMFinished);
		// Set after Init, so it is not yet in effect during Init.
		_fsm.IsMasterFlowFSM = true;

		SetFastCommentMode(options._skipCommentsAndConnectionChangeNotification);
	}

	private void OnFSMFinished ()
	{
		IsLoading = false;
		// The finished machine component is destroyed before the next flow can add a new one.
		StopCurrentFSM ();

		// the current flow was played in fast-forward mode. This means that multiple connections,
		// commentaries and datachunks got reached and are in an unvisited state. Because each flow is 
		// a new day in the game, the player isn't supposed to revisit older comments, site or interact 
		// with chunks of prior days. Therefore all fastforwarded gameobjects are to be marked as visited:

		var curFlowOptions = GetCurrentFlowOptions ();

		if(curFlowOptions._fastForwardMode)
		{
			// mark all links on bookmarks as seen
			ApplicationManager.Reader.MarkAllLinksOnBookmarksVisited();

			// hide ticker
			ApplicationManager.TickerTool.HideTicker();
		}

		// when in fast forward mode, automatically set up the next flow, until the last is done
		// connections, commentaries and datachunks set to be inactive and collected/marked as seen, to make up for the player
		// not having seen them in the momemt they were supposed to be encountered.

		if (_flowConfiguration [_currentFlowIndex]._fastForwardMode && !CurrentFlowIsLastinSequence() && !_flowConfiguration[_currentFlowIndex]._stopAtFlowEnd)
		{
			Demiurge.GetInstance().ContinueWithNextFlow();
		}
	}

	/// <summary>
	/// Stops the current FSM from ticking.
	/// </summary>
	public void StopCurrentFSM()
	{
		if(_fsm != null)
		{
			Destroy(_fsm);
		}
	}

	/// <summary>
	/// Gets the current flow options.
	/// </summary>
	/// <returns>The current flow options.</returns>
	public FlowOptions GetCurrentFlowOptions()
	{
		if(Flows == null)
		{
			return null;
		}
		// Past the last flow, null is returned instead of throwing.
		if(Flows.Count <= _currentFlowIndex)
		{
			return null;
		}
		return Flows[_currentFlowIndex];
	}


	/// <summary>
	/// Sets up the state machine in fast comment mode.
	/// </summary>
	/// <param name="active">If set to <c>true</c> then fast comment mode is active.</param>
	public void SetFastCommentMode (bool active)
	{
		if (ApplicationManager.CommentaryTool != null) 
		{
			ApplicationManager.CommentaryTool.SkipCommentaries = active;
		}
		
		if (ApplicationManager.DataChunkEvaluationTool != null) 
		{
			ApplicationManager.DataChunkEvaluationTool.SkipChunkEvaluation(active);
		}
	}

	/// <summary>
	/// Ticks the fsm.
	/// </summary>
	public void Tick()
	{
		if(_fsm != null)
		{
			_fsm.Tick ();
		}
		// Runs only after Start, since the additional list is created there.
		for (int i = 0; i < _additionalFSMs.Count; i++) {
			if(_additionalFSMs[i] != null)
			{
				_additionalFSMs[i].Tick();
			}
		}
	}

	public void TickAllFSMs()
	{
		// The main machine is ticked here; the additional machines are ticked in the loop below.
		if(_fsm != null)
		{
			_fsm.Tick ();
		}
		
		for (int i = 0; i < _additionalFSMs.Count; i++)
		{
			if(_additionalFSMs [i] != null)
			{
				_additionalFSMs [i].Tick();
			}
		}
	}

	/// <summary>
	/// Triggers the ending flow with the given identifier.
	/// </summary>
	/// <param name="name">Name.</param>
	public void TriggerEndingFlow(string name)
	{
		// The completion value is saved right away, while the ending flow starts only after the
		// coroutine yields once.
		StartCoroutine(TriggerEndingFlowRoutine(name));

		// save story completion value to savegame.
		SaveGameManager.SetStoryCompletionInData ();
	}

	/// <summary>
	/// Triggers the ending flow rotine.
	/// </summary>
	/// <returns>The ending flow rotine.</returns>
	/// <param name="name">Name.</param>
	public IEnumerator TriggerEndingFlowRoutine(string name)
	{
		var flow = GetEndingFlow(name);
		
		if(flow != null)
		{
			IsPlayingEndingFlow = true;
			
			EndOfGameAnimation.Instance().LaunchEndGameAnimation();
			
			// remove all running states:
			StopCurrentFSM ();

			// Waits one frame so the Destroy of the old machine component takes effect before a
			// new one is added.
			yield return null;

			CreateNewStateMachine (flow);
			
			Tick ();
		}
	}

	/// <summary>
	/// Gets the ending flow by its identifier.
	/// </summary>
	/// <returns>The ending flow.</returns>
	/// <param name="name">Name.</param>
	public FlowOptions GetEndingFlow (string name)
	{
		if(EndingFlows == null)
		{
			Debug.LogError("TriggerEndingFlow: there are no ending flows set.");
			return null;
		}

		for (int i = 0; i < EndingFlows.Count; i++)
		{
			if(EndingFlows[i]._flowStateCollectionObject._flowId == name)
			{
				return EndingFlows[i];
			}
		}
		
		Debug.LogError("TriggerEndingFlow: no such flow with name '" + name + "' found.");
		return null;
	}

	/// <summary>
	/// Resets the current flows.
	/// </summary>
	/// <returns>IEnumertor.</returns>
	public IEnumerator ResetCurrentFlows()
	{
		for (int i = 0; i < DirtyStates.Count; i++)
		{
			DirtyStates [i].OnEnable ();
			// Yields on indices 0, 10, 20 and so on, spreading the re-enabling over frames; for 25
			// states that is 3 yields.
			if ((i % 10) == 0) {
				yield return null;
			}
		}

		// Clearing after the loop means entries added during the yields are dropped without being
		// re-enabled.
		DirtyStates.Clear ();

		for (int i = 0; i < DirtyConnections.Count; i++)
		{
			DirtyConnections [i].OnEnable ();
			if ((i % 10) == 0) {
				yield return null;
			}
		}

		DirtyConnections.Clear ();
	}

	/// <summary>
	/// Registers the path of the parent gameobject folder that currently 
	/// contains a flow imported states of a specific flow in the Forest API.
	/// </summary>
	/// <param name="flowName">Name of the flow.</param>
	/// <param name="folderPathImportedInto">Folder path imported into.</param>
	public void SetFlowFolderImportedInto (string flowName, string folderPathImportedInto)
	{
		if(_flowFoldersImportedInto.ContainsKey(flowName))
		{
			_flowFoldersImportedInto[flowName] = folderPathImportedInto;
		}
		else
		{
			_flowFoldersImportedInto.Add(flowName, folderPathImportedInto);
		}
	}
	
	/// <summary>
	/// Adds new key -> value pair to the map of flow names to episode names associations
	/// </summary>
	/// <param name="flowName">Name of the flow, the key of the association.</param>
	/// <param name="levelName">Level name of the flow, the value of the association.</param>
	public void SetFlowLevelNames (string flowName, string levelName)
	{
		Debug.LogWarning ("SetFlowLevelNames: flowname: " + flowName + ", levelName: " + levelName );

		if(_flowLevelNames.ContainsKey(flowName))
		{
			_flowLevelNames[flowName] = levelName;
		}
		else
		{
			_flowLevelNames.Add(flowName, levelName);
		}
	}
	
	/// <summary>
	/// Gets the next episode name.
	/// </summary>
	/// <returns>The next flow name.</returns>
	public string GetNextEpisodeName()
	{
		var nextFlowIndex = _currentFlowIndex + 1;
		// At or past the last flow there is no next episode, so an empty name is returned.
		if(nextFlowIndex >= Flows.Count)
		{
			return string.Empty;
		}

		string name;
		// Looks up by the next flow's id; a flow without a registered level name also yields an
		// empty string.
		if(_flowLevelNames.TryGetValue(Flows[nextFlowIndex]._flowStateCollectionObject._flowId, out name))
		{
			return name;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Gets the path of the parent gameobject folder that currently 
	/// contains a flow imported states of a specific flow in the Forest API.
	/// </summary>
	/// <returns>The flow folder imported into.</returns>
	/// <param name="flowName">Flow name as set in the app's short id field on Forest.</param>
	public string GetFlowFolderImportedInto(string flowName)
	{
		if(_flowFoldersImportedInto.ContainsKey(flowName))
		{
			return _flowFoldersImportedInto[flowName];
		}
		Debug.LogError(this + ": there is no flow folder path registered where the flow with the name '" + flowName + "' is imported into.");
		return string.Empty;
	}
}
