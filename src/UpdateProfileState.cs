using System.Collections.Generic;
using Orwell.Applications;

/// <summary>
/// Adds an entry to a person's profile, replacing the less precise entries it removes.
/// </summary>
public class UpdateProfileState : FlowState
{
	public string PersonId;
	public Person.BaseData Field;
	public Person.DataEntry Data;
	public List<UpdateProfileState> RemovesProfileUpdates;
	public NewDataChunkState ParentChunkState;

	private bool _morePreciseDataSubmitted;

	/// <summary>
	/// Set when a more precise update removed this one; it is then not applied again.
	/// </summary>
	public bool MorePreciseDataSubmitted
	{
		get { return _morePreciseDataSubmitted; }
		set { _morePreciseDataSubmitted = value; }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		_morePreciseDataSubmitted = false;
	}

	public override void Execute()
	{
		base.Execute();
		// The entry knows its update, so that a drag of it names this state and a more precise update removes it.
		Data.updateStateId = _objectId;
		ApplicationManager.Profile.ApplyProfileUpdate(this);
	}

	public override bool WaitsForUserInteraction()
	{
		return false;
	}
}
