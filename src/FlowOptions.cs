using UnityEngine;

/// <summary>
/// Configuration of how a flow is played.
/// </summary>
[System.Serializable]
public class FlowOptions
{
	public string _name;

	[SerializeField]
	public int _flowIndex;

	public bool _repeatable;

	/// <summary>
	/// Fast-forward plays the flow without waiting and makes the next flow start by itself when it
	/// ends.
	/// </summary>
	public bool _fastForwardMode;

	public bool _stopAtFlowEnd;

	public bool _skipCommentsAndConnectionChangeNotification;

	public FlowStateCollectionObject _flowStateCollectionObject;
}
