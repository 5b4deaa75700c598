using UnityEngine;

namespace EpForceDirectedGraph.cs{
	/// <summary>
	/// What a node is made of: its start position, label, mass (a heavier node moves slower) and the
	/// object that is drawn at its position.
	/// </summary>
	public class NodeData  {

		public FDGVector3 initialPostion;
		public string label;
		public float mass = 1f;
		public GameObject obj;
	}
}
