using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orwell.Saving
{
	/// <summary>
	/// What one new version of a flow added. A flow's list of changes is indexed by version - 1, so
	/// a savegame of version v is missing the changes from index v on.
	/// </summary>
	public class FlowChanges : ScriptableObject
	{
		[Serializable]
		public class EdgeChangeList
		{
			public List<FlowEdge> AddedEdges;
		}

		public EdgeChangeList EdgeChanges;

		public StateReference[] AddedStates;
	}
}
