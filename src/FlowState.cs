using UnityEngine;
using System.Collections.Generic;
using Orwell.Saving;
using System;

[System.Serializable]
public abstract class FlowState : ScriptableObject {
	
  [SerializeField] public long _objectId;
  public string _stateName;
  
  [SerializeField]
  private bool _ignoreSaveGameLoadingOrder;
  
  [SerializeField]
  protected int _priority;
  // True, iff the flow state was traversed at some point. Used for connection tracking.
  [SerializeField]
  private bool _wasExecuted;
  
  [SerializeField]
  private bool _conditionsMet;
  
  [SerializeField]
  protected List<FlowStateConnection> _connectionsIn;
  [SerializeField]
  protected List<FlowStateConnection> _connectionsOut;
	
  public uint ObjectId {
    get {
      // Convert.ToUInt32 throws OverflowException for a negative _objectId or one above
      // uint.MaxValue.
      return Convert.ToUInt32(_objectId);
    }
  }

  public bool IgnoreSaveGameLoadingOrder {
    set {
      _ignoreSaveGameLoadingOrder = value;
      // Registering with DirtyStates marks this state as changed; the setter adds it on every
      // assignment, even when the value is unchanged.
      FlowFSMController.DirtyStates.Add(this);
    }
    get {
      return _ignoreSaveGameLoadingOrder;
    }
  }

  public int Priority {
    get {
      return _priority;
    }
    set {
      _priority = value;
    }
  }
  
  public bool WasExecuted {
    get {
      return _wasExecuted;
    }
  }
  
  public virtual bool ConditionsMet {
    get {
      // Once true this stays true until OnEnable resets it; conditions are only evaluated after
      // Execute has run, so an unexecuted state always reports false.
      _conditionsMet = _conditionsMet || (WasExecuted && EvaluateConditions());
      return _conditionsMet;
    }
  }

  public List<FlowStateConnection> ConnectionsIn {
    get {
      return _connectionsIn;
    }
    set {
      _connectionsIn = value;
    }
  }
  
  public List<FlowStateConnection> ConnectionsOut {
    get {
      return _connectionsOut;
    }
  }
  
  protected virtual bool[] GetStateData() {
    return null;
  }

	/// <summary>
	/// Runtime flags are cleared whenever the asset is enabled, so progress kept in these
	/// serialized fields does not carry over into a new session.
	/// </summary>
	public virtual void OnEnable() {
    _wasExecuted = false;
    _conditionsMet = false;
    _ignoreSaveGameLoadingOrder = false;
	}
  
  public void SetConditionsMetDueToSavegame() {
    _conditionsMet = true;
  }
  
  public bool HasConnectionsOut() {
    return _connectionsOut != null && _connectionsOut.Count > 0;
  }
  
  protected virtual ushort EvaluateOutgoingConnectionPin() {
    return (ushort)0;
  }
 
  // returns all newly reachable states due to this advance
  public List<FlowState> AdvanceUntraveledOutgoingConnections(ref List<FlowState> unreachableStates) {
    //duplicates should not occur
    //priority of routing: siblings, (submerge, emerge)
    List<FlowStateConnection> candidateSiblings = new List<FlowStateConnection>();
    List<FlowStateConnection> candidateSubmerge = new List<FlowStateConnection>();
    FlowStateConnection candidateEmerge = null;

    
    ushort pin = EvaluateOutgoingConnectionPin();
    
    
    // Throws if _connectionsOut is null; callers can check HasConnectionsOut first.
    for(int i = 0; i < _connectionsOut.Count; ++i) {
      
      // Only connections on the evaluated pin are candidates; with the default pin 0, edges on any
      // other pin are treated as unreachable.
      if (_connectionsOut[i].Pin == pin) {
        if (_connectionsOut[i].WasTraversed) {
          continue;
        }
        switch (_connectionsOut[i].Direction) {
        case FlowStateConnection.DirectionType.Sibling:
          candidateSiblings.Add(_connectionsOut[i]);
          break;
        case FlowStateConnection.DirectionType.Submerge:
          candidateSubmerge.Add(_connectionsOut[i]);
          break;
        case FlowStateConnection.DirectionType.Emerge:
          if (candidateEmerge != null) {
            Debug.LogError("There was already a emerging outgoing connection for this flow state ('" + _stateName + "'). This is prohibeted.");
            Debug.LogError("Overwriting emerging target: " + candidateEmerge.Target._stateName + " with new target: " + _connectionsOut[i].Target._stateName);
          }
          candidateEmerge = _connectionsOut[i];
          break;
        }
      }//only consider satisfied connections
      else if(!_connectionsOut[i].IgnoreTraversalWhenLoading){
        // unreachable target
        Debug.Log("Will remove an unreachable target due to another outgoing pin: " + _connectionsOut[i].Target);
        // The list is created lazily, so a caller passing null gets null back when every edge
        // matched the pin.
        if (unreachableStates == null) {
          unreachableStates = new List<FlowState>();
        }

        // OrState targets are never marked unreachable here, since another incoming branch may
        // still reach them.
        if (!(_connectionsOut[i].Target is OrState)) {
          unreachableStates.Add(_connectionsOut[i].Target);
        }
      }
    }//for (loop over outgoing edges)
    
    List<FlowState> reachablStates = new List<FlowState>();
    
    //at this point we have the candiates for the next states to traverse
    if (candidateSubmerge.Count > 0) {
      if (candidateEmerge != null) {
        Debug.LogError("A state has connections emerging at submerging at the same time. This is not allowed.");
      }     
      foreach(FlowStateConnection c in candidateSubmerge) {
        c.WasTraversed = true;
        reachablStates.Add(c.Target);
      }     
      return reachablStates;
    }
    else if (candidateEmerge != null) {
      // copy candiates so that modifications to the collection during the cleanup do not corrupt the loop
      List<FlowStateConnection> copyOfSiblings = new List<FlowStateConnection>(candidateSiblings);
      foreach(FlowStateConnection c in copyOfSiblings) {
        c.WasTraversed = true;
        reachablStates.Add(c.Target);
      }    
      //Clean up all submerge component of the emerging target. Those are no longer needed because we just emerged from this component.
      foreach(FlowStateConnection c in candidateEmerge.Target.ConnectionsOut) {
        if (c.Direction != FlowStateConnection.DirectionType.Submerge) {
          c.WasTraversed = true;
          reachablStates.Add(c.Target);
        }
      }
      return reachablStates;
    }    
    //none of the above cases
    foreach(FlowStateConnection c in candidateSiblings) {
      c.WasTraversed = true;
      reachablStates.Add(c.Target);
    }
    return reachablStates;
  }
  
  public virtual bool CanBeExecuted() {
    // can be true if incoming connection is empty in the case of a 'first state'.
	if (_connectionsIn == null) {
      return true;
	}
	//all incoming connections need to be satisifed.
    for(int i = 0; i < _connectionsIn.Count; ++i) {
      FlowStateConnection inboundConnection = _connectionsIn[i];
      // Emerge edges never block execution, even when not yet traversed.
      if(!inboundConnection.WasTraversed && inboundConnection.Direction != FlowStateConnection.DirectionType.Emerge) {
        // if the inbound connection is optional (has low priority), we can execute this
        if(SaveGameManager.Instance.UpdatingGameFromSaveGame) {
          if(!inboundConnection.IgnoreTraversalWhenLoading)
            return false;
        }
        else {
          return false;
        }
      }
    }
    return true;
  }
  
  public abstract bool WaitsForUserInteraction();
  
  public virtual void Execute() {
    _wasExecuted = true;
  }

  protected virtual bool EvaluateConditions() {
    return true;
  }


  
}
