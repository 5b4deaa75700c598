namespace Game.Tests
{
	using System;
	using System.IO;
	using System.Linq;
	using Orwell.Saving;
	using TMPro;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using Xunit;

	// Every test starts the engine afresh from the start program's set-up, with a temporary HOME for saves.
	public abstract class GameTest : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Host.Reset();
			// The game's static references to a previous session's links, drops, drags and changed flow states go, as when it returns to the menu.
			Orwell.Applications.HyperLink.ClearAllReferences();
			UpdateDrop.ClearAllReferences();
			UpdateDrag.ClearAllReferences();
			FlowFSMController.DirtyStates.Clear();
			FlowFSMController.DirtyConnections.Clear();
			Host.LogWriter = TextWriter.Null;
			Environment.SetEnvironmentVariable("HOME", Folder);
			Program.Setup(Folder);
		}

		protected static void Boot() =>
			Host.LoadFirstScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenuLoader));

		// The player's typed commands (start/Commands.cs); none may answer with a complaint.
		protected static void Play(params string[] commands)
		{
			var output = new StringWriter();
			Commands.Run(new StringReader(string.Join("\n", commands)), output);
			Assert.All(output.ToString().Split('\n').Skip(1), line => Assert.Equal("", line.Trim()));
		}

		protected static void Click(string path) => Play("click " + path);
		protected static void Drag(string from, string to) => Play("drag " + from + " " + to);
		protected static string Text(string path) => GameObject.Find(path)?.GetComponent<TMP_Text>().text;
		protected static bool Shown(string path) => GameObject.Find(path) != null;

		// Boots with the given profile saved as the first one (a new one named Alex if none is given) and logs in to it.
		protected static void LogIn(SaveGame save = null)
		{
			Boot();
			SaveGameManager.Instance.SavingSaveGameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + 1;
			SaveGameManager.Instance.SaveSessionToFile(false, save ?? new SaveGame { PlayerName = "Alex" }, true);
			Host.RunSeconds(6f);
			LogInFromMenu();
		}

		// A click on the first profile slot: the game scene loads and becomes active, and the main menu goes.
		protected static void LogInFromMenu()
		{
			Click("Slots/Slot1");
			Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Game" && !SceneManager.GetSceneByName("MainMenu").isLoaded, 10f));
		}

		public void Dispose()
		{
			Host.Reset();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection { }
}
