using System;

namespace Orwell.Saving
{
	/// <summary>
	/// A state added by a flow change, with the id it is saved under.
	/// </summary>
	[Serializable]
	public class StateReference
	{
		public FlowState State;
		public long StateID;
	}
}
