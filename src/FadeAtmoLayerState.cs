/// <summary>
/// Fades a layer of the current atmo in or out.
/// </summary>
public class FadeAtmoLayerState : FlowState
{
	public AtmoController.AtmoLayer AtmoLayer;
	public bool FadeIn;

	public override void Execute()
	{
		base.Execute();
		AtmoController.GetInstance().FadeAtmoLayer(AtmoLayer, FadeIn);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
