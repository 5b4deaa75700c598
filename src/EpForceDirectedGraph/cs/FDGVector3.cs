/*
 * Layout position built from three coordinates, keeping only x and y.
 */
using UnityEngine;

namespace EpForceDirectedGraph.cs{
	public class FDGVector3 : AbstractVector  {

		public FDGVector3(float iX, float iY, float iZ) {
			x = iX;
			y = iY;
		}
	}
}
