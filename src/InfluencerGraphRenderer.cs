/*
 * Maps the physics layout onto UI objects on every draw pass. Each edge looks up its line in the
 * presenter's Edges dictionary and is placed at its first endpoint, stretched to the distance
 * between its endpoints and rotated toward the second one. Each node moves its object to the
 * computed position. Both steps return early while paused, which freezes the picture.
 */
using UnityEngine;
using EpForceDirectedGraph.cs;
using UnityEngine.UI;

public class InfluencerGraphRenderer : AbstractRenderer
{
    public InfluencerGraphRenderer(IForceDirected iForceDirected) : base(iForceDirected)
    {
    }


	public override void Clear() { }

	protected override void drawEdge(Edge iEdge, AbstractVector iPosition1, AbstractVector iPosition2)
    {
		if (UploadTimeDimension.Pause)
			return;
		
		GameObject lineObj;
		// An edge with no entry leaves lineObj null and is skipped.
		InfluencerGraphPresenter.Instance.Edges.TryGetValue(iEdge, out lineObj);

		if (lineObj != null)
		{
			var lineRectT = lineObj.GetComponent<RectTransform>();
			lineRectT.localPosition = new Vector2(iPosition1.x, iPosition1.y);
			lineRectT.localScale = new Vector3(1, 1, 1);
			
			// Euclidean distance between the endpoints; for example, (0,0) to (3,4) gives 5.
			float length = Mathf.Sqrt(Mathf.Abs(iPosition2.y - iPosition1.y) 
					* Mathf.Abs(iPosition2.y - iPosition1.y) 
					+ Mathf.Abs(iPosition2.x - iPosition1.x) 
					* Mathf.Abs(iPosition2.x - iPosition1.x)
				);

			lineRectT.sizeDelta = new Vector2(length, 5);

			// get the angle
			float angle = Mathf.Atan2(iPosition2.y - iPosition1.y, iPosition2.x - iPosition1.x) * 180 / 3.14159f;

			lineRectT.eulerAngles = new Vector3(0, 0, angle);
		}
    }

	protected override void drawNode(Node iNode, AbstractVector iPosition)
    {
		if (UploadTimeDimension.Pause)
			return;

		if (iNode.Data.obj != null)
			iNode.Data.obj.transform.localPosition = new Vector2(iPosition.x, iPosition.y);
    }
}
