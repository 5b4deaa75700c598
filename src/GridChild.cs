/*
 * Asks its parent grid to lay out again whenever this child's sibling order, active state or rect
 * size changes.
 */
using UnityEngine;

public class GridChild : MonoBehaviour
{

	public DynamicVerticalGrid GridParent;

	/// <summary>
	/// -1 matches no sibling index, so the first Update always triggers a layout.
	/// </summary>
	int mChildIndex = -1;
	
	// Update is called once per frame
	void Update ()
	{
		int newIndex = transform.GetSiblingIndex();
		if (newIndex != mChildIndex)
		{
			if (GridParent != null)
			{
				GridParent.UpdateChildPositions();
			}
			mChildIndex = newIndex;
		}
	}

	void OnEnable()
	{
		if (GridParent != null)
			GridParent.UpdateChildPositions();
	}

	void OnDisable()
	{
		if (GridParent != null)
			GridParent.UpdateChildPositions();
	}

	public void OnRectTransformDimensionsChange()
	{
		if (GridParent != null)
			GridParent.UpdateChildPositions();
	}
}
