using Orwell.Applications;

/// <summary>
/// Delivers a mail to the Listener.
/// </summary>
public class NewMailState : FlowState
{
	public long MailId;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.Listener.AddMail(MailId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
