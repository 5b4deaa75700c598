/*
 * Draws a force-directed graph's layout in UI space: each edge becomes a stretched, rotated line
 * instance under a shared parent, and each node's own object is moved to its computed position.
 * Edge lines are created on their first draw and reused from a dictionary afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using EpForceDirectedGraph.cs;
using UnityEngine.UI;

public class ForceDirectedGraphRenderer : AbstractRenderer
{
	public Dictionary<Edge, GameObject> _edgeGraphics;

	private Transform _parent;
	private GameObject _linePrefab;

	public ForceDirectedGraphRenderer(IForceDirected iForceDirected, Transform parent, GameObject linePrefab, Transform bookmarkParent) : base(iForceDirected)
	{
		_parent = parent;
		_edgeGraphics = new Dictionary<Edge, GameObject>();
		_linePrefab = linePrefab;
	}

	public override void Clear()
	{

	}
	
	protected override void drawEdge(Edge iEdge, AbstractVector iPos1, AbstractVector iPos2)
	{
		GameObject go;
		_edgeGraphics.TryGetValue(iEdge, out go);
		if (go == null)
		{
			go = Object.Instantiate(_linePrefab);
			go.transform.SetParent(_parent);

			_edgeGraphics.Add(iEdge, go);
		}

		RectTransform rt = go.GetComponent<RectTransform>();
		rt.localPosition = new Vector2(iPos1.x, iPos1.y);
		rt.localScale = new Vector3(1,1,1);

		// Straight distance between the two ends, e.g. (0,0) to (3,4) gives 5; the line is 10
		// units thick.
		float length = Mathf.Sqrt((Mathf.Abs(iPos2.y - iPos1.y) * Mathf.Abs(iPos2.y - iPos1.y)) + (Mathf.Abs(iPos2.x - iPos1.x) * Mathf.Abs(iPos2.x - iPos1.x)));
		rt.sizeDelta = new Vector2(length, 10);

		// Atan2 gives the edge direction, e.g. about 53.13 degrees for (3,4), applied as a
		// rotation about z.
		float angleDegrees = Mathf.Atan2((iPos2.y - iPos1.y), (iPos2.x - iPos1.x)) * 180 / Mathf.PI;
		rt.eulerAngles = new Vector3(0, 0, angleDegrees);
	}
	
	protected override void drawNode(Node iNode, AbstractVector iPos)
	{
		iNode.Data.obj.transform.localPosition = new Vector2(iPos.x, iPos.y);
	}
}
