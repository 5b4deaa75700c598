using Orwell.Applications;

/// <summary>
/// Sets the weather, temperature and motto of the day in the in-game menu.
/// </summary>
public class ChangeWeatherState : FlowState
{
	public string WeatherText;
	public int Degrees;
	public string Quote;

	public override void Execute()
	{
		base.Execute();
		ApplicationManager.IngameMenu.SetWeatherDescription(WeatherText);
		ApplicationManager.IngameMenu.SetDegree(Degrees);
		ApplicationManager.IngameMenu.SetMottOfTheDay(Quote);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
