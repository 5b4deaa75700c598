using UnityEngine;

namespace EpForceDirectedGraph.cs{
	public class Node  {

		public Node(NodeData iData) {
			Data = iData;
		}

		public NodeData Data {get;private set;}
		/// <summary>
		/// A pinned node is not moved by the layout.
		/// </summary>
		public bool Pinned {get;set;}
	}
}
