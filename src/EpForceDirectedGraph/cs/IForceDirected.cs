using UnityEngine;

namespace EpForceDirectedGraph.cs{
	/// <summary>
	/// Layout of a graph that the renderers step and read positions from.
	/// </summary>
	public interface IForceDirected  {

		Graph graph {get;}
		void Calculate(float iTimeStep);
		AbstractVector GetPosition(Node iNode);
	}
}
