using Orwell.Applications;
using Orwell.Documents;

/// <summary>
/// Gives the player access to a device in the Insider.
/// </summary>
public class InsiderAccessState : FlowState
{
	public string DeviceId;
	public string DeviceOwnerId;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Insider.AddDeviceBookmark(DeviceId, DeviceOwnerId, Cosmos.GetInstance().GetInsiderDevice(DeviceId).Type);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
