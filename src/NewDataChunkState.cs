using System.Collections.Generic;

/// <summary>
/// Unlocks the data chunks of an id for the player. The profile updates below the state are applied
/// once the player submitted the chunk, which is when the state is done.
/// </summary>
public class NewDataChunkState : FlowState
{
	public string ChunkId;
	public List<string> ConflictingDataChunks;
	public List<string> RemovesDataChunks;

	/// <summary>
	/// The person whose profile the chunk is meant for; listed first.
	/// </summary>
	public string FirstPersonInUpdates;

	private Dictionary<string, List<UpdateProfileState>> _profileUpdateStates;
	private bool _alreadyHasMorePreciseData;
	private bool _wasInsertedIntoProfile;
	private bool _wasSubmitted;
	private bool _isIgnored;

	/// <summary>
	/// The profile updates below the state, by person id.
	/// </summary>
	public Dictionary<string, List<UpdateProfileState>> ProfileUpdateStates
	{
		get
		{
			if (_profileUpdateStates == null)
			{
				_profileUpdateStates = new Dictionary<string, List<UpdateProfileState>>();
				foreach (FlowState state in OrwellFlowFSM.GetChildStates(this))
				{
					UpdateProfileState update = state as UpdateProfileState;
					if (update == null)
					{
						continue;
					}
					if (!_profileUpdateStates.ContainsKey(update.PersonId))
					{
						_profileUpdateStates.Add(update.PersonId, new List<UpdateProfileState>());
					}
					_profileUpdateStates[update.PersonId].Add(update);
				}
			}
			return _profileUpdateStates;
		}
	}

	public bool IsUnlocked
	{
		get { return WasExecuted; }
	}

	public bool AlreadyHasMorePreciseData
	{
		get { return _alreadyHasMorePreciseData; }
		set { _alreadyHasMorePreciseData = value; }
	}

	public bool WasInsertedIntoProfile
	{
		get { return _wasInsertedIntoProfile; }
		set { _wasInsertedIntoProfile = value; }
	}

	public bool WasSubmitted
	{
		get { return _wasSubmitted; }
		set { _wasSubmitted = value; }
	}

	public bool IsIgnored
	{
		get { return _isIgnored; }
		set { _isIgnored = value; }
	}

	/// <summary>
	/// Set by the chunk when the player discovers it; nothing reads it.
	/// </summary>
	public bool WasDiscovered
	{
		set { }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_alreadyHasMorePreciseData = false;
		_wasInsertedIntoProfile = false;
		_wasSubmitted = false;
		_isIgnored = false;
	}

	/// <summary>
	/// Chunks created later are unlocked by Cosmos when they register; those already there are
	/// unlocked now.
	/// </summary>
	public override void Execute()
	{
		base.Execute();
		Cosmos.GetInstance().RequestDataChunkUnlock(this);
		List<DataChunk> chunks = Cosmos.GetInstance().GetDataChunks(ChunkId);
		for (int i = 0; chunks != null && i < chunks.Count; i++)
		{
			chunks[i].Unlock(this);
		}
	}

	public List<UpdateProfileState> GetProfileUpdatesForPerson(string personId)
	{
		List<UpdateProfileState> updates;
		ProfileUpdateStates.TryGetValue(personId, out updates);
		return updates;
	}

	public string GetFirstUpdatedPerson()
	{
		if (!string.IsNullOrEmpty(FirstPersonInUpdates))
		{
			return FirstPersonInUpdates;
		}
		foreach (string personId in ProfileUpdateStates.Keys)
		{
			return personId;
		}
		return null;
	}

	public bool AllUpdatesObsoleteDueToMorePreciseData()
	{
		foreach (List<UpdateProfileState> updates in ProfileUpdateStates.Values)
		{
			for (int i = 0; i < updates.Count; i++)
			{
				if (!updates[i].MorePreciseDataSubmitted)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Counts the bookmarks the flow adds after the chunk, up to the next chunk; those reached
	/// without waiting for the player also count as unlocked immediately.
	/// </summary>
	public void GetNumberOfUnlockingBookmarks(ref int followingBookmarkCount, ref int followingBookmarkCountImmediatelyUnlocked)
	{
		List<FlowState> reached = new List<FlowState> { this };
		List<bool> immediately = new List<bool> { true };
		for (int i = 0; i < reached.Count; i++)
		{
			List<FlowStateConnection> connections = reached[i].ConnectionsOut;
			for (int j = 0; connections != null && j < connections.Count; j++)
			{
				FlowState target = connections[j].Target;
				if (reached.Contains(target) || target is NewDataChunkState)
				{
					continue;
				}
				bool reachedImmediately = immediately[i] && (i == 0 || !reached[i].WaitsForUserInteraction());
				reached.Add(target);
				immediately.Add(reachedImmediately);
				if (target is NewBookmarkState)
				{
					followingBookmarkCount++;
					if (reachedImmediately)
					{
						followingBookmarkCountImmediatelyUnlocked++;
					}
				}
			}
		}
	}

	protected override bool EvaluateConditions()
	{
		return _wasSubmitted;
	}

	public override bool WaitsForUserInteraction()
	{
		return true;
	}
}
