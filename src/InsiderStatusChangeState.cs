using Orwell.Applications;

/// <summary>
/// Takes a device in the Insider online or offline.
/// </summary>
public class InsiderStatusChangeState : FlowState
{
	public string DeviceId;
	public bool IsOnline;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Insider.SetDeviceOnlineStatus(DeviceId, IsOnline);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
