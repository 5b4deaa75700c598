using UnityEngine;
using System.Collections.Generic;
using Orwell.Saving;

/// <summary>
/// A scriptable object that stores data of one specific game sequence or episode.
/// </summary>
[System.Serializable]
public class FlowStateCollectionObject : ScriptableObject
{
	/// <summary>
	/// Name of the episode.
	/// </summary>
	[SerializeField] public string _flowId;

	/// <summary>
	/// The index in persistence which flow to start with.
	/// </summary>
	[SerializeField] public int _flowIndex;

	/// <summary>
	/// References to flow changes scriptable objects that aren't overwritten after flow reimports occur.
	/// </summary>
	[SerializeField, Header("Flow Changes. Edit them here. If a flow get reimported, flow changes will be retained.")] public List<FlowChanges> _flowChangesReferences;

	/// <summary>
	/// Hosting one or more starting nodes for the fsm.
	/// </summary>
	[SerializeField] public List<FlowState> _startingNodes;

	/// <summary>
	/// All states of the flow.
	/// </summary>
	[SerializeField] public FlowState[] _states;

	/// <summary>
	/// Chunk states of that flow.
	/// </summary>
	[SerializeField] public NewDataChunkState[] _chunkStates;

	/// <summary>
	/// All ending states of the flow.
	/// </summary>
	[SerializeField] public FlowState[] _endingStates;
}
