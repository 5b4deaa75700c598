using UnityEngine;

/// <summary>
/// Present only in a build with a limited play time: at the end of a day it shows its time-over
/// overlay instead of the summary. Without one (Instance null) the game runs normally.
/// </summary>
public class PlayTimeLimit : MonoBehaviour
{
	public static PlayTimeLimit Instance;

	public OverlayController _timeOverOverlay;

	private void Awake()
	{
		Instance = this;
	}

	public void ShowTimeOverOverlay()
	{
		_timeOverOverlay.ShowOverlay(true);
	}
}
