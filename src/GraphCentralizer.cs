/*
 * Keeps _centerNode at the centre of the parent. Start moves the parent's pivot to its middle, and
 * each frame this transform is shifted by minus the node's local position.
 */
using UnityEngine;

public class GraphCentralizer : MonoBehaviour
{
    public static bool Disabled = false;
    public Transform _centerNode;

    private Vector3 mOriginalPosition;
    private Bounds mBounds;
    private RectTransform mParentRectT;

    private float _targetGraphScale = 1f;

    // Use this for initialization
    void Start()
    {
        mParentRectT = transform.parent.GetComponent<RectTransform>();
        mParentRectT.SetPivot(new Vector2(.5f, .5f));
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = -_centerNode.localPosition;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(mBounds.center, mBounds.size);
    }

}
