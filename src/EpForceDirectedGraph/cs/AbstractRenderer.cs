using UnityEngine;

namespace EpForceDirectedGraph.cs{
	public abstract class AbstractRenderer  {

		IForceDirected forceDirected;

		public AbstractRenderer(IForceDirected iForceDirected) {
			forceDirected = iForceDirected;
		}

		/// <summary>
		/// Advances the layout by iTimeStep, then draws each edge between its nodes' positions and
		/// each node at its own.
		/// </summary>
		public void Draw(float iTimeStep) {
			forceDirected.Calculate(iTimeStep);
			foreach (Edge edge in forceDirected.graph.edges)
				drawEdge(edge, forceDirected.GetPosition(edge.Source), forceDirected.GetPosition(edge.Target));
			foreach (Node node in forceDirected.graph.nodes)
				drawNode(node, forceDirected.GetPosition(node));
		}

		public abstract void Clear();
		protected abstract void drawEdge(Edge iEdge, AbstractVector iPosition1, AbstractVector iPosition2);
		protected abstract void drawNode(Node iNode, AbstractVector iPosition);
	}
}
