/*
 * Node and edge lists that the layout and the renderers iterate. CreateNode and CreateEdge build
 * an element and append it in one step; Clear empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EpForceDirectedGraph.cs{
	public class Graph  {

		public List<Node> nodes = new List<Node>();
		public List<Edge> edges = new List<Edge>();

		public Node CreateNode(NodeData iData) {
			Node node = new Node(iData);
			nodes.Add(node);
			return node;
		}

		public Edge CreateEdge(Node iSource, Node iTarget) {
			Edge edge = new Edge(iSource, iTarget);
			edges.Add(edge);
			return edge;
		}

		public void Clear() {
			nodes.Clear();
			edges.Clear();
		}
	}
}
