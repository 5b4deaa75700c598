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

		static SaveGame Load(int profile)
		{
			var path = SaveFolder + "profile" + profile + ".isg";
			if (!File.Exists(path)) return null;
			SaveGameManager.Instance.LoadingSaveGamePath = path;
			return (SaveGame)typeof(SaveGameManager).GetMethod("LoadSessionFromFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(SaveGameManager.Instance, null);
		}

		[Fact]
		public void TheMenuOpensOnTheProfileViewWithOneSlotPerProfileAndACreateSlot()
		{
			BootWith();
			Assert.NotNull(GameObject.Find("Header/FirstStart"));
			Assert.Equal(new[] { "Slot1" }, ActiveSlots());
			Host.Reset();
			Program.Setup(Folder);
			BootWith("Anna", "Ben");
			Assert.Null(GameObject.Find("Header/FirstStart"));
			Assert.Equal(new[] { "Slot1", "Slot2", "Slot3" }, ActiveSlots());
			Assert.Equal(("Anna", "Ben"), (Text("Slot1/profileContent/profileNameLabel"), Text("Slot2/profileContent/profileNameLabel")));
			Assert.NotNull(GameObject.Find("Slot3/createProfileContent"));
		}

		static string[] ActiveSlots() =>
			System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(GameObject.Find("Slots").GetComponentsInChildren<UIProfileSlot>(), s => s.name));

		[Fact]
		public void SettingsStoreAndApplyTheVolumesAndTheWindowMode()
		{
			BootWith();
			Click("SettingsButton");
			Click("Settings/SoundDown");
			Click("Settings/VoiceOverDown");
			Click("Settings/Fullscreen");
			Assert.Equal((0.6f, 0.6f), (AudioListener.volume, PlayerPrefs.GetFloat("MusicVolume")), new Near());
			Assert.Equal((0.8f, 0.8f), (AtmoController.CurrentVoiceOverVolumeSetting, PlayerPrefs.GetFloat("VoiceOverVolume")), new Near());
			Assert.Equal((true, 1), (Screen.fullScreen, PlayerPrefs.GetInt("WindowToggle")));
			Click("Settings/Windowed");
			Assert.Equal((false, 0), (Screen.fullScreen, PlayerPrefs.GetInt("WindowToggle")));
		}

		class Near : System.Collections.Generic.IEqualityComparer<(float, float)>
		{
			public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 1e-4 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4;
			public int GetHashCode((float, float) a) => 0;
		}

		[Fact]
		public void AFilledSlotLogsInToTheGameScene()
		{
			BootWith("Anna");
			Click("Slots/Slot1");
			Assert.True(Host.RunUntil(() => !SceneManager.GetSceneByName("MainMenu").isLoaded, 10f));
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			Assert.Equal("Anna", SaveGameManager.Instance.CurrentSession.PlayerName);
		}
	

		[Fact]
		public void DeletingAProfileRenumbersTheOthers()
		{
			BootWith("Anna", "Ben", "Cleo");
			Click("Slot2/profileContent/optionsButton");
			Click("ProfileOptions/Delete");
			Host.RunSeconds(0.5f);
			Click("NoButton");
			Assert.Equal("Ben", Load(2).PlayerName);
			Click("ProfileOptions/Delete");
			Host.RunSeconds(0.5f);
			Click("YesButton");
			Host.RunSeconds(3f);
			Assert.Equal(("Anna", "Cleo", null), (Load(1).PlayerName, Load(2).PlayerName, Load(3)));
			Assert.Equal(new[] { "Slot1", "Slot3", "Slot4" }, ActiveSlots());
			Assert.Equal("Profile 02", Text("Slot3/profileNumberLabel"));
		}

		[Fact]
		public void LoadingAnEarlierEpisodeRewindsTheSaveAndLogsIn()
		{
			var played = new SaveGame { PlayerName = "Anna", PlayerPortrait = 1 };
			played.AddConditionMetState(0, 11);
			played.AddConditionMetState(1, 12);
			played.AddConditionMetState(2, ProductManager.CurrentProduct.LastGameState);
			Boot();
			SaveGameManager.Instance.SavingSaveGameName = "profile1";
			SaveGameManager.Instance.SaveSessionToFile(false, played, true);
			Host.RunSeconds(6f);
			Click("Slot1/profileContent/optionsButton");
			Assert.Equal("Days on duty: 3", Text("ProfileOptions/profileDayOnDuty"));
			Click("ProfileOptions/Episode1");
			Click("ProfileOptions/loadEpisodeButton");
			Host.RunSeconds(0.5f);
			Click("YesButton");
			Assert.True(Host.RunUntil(() => !SceneManager.GetSceneByName("MainMenu").isLoaded, 10f));
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			Assert.Equal(("Anna", 1, 0), (Load(1).PlayerName, Load(1).GetCurrentDay(), Load(1).GetTotalConditionMetCount()));
		}

		[Fact]
		public void QuitAsksFirstAndYesQuits()
		{
			BootWith();
			Application.isEditor = true;
			try
			{
				Click("QuitButton");
				Host.RunSeconds(0.5f);
				Assert.Equal("Quit Orwell", Text("MenuPopUp/ElementsParent/TitleLabel"));
				Click("NoButton");
				Assert.Null(GameObject.Find("MenuPopUp/ElementsParent"));
				Click("QuitButton");
				Host.RunSeconds(0.5f);
				Click("YesButton");
			}
			finally { Application.isEditor = false; }
		}
	}
}
