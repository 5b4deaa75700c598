/// <summary>
/// Joins branches: executes as soon as the given number of its incoming connections (at least one)
/// was traversed, instead of all of them.
/// </summary>
public class OrState : FlowState
{
	public int IncomingConnectionsTraversedCount = 1;

	public override bool CanBeExecuted()
	{
		if (_connectionsIn == null)
		{
			return true;
		}
		int traversed = 0;
		for (int i = 0; i < _connectionsIn.Count; i++)
		{
			if (_connectionsIn[i].WasTraversed)
			{
				traversed++;
			}
		}
		return traversed >= (IncomingConnectionsTraversedCount > 0 ? IncomingConnectionsTraversedCount : 1);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
