namespace Game.Tests
{
	using System;
	using System.IO;
	using UnityEngine;
	using Xunit;

	// Every test starts the engine afresh from the start program's set-up, with a temporary HOME for saves.
	public abstract class GameTest : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Host.Reset();
			// The game's static references to a previous session's links, drops and drags go, as when it returns to the menu.
			Orwell.Applications.HyperLink.ClearAllReferences();
			UpdateDrop.ClearAllReferences();
			UpdateDrag.ClearAllReferences();
			Host.LogWriter = TextWriter.Null;
			Environment.SetEnvironmentVariable("HOME", Folder);
			Program.Setup(Folder);
		}

		protected static void Boot() =>
			Host.LoadFirstScene(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.MainMenuLoader));

		public void Dispose()
		{
			Host.Reset();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection { }
}
