using UnityEngine;

/// <summary>
/// Scale of the UI at the current resolution: the scale that the CanvasScaler gives the root
/// canvas, read from the root transform (as ToolTip reads it).
/// </summary>
public class ResolutionManager : MonoBehaviour
{
	public static ResolutionManager Instance;

	private void Awake()
	{
		Instance = this;
	}

	public float GetCurrentUIScaling()
	{
		return transform.root.localScale.x;
	}
}
