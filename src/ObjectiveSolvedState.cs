using Orwell.Applications;

/// <summary>
/// Marks an objective as solved, in the CommentaryTool if it announced the objective and in the
/// in-game menu.
/// </summary>
public class ObjectiveSolvedState : FlowState
{
	public NewObjectiveState ObjectiveState;

	public override void Execute()
	{
		base.Execute();
		CommentaryTool commentaryTool = ApplicationManager.CommentaryTool;
		if (commentaryTool._objectivesToSolve.Contains(ObjectiveState) || commentaryTool._objectiveChangesToDisplay.Contains(ObjectiveState))
		{
			commentaryTool.RegisterNewObjectiveChange(this);
		}
		ApplicationManager.IngameMenu.SetObjectiveCompleted(ObjectiveState.ObjectId, ObjectiveState.TargetPersonId);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
