/// <summary>
/// Plays a music piece or stinger, or stops the current atmo.
/// </summary>
public class PlayMusicState : FlowState
{
	public AtmoController.MusicPiece Music;

	public override void Execute()
	{
		base.Execute();
		AtmoController.GetInstance().PlayMusicPiece(Music);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
