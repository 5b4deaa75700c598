using UnityEngine;

/// <summary>
/// Hands each new minute of the in-game clock on to the flow: it ticks the flow, so states bound to
/// a clock time are checked at that minute.
/// </summary>
public class TimeEventManager : MonoBehaviour
{
	public static TimeEventManager Instance;

	private void Awake()
	{
		Instance = this;
	}

	public void NotifyTimeChange(int hour, int minute)
	{
		FlowFSMController.GetInstance().Tick();
	}
}
