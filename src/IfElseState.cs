using System.Collections.Generic;
using Orwell.Saving;

/// <summary>
/// Branches on other states: leaves by pin 0 if at least CountSolved of the solved entities have
/// their conditions met and at least CountUnsolved of the unsolved entities have not, else by pin 1.
/// The outcome is saved, and taken from the savegame while loading.
/// </summary>
public class IfElseState : FlowState
{
	public List<FlowState> SolvedEntities;
	public List<FlowState> UnsolvedEntities;
	public int CountSolved;
	public int CountUnsolved;

	protected override ushort EvaluateOutgoingConnectionPin()
	{
		SaveGameManager saveGameManager = SaveGameManager.Instance;
		if (saveGameManager.UpdatingGameFromSaveGame)
		{
			return saveGameManager.RequestIfElseOutcomeFromSession(_objectId);
		}

		int solved = SolvedEntities.FindAll(state => state.ConditionsMet).Count;
		int unsolved = UnsolvedEntities.FindAll(state => !state.ConditionsMet).Count;
		ushort outcome = (ushort)(solved >= CountSolved && unsolved >= CountUnsolved ? 0 : 1);
		saveGameManager.AddIfElseOutcomeToSession(_objectId, outcome);
		return outcome;
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
