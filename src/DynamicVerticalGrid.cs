using UnityEngine;

/// <summary>
/// Stacks active children top to bottom, separated by CellSpace. In edit mode it relayouts every
/// frame. In play mode it relayouts only when a GridChild reports a change.
/// </summary>
[ExecuteInEditMode]
public class DynamicVerticalGrid : MonoBehaviour
{
	public float CellSpace;

	void Start()
	{
		if (Application.isPlaying)
		{
			for (int i = 0; i < transform.childCount; ++i)
			{
				// Each child gets a watcher that calls back here when it moves, toggles or
				// resizes.
				GridChild gridChild = transform.GetChild(i).gameObject.AddComponent<GridChild>();
				gridChild.GridParent = this;
			}
		}
	}

	void Update()
	{
		if (!Application.isPlaying)
		{
			UpdateChildPositions();
		}
	}

	/// <summary>
	/// Updates the positions of each child by setting it's local position to the height of all of the child heights combined.
	/// </summary>
	public void UpdateChildPositions()
	{
		// Starts at half the total height, so the stack is centred on the parent's origin.
		// Children are positioned by their local position and use sizeDelta as their height.
		float height = GetTotalHeightOfActiveChildren() / 2;
		for (int i = 0; i < transform.childCount; ++i)
		{
			RectTransform rt = transform.GetChild(i).GetComponent<RectTransform>();

			// Only altar the position if the child is not null and its game object is active
			if (rt != null && rt.gameObject.activeSelf)
			{
				rt.localPosition = new Vector3(0, height);
				height -= CellSpace;
				height -= rt.sizeDelta.y;
			}

			// If the game is running...
			if (Application.isPlaying)
			{
				// ..and the rect transform is not null..and doesn't already have a GridChild component
				if (rt != null && rt.GetComponent<GridChild>() == null)
					rt.gameObject.AddComponent<GridChild>();
			}
		}
	}

	/// <summary>
	/// Gets the combined height of all the active children.
	/// </summary>
	/// <returns>The total height of active children.</returns>
	float GetTotalHeightOfActiveChildren()
	{
		float height = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			// Like the layout loop, a child without a RectTransform is skipped.
			RectTransform rt = transform.GetChild(i).GetComponent<RectTransform>();

			// For each active child...
			if (rt != null && rt.gameObject.activeSelf)
			{
				// ...add their -height-
				height += rt.sizeDelta.y;
			}
		}
		return height;
	}
}
