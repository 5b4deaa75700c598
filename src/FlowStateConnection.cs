using UnityEngine;

/// <summary>
/// A directed edge of the flow graph, shared by the source's outgoing and the target's incoming
/// connections. Traversal flags are runtime data: changing them marks the connection dirty.
/// </summary>
public class FlowStateConnection : ScriptableObject
{
	/// <summary>
	/// Sibling leads to the next state on the same level, Submerge into the children of a
	/// container state, Emerge from a last child back out of its container.
	/// </summary>
	public enum DirectionType
	{
		Sibling,
		Submerge,
		Emerge
	}

	/// <summary>
	/// The outgoing pin of the source this connection starts at.
	/// </summary>
	[SerializeField]
	private ushort _pin;

	[SerializeField]
	private DirectionType _direction;

	[SerializeField]
	private FlowState _target;

	private bool _wasTraversed;

	private bool _ignoreTraversalWhenLoading;

	public ushort Pin
	{
		get { return _pin; }
	}

	public DirectionType Direction
	{
		get { return _direction; }
	}

	public FlowState Target
	{
		get { return _target; }
	}

	public bool WasTraversed
	{
		get { return _wasTraversed; }
		set
		{
			_wasTraversed = value;
			FlowFSMController.DirtyConnections.Add(this);
		}
	}

	/// <summary>
	/// Set for connections added in a newer flow version than the loaded savegame: while loading,
	/// they neither block their target nor make it unreachable.
	/// </summary>
	public bool IgnoreTraversalWhenLoading
	{
		get { return _ignoreTraversalWhenLoading; }
		set
		{
			_ignoreTraversalWhenLoading = value;
			FlowFSMController.DirtyConnections.Add(this);
		}
	}

	public void OnEnable()
	{
		_wasTraversed = false;
		_ignoreTraversalWhenLoading = false;
	}

	public override string ToString()
	{
		return _direction + " connection (pin " + _pin + ") to " + (_target != null ? _target._stateName : "nothing");
	}
}
