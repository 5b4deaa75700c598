using UnityEngine;

namespace EpForceDirectedGraph.cs{
	/// <summary>
	/// Position handed to the renderers; they draw x and y.
	/// </summary>
	public abstract class AbstractVector  {

		public float x;
		public float y;
	}
}
