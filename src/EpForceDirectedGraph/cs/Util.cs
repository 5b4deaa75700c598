/*
 * Returns NextDouble from one shared System.Random as a float; the cast can round values just
 * below 1 up to 1.0f.
 */
using UnityEngine;

namespace EpForceDirectedGraph.cs{
	public class Util {
		
	    static System.Random random = new System.Random();
	    public static float Random()
	    {
	        double val = (random.NextDouble());
	        return (float)val;
	    }
	}
}
