using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Access;
using Access.Base;

/// <summary>
/// Static lookups of a flow's imported states, chunk states and connections, by flow index or id.
/// </summary>
public class FlowData
{
	/// <summary>
	/// Returns all flow states as type Type. Should be only called after application was loaded as starting nodes are forwarded by flow fsm controller upon imports.
	/// </summary>
	/// <returns>Array of all flow states of given type (including all types derived from T).</returns>
	public static T[] GetAllImportedFlowStates<T> (int flowIndex) where T : FlowState
	{
	 	var stateCollection = FlowData.GetFlowStateCollectionObject (flowIndex);
		if(stateCollection == null) return null;
		// Filtering by "is T" also keeps subclasses of T.
		return stateCollection._states.Where(x => x is T).Cast<T>().ToArray ();
	}

	/// <summary>
	/// Returns all flow states as type Type. Should be only called after application was loaded as starting nodes are forwarded by flow fsm controller upon imports.
	/// </summary>
	/// <returns>Array of all flow states of given type (including all types derived from T).</returns>
	public static FlowState[] GetAllImportedFlowStates (int flowIndex)
	{
	 	var stateCollection = FlowData.GetFlowStateCollectionObject (flowIndex);
		if(stateCollection == null) return null;
		return stateCollection._states;
	}
	
	public static NewDataChunkState[] GetAllImportedChunkStates (int flowIndex)
	{
	 	var stateCollection = FlowData.GetFlowStateCollectionObject (flowIndex);
		// Null when no collection exists for the index; callers looping over the result must check
		// for that.
		if(stateCollection == null) return null;
		return stateCollection._chunkStates;
	}
	
	public static FlowStateCollectionObject[] GetAllFlowStateCollectionObjects ()
	{
		// Loads the assets from Resources on every call, so repeated lookups load them again each
		// time.
		return Resources.LoadAll<FlowStateCollectionObject>(FlowObjectUtility.FLOWS_STARTING_NODES_FOLDER);
	}

	public static FlowStateCollectionObject GetFlowStateCollectionObject(string flowId)
	{
		var stateCollectionObjects = GetAllFlowStateCollectionObjects();
		for (int i = 0; i < stateCollectionObjects.Length; i++) {
			if(stateCollectionObjects[i]._flowId == flowId)
			{
				return stateCollectionObjects[i];
			}
		}
		Debug.LogErrorFormat("GetFlowStateCollectionObject: No such state collection object with flowId {0} found.", flowId);
		return null;
	}
	
	/// <summary>
	/// Returns the flow state collection object.
	/// </summary>
	/// <returns>The flow state collection object.</returns>
	/// <param name="flowIndex">The index of the queried flow.</param>
	public static FlowStateCollectionObject GetFlowStateCollectionObject (int flowIndex)
	{
		// The controller's configured flows take precedence; the Resources search is only a
		// fallback.
		if(FlowFSMController.GetInstance () != null)
		{
			int flowConfigurationLength = FlowFSMController.GetInstance ().Flows.Count;
			if(flowIndex < flowConfigurationLength && flowIndex >= 0)
			{
				FlowStateCollectionObject stateCollection = FlowFSMController.GetInstance ().Flows [flowIndex]._flowStateCollectionObject;

				if(stateCollection != null)
				{
					return stateCollection;
				}
			}
		}

		var stateCollectionObjects = GetAllFlowStateCollectionObjects();
		var statesLength = stateCollectionObjects.Length;
		// Bounds check against the number of loaded assets, though the match below compares each
		// asset's stored _flowIndex.
		if(flowIndex >= statesLength || flowIndex < 0){

			Debug.LogErrorFormat("GetFlowStateCollectionObject: Flow index out of bounds ({0}).", flowIndex);
			return null;
		}
		
		for (int i = 0; i < statesLength; i++) {
			if(stateCollectionObjects[i]._flowIndex == flowIndex)
			{
				return stateCollectionObjects[i];
			}
		}
		Debug.LogErrorFormat("GetFlowStateCollectionObject: No such state collection object with index {0} found.", flowIndex);
		return null;
	}

	/// <summary>
	/// Returns a connection between two states in a connection collection object.
	/// </summary>
	/// <returns>The flow state connection.</returns>
	/// <param name="allFlowStates">The flow states to search in.</param>
	/// <param name="from">the id of the from state</param>
	/// <param name="to">the id of the to state</param>
	public static FlowStateConnection GetFlowStateConnection (FlowState[] allFlowStates, long from, long to)
	{
		FlowState fromFlowState = null;
		FlowState toFlowState = null;
		
		// Null entries are skipped; the loop stops early once both ends are found.
		for (int i = 0; i < allFlowStates.Length; i++)
		{
			if(allFlowStates[i] != null) {
				FlowState flowState = allFlowStates[i];
				if(flowState._objectId == from)
				{
					fromFlowState = flowState;
					if(toFlowState != null){
						break;
					}
				}
				if(flowState._objectId == to)
				{
					toFlowState = flowState;
					if(fromFlowState != null){
						break;
					}
				}
			}
		}
		if(fromFlowState == null || toFlowState == null)
		{
			Debug.LogError("GetFlowStateConnection: didn't find the from or to state, aborting.");
			return null;
		}
		
		for (int i = 0; i < fromFlowState.ConnectionsOut.Count; i++)
		{
			// Compares by reference, so the target must be the very same object found in the
			// array.
			if(fromFlowState.ConnectionsOut[i].Target == toFlowState)
			{
				Debug.Log("GetFlowStateConnection: connection found.");
				return fromFlowState.ConnectionsOut[i];
			}
		}
		Debug.LogError("GetFlowStateConnection: No such connection found!");
		return null; // no such connection found.
	}

	/// <summary>
	/// Returns a connection between two states in a connection collection object.
	/// </summary>
	/// <returns>The flow state connection.</returns>
	/// <param name="flow">The index of the flow in question.</param>
	/// <param name="from">the id of the from state</param>
	/// <param name="to">the id of the to state</param>
	public static FlowStateConnection GetFlowStateConnection (int flow, long from, long to)
	{
		var allFlowStates = FlowData.GetAllImportedFlowStates(flow);
		if(allFlowStates == null) return null;
		return GetFlowStateConnection(allFlowStates, from, to);
	}
}

/// <summary>
/// Helper class for lazy traversing the story flow in complex operations
/// </summary>
public class FlowTraversalHelper
{
	private FlowTraverse _traveller;
	private const int HISTORY_LEN = 5;
	private TraversalFlags _traversalFlags;
	private List<Access.Interop.Native.Reference> _scope;
	
	public FlowTraversalHelper(Access.Interop.Native.Reference startFragment, TraversalFlags traversalFlag = TraversalFlags.Forward)
	{
		// Keeps a history of five steps.
		_traveller = new FlowTraverse(startFragment, (ushort)HISTORY_LEN);
		_traversalFlags = traversalFlag;
		_traveller.Update(_traversalFlags);
		_scope = new List<Access.Interop.Native.Reference>();
		_traveller.GetTargets(_scope);
	}
	
	public TraversalFlags TraversalFlags
	{
		set { _traversalFlags = value; }
	}
	
	public List<Access.Interop.Native.Reference> Scope
	{
		get { return _scope; }
	}
	
	public IDataObject CurrentNode
	{
		get {
			return _traveller?.GetCurrent();
		}
	}
	
	public uint AdvanceToTarget(int i)
	{
		// Reads the id before advancing because the current node changes afterwards; the old id is
		// returned.
		uint lastId = CurrentNode.Id;
		
		_traveller.NextAndUpdate(_scope[i], _traversalFlags);
		// The scope is rebuilt after each move, so any index i is only valid for the current node.
		_scope.Clear();
		_traveller.GetTargets(_scope);
		
		return lastId;
	}
	
	/// <summary>
	/// Exposes Traverser member function while keeping the strong typing
	/// </summary>
	/// <param name="flags">Flags.</param>
	public void Update(TraversalFlags flags)
	{
		_traveller.Update(flags);
		_scope.Clear();
		_traveller.GetTargets(_scope);
	}
}
