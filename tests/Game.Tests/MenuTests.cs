namespace Game.Tests
{
	using System.IO;
	using Orwell.Saving;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.SceneManagement;
	using Xunit;

	// The main menu's jobs, played through the start's scenes: profiles, settings, saves, options and quitting.
	[Collection("engine")]
	public class MenuTests : GameTest
	{
		static string SaveFolder => SaveGameManager.GetDefaultLocalSavegamePath().FullName;

		// Boots to the main menu with these profiles saved (profile1, profile2, ...) and waits until it shows.
		static void BootWith(params string[] names)
		{
			Boot();
			for (int i = 0; i < names.Length; i++)
			{
				SaveGameManager.Instance.SavingSaveGameName = "profile" + (i + 1);
				SaveGameManager.Instance.SaveSessionToFile(false, new SaveGame { PlayerName = names[i], PlayerPortrait = i }, true);
			}
			Host.RunSeconds(6f);
		}

		static void Click(string path)
		{
			Assert.True(EventSystem.Click(GameObject.Find(path) ?? throw new System.ArgumentException(path), Vector2.zero));
			Host.RunSeconds(0.5f);
		}

		static string Text(string path) => GameObject.Find(path).GetComponent<TMPro.TMP_Text>().text;

		[Fact]
		public void AFilledSlotLogsInToTheGameScene()
		{
			BootWith("Anna");
			Click("Slots/Slot1");
			Assert.True(Host.RunUntil(() => !SceneManager.GetSceneByName("MainMenu").isLoaded, 10f));
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			Assert.Equal("Anna", SaveGameManager.Instance.CurrentSession.PlayerName);
		}
	}
}
