using Orwell.Applications;
using Orwell.Saving;

/// <summary>
/// Gives the player a new objective: announced by the CommentaryTool (not while loading or when
/// commentaries are skipped) and listed in the in-game menu.
/// </summary>
public class NewObjectiveState : FlowState
{
	public TextLocalized ObjectiveText;
	public string TargetPersonId;

	public override void Execute()
	{
		base.Execute();
		if (!SaveGameManager.Instance.UpdatingGameFromSaveGame && !ApplicationManager.CommentaryTool.SkipCommentaries)
		{
			ApplicationManager.CommentaryTool.RegisterNewObjectiveChange(this);
		}
		ApplicationManager.IngameMenu.AddNewObjective(ObjectId, "New Objective", ObjectiveText.GetText(), TargetPersonId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
