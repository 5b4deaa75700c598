using UnityEngine;

/// <summary>
/// The keys the game polls: Space and Escape skip comments, Escape also opens the in-game menu and
/// skips the credits.
/// </summary>
public static class InputManager
{
	public static bool GetSpaceDown()
	{
		return Input.GetKeyDown(KeyCode.Space);
	}

	public static bool GetESCKeyDown()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}
}
