using UnityEngine;

namespace EpForceDirectedGraph.cs{
	/// <summary>
	/// Spring between two nodes; the renderers key their line objects by it.
	/// </summary>
	public class Edge  {

		public Edge(Node iSource, Node iTarget) {
			Source = iSource;
			Target = iTarget;
		}

		public Node Source {get;private set;}
		public Node Target {get;private set;}
	}
}
