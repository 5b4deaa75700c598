using System;

namespace Orwell.Saving
{
	/// <summary>
	/// A connection added by a flow change, given by the object ids of its two states.
	/// </summary>
	[Serializable]
	public class FlowEdge
	{
		public long FromState;
		public long ToState;
	}
}
