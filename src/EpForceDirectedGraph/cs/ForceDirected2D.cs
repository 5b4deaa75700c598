using System.Collections.Generic;
using UnityEngine;

namespace EpForceDirectedGraph.cs{
	/// <summary>
	/// Spring and repulsion layout in the plane: each node pair repels with Repulsion / distance,
	/// each edge pulls its two nodes together with Stiffness × distance, and a node keeps the
	/// Damping share of its velocity per time unit. Force is divided by the node's mass. Pinned
	/// nodes stay put, the node labelled as the central one stays at the origin, and the others stay
	/// in a width × height box around it.
	/// </summary>
	public class ForceDirected2D : IForceDirected  {

		/// <summary>
		/// A time step is worked off in steps no longer than this, so that stiff springs do not make
		/// light nodes overshoot.
		/// </summary>
		const float MAX_STEP = 0.05f;

		string mCentralNodeLabel;
		float mHalfWidth;
		float mHalfHeight;
		Dictionary<Node, FDGVector3> mPositions = new Dictionary<Node, FDGVector3>();
		Dictionary<Node, FDGVector3> mVelocities = new Dictionary<Node, FDGVector3>();

		public ForceDirected2D(Graph iGraph, float iStiffness, float iRepulsion, float iDamping, string iCentralNodeLabel, float iWidth, float iHeight) {
			graph = iGraph;
			Stiffness = iStiffness;
			Repulsion = iRepulsion;
			Damping = iDamping;
			mCentralNodeLabel = iCentralNodeLabel;
			mHalfWidth = iWidth / 2f;
			mHalfHeight = iHeight / 2f;
		}

		public Graph graph {get;private set;}
		public float Stiffness {get;set;}
		public float Repulsion {get;set;}
		public float Damping {get;set;}

		public AbstractVector GetPosition(Node iNode) {
			FDGVector3 position;
			if (!mPositions.TryGetValue(iNode, out position)) {
				position = new FDGVector3(iNode.Data.initialPostion.x, iNode.Data.initialPostion.y, 0f);
				mPositions.Add(iNode, position);
				mVelocities.Add(iNode, new FDGVector3(0f, 0f, 0f));
			}
			return position;
		}

		public void Calculate(float iTimeStep) {
			for (float remaining = iTimeStep; remaining > 0f; remaining -= MAX_STEP)
				Step(Mathf.Min(remaining, MAX_STEP));
		}

		void Step(float iTimeStep) {
			List<Node> nodes = graph.nodes;
			Dictionary<Node, FDGVector3> forces = new Dictionary<Node, FDGVector3>();
			foreach (Node node in nodes) {
				GetPosition(node);
				forces[node] = new FDGVector3(0f, 0f, 0f);
			}

			for (int i = 0; i < nodes.Count; i++) {
				for (int j = i + 1; j < nodes.Count; j++) {
					float dx = mPositions[nodes[i]].x - mPositions[nodes[j]].x;
					float dy = mPositions[nodes[i]].y - mPositions[nodes[j]].y;
					// Two nodes on the same spot are pushed apart in a random direction.
					if (dx == 0f && dy == 0f) {
						dx = Util.Random() - 0.5f;
						dy = Util.Random() - 0.5f;
					}
					// Repulsion / distance along the direction; nearer than one unit, the squared distance counts as one.
					float f = Repulsion / Mathf.Max(dx * dx + dy * dy, 1f);
					forces[nodes[i]].x += dx * f;
					forces[nodes[i]].y += dy * f;
					forces[nodes[j]].x -= dx * f;
					forces[nodes[j]].y -= dy * f;
				}
			}

			foreach (Edge edge in graph.edges) {
				float dx = (mPositions[edge.Target].x - mPositions[edge.Source].x) * Stiffness;
				float dy = (mPositions[edge.Target].y - mPositions[edge.Source].y) * Stiffness;
				forces[edge.Source].x += dx;
				forces[edge.Source].y += dy;
				forces[edge.Target].x -= dx;
				forces[edge.Target].y -= dy;
			}

			float damping = Mathf.Pow(Damping, iTimeStep);
			foreach (Node node in nodes) {
				FDGVector3 position = mPositions[node];
				if (node.Data.label == mCentralNodeLabel) {
					position.x = 0f;
					position.y = 0f;
					continue;
				}
				if (node.Pinned)
					continue;

				FDGVector3 velocity = mVelocities[node];
				velocity.x = (velocity.x + forces[node].x / node.Data.mass * iTimeStep) * damping;
				velocity.y = (velocity.y + forces[node].y / node.Data.mass * iTimeStep) * damping;
				position.x = Mathf.Clamp(position.x + velocity.x * iTimeStep, -mHalfWidth, mHalfWidth);
				position.y = Mathf.Clamp(position.y + velocity.y * iTimeStep, -mHalfHeight, mHalfHeight);
			}
		}
	}
}
