/*
 * Mutable holder for two values of independent types; the parameterless constructor leaves both at
 * their defaults.
 */
using UnityEngine;

namespace EpForceDirectedGraph.cs{
	public class Pair<T,U>  {
		
    	public Pair() {
    	}

    	public Pair(T iFirst, U iSecond) {
    	    first = iFirst;
    	    second = iSecond;
    	}

    	public T first {get;set;}
    	public U second {get;set;}
	}
}
