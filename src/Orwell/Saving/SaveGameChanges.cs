using UnityEngine;
using System;
using System.Collections.Generic;

namespace Orwell.Saving
{
	[Serializable]
	public class SaveGameChanges : MonoBehaviour
	{
		public static SaveGameChanges Instance;

		private void Awake()
		{
			// The first instance persists across scenes; later duplicates remove only this
			// component, not their GameObject.
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(this);
			}
			else
			{
				Destroy(this);
			}
		}

		/// <summary>
		/// Edges are handled before states; the two passes set independent flags on shared flow
		/// data, so the order changes no result. A save whose version equals or exceeds the number
		/// of change entries leaves everything untouched.
		/// </summary>
		public void AssertSaveGameCompatibility(int flowIndex, int savegameVersion, SaveGame session)
		{
			PerformNewEdgesChanges(flowIndex, savegameVersion);
			PerformNewStatesChanges(flowIndex, savegameVersion, session);
		}
		private void PerformNewEdgesChanges(int flowIndex, int savegameVersion)
		{
			FlowStateCollectionObject flow = FlowData.GetFlowStateCollectionObject(flowIndex);

			// Applies the edge changes of every version newer than the savegame
			if (flow != null)
			{
				// Index v is the change entry of version v+1: a save of version 2 applies entries
				// 2 and up. A negative version would throw on the first lookup.
				for (int v = savegameVersion; v < flow._flowChangesReferences.Count; v++)
				{
					Debug.LogWarning("PerformNewEdgesChanges for one newer version for flow with index: " + v);
					IgnoreConnectionWhenLoading(flowIndex, flow._flowChangesReferences[v].EdgeChanges.AddedEdges);
				}
			}
		}

		/// <summary>
		/// Marks the states added in versions newer than the savegame, which were not executed, to be ignored in the loading order.
		/// </summary>
		/// <param name="flowIndex">Flow index.</param>
		/// <param name="savegameVersion">Savegame version.</param>
		/// <param name="session">Session.</param>
		private void PerformNewStatesChanges(int flowIndex, int savegameVersion, SaveGame session)
		{
			FlowStateCollectionObject flow = FlowData.GetFlowStateCollectionObject(flowIndex);

			if (flow != null)
			{
				for (int v = savegameVersion; v < flow._flowChangesReferences.Count; v++)
				{
					for (int s = 0; s < flow._flowChangesReferences[v].AddedStates.Length; s++)
					{
						StateReference stateRef = flow._flowChangesReferences[v].AddedStates[s];

						Debug.LogWarning("PerformNewStateChanges for one newer version: " + stateRef.State._objectId + " for flow with index: " + v);
						// States the player already executed keep their place in the loading
						// order; only unreached additions are skipped.
						if (!session.WasStateExecuted(stateRef.StateID))
						{
							// Ignore it in the savegame loading order
							stateRef.State.IgnoreSaveGameLoadingOrder = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Marks the connections of the added edges to be ignored when loading the game.
		/// </summary>
		/// <param name="flow">Flow.</param>
		/// <param name="added">Added.</param>
		private void IgnoreConnectionWhenLoading(int flow, List<FlowEdge> added)
		{
			if (added == null)
				return;

			for (int i = 0; i < added.Count; i++)
			{
				FlowEdge edge = added[i];
				// An added edge with no matching connection in this flow is passed over silently.
				FlowStateConnection connection = FlowData.GetFlowStateConnection(flow, edge.FromState, edge.ToState);

				if (connection != null)
				{
					Debug.LogWarning("setting a connection to be ignored when loading: " + connection);
					connection.IgnoreTraversalWhenLoading = true;
				}
			}
		}
	}
}
