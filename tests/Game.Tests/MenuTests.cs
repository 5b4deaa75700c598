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

		// The saved profiles in file order, and the files' names.
		static System.Collections.Generic.List<SaveGame> Saves() => SaveGameManager.Instance.GetAllSaveGamesWithPath();
		static string[] Files() => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Directory.GetFiles(SaveFolder), Path.GetFileName));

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
			Play("click Settings/SoundDown", "click Settings/SoundDown", "click Settings/SoundDown", "click Settings/SoundDown");
			// The next start opens in the saved window mode, with the sound off as saved, though the slider starts at that value.
			Host.Reset();
			Program.Setup(Folder);
			BootWith();
			Click("SettingsButton");
			Assert.Equal((false, true), (Screen.fullScreen, GameObject.Find("Settings/Windowed").GetComponent<UnityEngine.UI.Toggle>().isOn));
			Assert.Equal(0f, AudioListener.volume);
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

		static void Type(string path, string text) => GameObject.Find(path).GetComponent<TMPro.TMP_InputField>().text = text;

		[Fact]
		public void EachCreationStepRefusesWhatIsMissingOrInvalid()
		{
			BootWith();
			Click("Slots/Slot1");
			Host.RunSeconds(2f);
			Type("CreateProfile_Step1/Name", "  ");
			Click("CreateProfile_Master/Next");
			Assert.Equal("Please choose a profile picture." + System.Environment.NewLine + "Please enter a name.", Text("CreateProfile_Master/Error"));
			Click("Portrait/PortraitGrid/Portrait2");
			Type("CreateProfile_Step1/Name", " Anna   Smith ");
			Click("CreateProfile_Master/Next");
			Assert.Null(GameObject.Find("CreateProfile_Master/Error"));
			Assert.Equal("NO CONNECTION", Text("CreateProfile_Step2/Title"));
			Host.RunSeconds(0.5f);
			Type("CreateProfile_Step2/EMail", "anna@example");
			Click("CreateProfile_Master/Next");
			Assert.Equal("Please enter a valid email address.", Text("CreateProfile_Master/Error"));
			Host.RunSeconds(3f);
			Type("CreateProfile_Step2/EMail", "");
			Click("CreateProfile_Master/Next");
			Click("CreateProfile_Master/Next");
			Assert.Equal("You must agree to the stated terms.", Text("CreateProfile_Master/Error"));
			Click("CreateProfile_Master/Cancel");
			Host.RunSeconds(1f);
			Assert.NotNull(GameObject.Find("Slots/Slot1/createProfileContent"));
			Assert.Empty(Files());
		}

		// With the list service's address set, step 2 offers the e-mail field, and the new profile's sign-up arrives there.
		[Fact]
		public void ANewProfileWithAnEMailIsSignedUpAtTheListService()
		{
			var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			free.Start();
			int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			string file = Path.Combine(Folder, "signups.txt");
			using var service = new ListService(port, file);
			System.Environment.SetEnvironmentVariable("NEWSLETTER_ADDRESS", service.Address);
			try { BootWith(); }
			finally { System.Environment.SetEnvironmentVariable("NEWSLETTER_ADDRESS", null); }
			Click("Slots/Slot1");
			Assert.True(InRealTime(() => Orwell.UI.MailChimpSubscriber.Instance.LastInternetConnectionTestResult));
			Click("Portrait/PortraitGrid/Portrait2");
			Type("CreateProfile_Step1/Name", " Anna  Maria Smith ");
			Click("CreateProfile_Master/Next");
			Assert.Equal(("DID YOU KNOW?", true), (Text("CreateProfile_Step2/Title"), GameObject.Find("CreateProfile_Step2/EMail").GetComponent<TMPro.TMP_InputField>().enabled));
			Type("CreateProfile_Step2/EMail", "anna@example.com");
			Click("CreateProfile_Master/Next");
			Click("CreateProfile_Step3/Terms");
			Click("CreateProfile_Master/Next");
			Assert.True(InRealTime(() => File.Exists(file) && File.ReadAllText(file) == "anna@example.com\tAnna\tMaria Smith\n"));
		}

		// The network answers in real time: the game's frames go on until the condition holds (five seconds at most).
		static bool InRealTime(System.Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++)
			{
				System.Threading.Thread.Sleep(50);
				Host.RunSeconds(0.05f);
			}
			return condition();
		}

		// The three creation steps, from a click on the first slot to the recruiter window.
		static void CreateUpToTheRecruiters()
		{
			Click("Slots/Slot1");
			Host.RunSeconds(2f);
			Click("Portrait/PortraitGrid/Portrait2");
			Type("CreateProfile_Step1/Name", "Anna Smith");
			foreach (var step in new[] { "Next", "Next", "Terms", "Next" }) { Click(step == "Terms" ? "CreateProfile_Step3/Terms" : "CreateProfile_Master/Next"); Host.RunSeconds(1f); }
			Assert.True(Host.RunUntil(() => GameObject.Find("RecruiterWindow") != null, 10f));
			Host.RunSeconds(1f);
		}

		// Cancel during the test resets its flow and unloads it; the next creation runs the test again from its start.
		[Fact]
		public void CancellingTheAptitudeTestAndCreatingAgainLogsNoException()
		{
			BootWith();
			var log = new StringWriter();
			Host.LogWriter = log;
			for (int attempt = 1; attempt <= 2; attempt++)
			{
				CreateUpToTheRecruiters();
				foreach (var button in new[] { "Next", "Next", "Next" }) { Click("CreateProfile_Master/" + button); Host.RunSeconds(1f); }
				Assert.Equal("Aptitude test, step 3", Text("Reader/Window/headerWebsiteLabel"));
				// The test's phase (a static of the game's) ends only with its scene: each attempt is cancelled.
				Click("CreateProfile_Master/Cancel");
				Host.RunSeconds(3f);
				Assert.False(SceneManager.GetSceneByName("AptitueTest").isLoaded);
			}
			Assert.DoesNotContain("Exception", log.ToString());
			Assert.DoesNotMatch("'Recruiter[0-9]' is inactive", log.ToString());   // the window's clean-up shrinks its slots at once
		}

		[Fact]
		public void ANewProfileRunsTheAptitudeTestIsSavedWhenItEndsAndAfterTheIntroPlaysDayOne()
		{
			BootWith();
			CreateUpToTheRecruiters();
			for (int step = 1; step <= MenuAptitudeTest.Steps; step++)
			{
				Click("CreateProfile_Master/Next");
				Host.RunSeconds(1f);
				Assert.Equal("Aptitude test, step " + step, Text("Reader/Window/headerWebsiteLabel"));
			}
			Assert.Null(GameObject.Find("CreateProfile_Master/Next"));
			// The test ends with the player's upload: the page's chunk dragged onto the applicant's profile.
			Click("ProfileIcon");
			Click("PersonNode(Clone)");
			Assert.Empty(Files());
			Commands.Run(new StringReader("drag Step8/data_applicant DataChunkDropArea passed"), TextWriter.Null);
			Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Intro", 20f));
			Assert.False(SceneManager.GetSceneByName("AptitueTest").isLoaded);
			Assert.Equal(new[] { "profile1.isg" }, Files());
			Assert.Equal(("Anna Smith", 2), (Saves()[0].PlayerName, Saves()[0].PlayerPortrait));
			// The intro's end logs the new profile in: the game scene replaces the intro and the menu, and day 1 begins.
			Click("Intro/Continue");
			Assert.True(Host.RunUntil(() => !SceneManager.GetSceneByName("MainMenu").isLoaded, 10f));
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			Assert.False(SceneManager.GetSceneByName("Intro").isLoaded);
			Assert.True(Host.RunUntil(() => GameObject.Find("modalUi/objectiveTextModal")?.GetComponent<TMPro.TMP_Text>().text == "Upload one data chunk on day 1", 10f));
			Assert.Equal("Anna Smith", SaveGameManager.Instance.CurrentSession.PlayerName);
		}

		[Fact]
		public void DeletingAProfileRenumbersTheOthers()
		{
			BootWith("Anna", "Ben", "Cleo");
			Click("Slot2/profileContent/optionsButton");
			Click("ProfileOptions/Delete");
			Host.RunSeconds(0.5f);
			Click("NoButton");
			Assert.Equal("Ben", Saves()[1].PlayerName);
			Click("ProfileOptions/Delete");
			Host.RunSeconds(0.5f);
			Click("YesButton");
			Host.RunSeconds(3f);
			Assert.Equal(new[] { "profile1.isg", "profile2.isg" }, Files());
			Assert.Equal(("Anna", "Cleo"), (Saves()[0].PlayerName, Saves()[1].PlayerName));
			Assert.Equal(new[] { "Slot1", "Slot3", "Slot4" }, ActiveSlots());
			Assert.Equal("Profile 02", Text("Slot3/profileNumberLabel"));
		}

		// With one or two profiles, the hidden slots hold no save: the deleted profile's file goes, and no blank one is written.
		[Fact]
		public void DeletingTheSecondOfTwoAndThenTheOnlyProfileLeavesNoFile()
		{
			BootWith("Anna", "Ben");
			foreach (var slot in new[] { "Slot2", "Slot1" })
			{
				Click(slot + "/profileContent/optionsButton");
				Click("ProfileOptions/Delete");
				Host.RunSeconds(0.5f);
				Click("YesButton");
				Host.RunSeconds(3f);
				Assert.Equal(slot == "Slot2" ? new[] { "profile1.isg" } : new string[0], Files());
			}
		}

		// Boots with a profile that has played the three days and loads this episode from the profile's options.
		static void LoadEpisode(int episode)
		{
			var played = new SaveGame { PlayerName = "Anna", PlayerPortrait = 1 };
			played.AddConditionMetState(0, 11);
			played.AddConditionMetState(1, 12);
			played.AddConditionMetState(2, ProductManager.CurrentProduct.LastGameState);
			foreach (var chunk in new[] { "data_anna_job", "data_anna_choir", "data_anna_garden" })
				played.SessionChunks.Add(chunk, new ChunkInfo { WasDiscovered = true, WasSubmitted = true });
			Boot();
			SaveGameManager.Instance.SavingSaveGameName = "profile1";
			SaveGameManager.Instance.SaveSessionToFile(false, played, true);
			Host.RunSeconds(6f);
			Click("Slot1/profileContent/optionsButton");
			Assert.Equal("Days on duty: 3", Text("ProfileOptions/profileDayOnDuty"));
			Click("ProfileOptions/Episode" + episode);
			Click("ProfileOptions/loadEpisodeButton");
			Host.RunSeconds(0.5f);
			Click("YesButton");
		}

		[Fact]
		public void LoadingAnEarlierEpisodeRewindsTheSaveAndLogsIn()
		{
			LoadEpisode(1);
			Assert.True(Host.RunUntil(() => !SceneManager.GetSceneByName("MainMenu").isLoaded, 10f));
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			// The played days are gone; the game records the first day again from its start.
			var save = Saves()[0];
			int day = 0;
			Assert.Equal(("Anna", 1), (save.PlayerName, save.GetCurrentDay()));
			Assert.DoesNotContain(new long[] { 11, 12, ProductManager.CurrentProduct.LastGameState }, id => save.HasStateConditionMet(id, ref day));
		}

		// A later episode keeps the days before it: the rewind finds the later days' flows where the game reads them, and
		// removes their chunks (day 2's and day 3's) only.
		[Fact]
		public void LoadingALaterEpisodeKeepsTheDaysBeforeIt()
		{
			var log = new StringWriter();
			Host.LogWriter = log;
			LoadEpisode(2);
			var save = Saves()[0];
			int day = 0;
			Assert.Equal((true, false), (save.HasStateConditionMet(11, ref day), save.HasStateConditionMet(12, ref day)));
			Assert.Equal(new[] { "data_anna_job" }, save.SessionChunks.Keys);
			Assert.DoesNotContain("GetFlowStateCollectionObject", log.ToString());
		}

		// The in-game Quit asks first: No leaves the game as it is, Yes writes the save before quitting (in the editor the quit
		// then returns, so the test's process goes on).
		[Fact]
		public void QuitAsksFirstAndYesSavesBeforeQuitting()
		{
			LogIn();
			DayTests.StartDay(1);
			string save = Path.Combine(SaveFolder, "profile1.isg");
			Application.isEditor = true;
			try
			{
				// The in-game menu pauses the day, so nothing else saves while it is open.
				Play("key Escape");
				File.Delete(save);
				Play("click ingameMenuUI/quitButton");
				Assert.StartsWith("Quit ", Text("MenuPopUp/ElementsParent/TitleLabel"));
				Click("NoButton");
				Assert.False(File.Exists(save));
				Play("click ingameMenuUI/quitButton", "click YesButton");
				Assert.Equal("Alex", Assert.Single(Saves()).PlayerName);
			}
			finally { Application.isEditor = false; }
		}
	}
}
