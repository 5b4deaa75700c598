/*
 * Drives the game scene through its days with clicks, key presses and waits in game time, and
 * checks the texts and visibility of named UI objects at each step. StartDay, LogOut and EndDay
 * give the shared way into and out of a day. Several tests leave to the main menu and log in again
 * to check that the save brings back the day, the clock, the weather, the bookmarks and the waits
 * still running. The engine collection keeps these tests from running in parallel with other
 * classes in it.
 */
namespace Game.Tests
{
	using System.Linq;
	using Orwell.Saving;
	using TMPro;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.SceneManagement;
	using Xunit;

	// The story flow of the game scene (start/Days.cs): from logging in to a profile through the days, the summary,
	// the in-game menu and the ending, back to the main menu.
	[Collection("engine")]
	public class DayTests : GameTest
	{
		const string Forward = "modalUi/forwardImageButton", Logout = "LogoutTool/logoutToDebriefing", NextDay = "debriefingUI/nextDayButton";

		/// <summary>
		/// The half second after the key lets the menu open or close before the caller reads it.
		/// </summary>
		static void Escape() { Input.PressKey(KeyCode.Escape); Host.RunSeconds(0.5f); }
		/// <summary>
		/// True only once the main menu is active and the Game scene has also unloaded, so a wait
		/// on it covers the whole switch back.
		/// </summary>
		static bool InMainMenu() => SceneManager.GetActiveScene().name == "MainMenu" && !SceneManager.GetSceneByName("Game").isLoaded;

		// Waits for the day's objective, then clicks it and the two commentary lines away.
		internal static void StartDay(int day)
		{
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day " + day, 15f));
			// The 1.5 s after each click lets the next line show before the next click, so the run
			// takes 4.5 s of game time.
			for (int i = 0; i < 3; i++) { Click(Forward); Host.RunSeconds(1.5f); }
		}

		static void EndDay(int day)
		{
			StartDay(day);
			LogOut(day);
		}

		static void LogOut(int day)
		{
			// Only day 1 has content that must be played before its logout shows; on other days
			// the logout is awaited for at most Days.DelaySeconds.
			if (day == 1) PlayDayOne();
			Assert.True(Host.RunUntil(() => Shown(Logout), Days.DelaySeconds));
			Click(Logout);
			Click("YesButton");
		}

		// Day 1's logout waits for the content that follows its upload: the news with the server connection lost and
		// back, then Dana's chat and call, each tuned in.
		static void PlayDayOne()
		{
			AppsTests.Upload();
			AppsTests.Reconnect();
			// Each prompt is accepted with YesButton, and the logout must still be hidden when the
			// prompt comes, so the day's content holds back the end of the day.
			foreach (var prompt in new[] { "Dana Reed messaging Chris Stone", "Dana Reed calling Chris Stone" })
			{
				Assert.True(Host.RunUntil(() => Text(AppsTests.Prompt) == prompt, AppsContent.MessagesDelay));
				Assert.False(Shown(Logout));
				Click("YesButton");
			}
			Assert.True(Host.RunUntil(() => Shown(Logout), 20f));
			Assert.True(Cosmos.GetInstance().GetChat(AppsContent.CallId).HasEnded);
		}

		[Fact]
		public void ADayStartsWithTheSceneAndItsWaitsHoldTheFlow()
		{
			float start = 0;
			// Records the game time at which the Game scene loads; loads of other scenes keep the
			// earlier value.
			SceneManager.sceneLoaded += (scene, mode) => start = scene.name == "Game" ? Time.time : start;
			LogIn();
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day 1", 10f));
			Assert.Equal("1 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
			Click(Forward);
			Assert.True(Host.RunUntil(() => Text("modalUi/commentTextModal") == "Good morning. This is day 1.", 2f));
			// A second later the line is unchanged, because the commentary waits for a click and
			// not for a timer.
			Host.RunSeconds(1f);
			Assert.Equal("Good morning. This is day 1.", Text("modalUi/commentTextModal"));
			Click(Forward);
			Assert.True(Host.RunUntil(() => Text("modalUi/commentTextModal") == "Click through, then wait for the end of the day.", 2f));
			// The day's content holds the logout past the day's delay, from the day's start, shortly after the scene's.
			Host.RunSeconds(start + Days.DelaySeconds + 1.5f - Time.time);
			// Past that point the logout is still hidden and the counter still asks for one
			// upload, since nothing was uploaded.
			Assert.False(Shown(Logout));
			Assert.Equal("1 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
		}

		[Fact]
		public void TheSummaryLeadsToTheNextDayAndAfterTheLastToTheTeaserAndTheMenu()
		{
			var faults = new System.Collections.Generic.List<string>();
			// Collects animation faults logged anywhere in the run; they are checked once, at the
			// end.
			Host.Logged += (type, message) => { if (message.StartsWith("Could not perform animations")) faults.Add(message); };
			LogIn();
			EndDay(1);
			Assert.Equal("Summary Day 1", Text("debriefingUI/summaryDayXLabel"));
			Assert.True(Host.RunUntil(() => Text("globalEntryParent/GlobalEntry(Clone)/Text") == "Your work of day 1 is done.", 3f));
			Click(NextDay);
			// Day 1's content has run: day 2 opens online, without its messages, and with its own weather.
			StartDay(2);
			Assert.Equal(Color.white, Orwell.Applications.ApplicationManager.GetInstance()._wallpaper.color);
			Assert.False(Shown("modalUi"));
			Assert.False(Shown(AppsTests.Prompt));
			Assert.Equal(new[] { "Cloudy", "16°C", "Look twice." }, Weather());
			LogOut(2);
			Click(NextDay);
			EndDay(3);
			Assert.Equal("Summary Day 3", Text("debriefingUI/summaryDayXLabel"));
			// Waiting out the last day's delay on day 3's summary must not start the end
			// animation; the next-day button then leads to the teaser.
			Host.RunSeconds(Days.LastDayDelaySeconds);
			Assert.False(EndOfGameAnimation.AnimationIsRunning);
			Click(NextDay);
			Assert.True(Host.RunUntil(() => Shown("mainMenuButtonCentered"), 5f));
			Assert.Equal("To be continued", Text("Teaser3/Text"));
			Click("mainMenuButtonCentered");
			Assert.True(Host.RunUntil(InMainMenu, 10f));
			Assert.Empty(faults);   // the teaser's button fades in its own graphics
		}

		[Fact]
		public void ProgressIsSavedAndLoggingInAgainReplaysIt()
		{
			LogIn();
			EndDay(1);
			Click(NextDay);
			StartDay(2);
			// Day 2 is left once its logout shows, and after the replay that state must come back.
			Assert.True(Host.RunUntil(() => Shown(Logout), Days.DelaySeconds));
			Escape();
			Click("ingameMenuUI/toMainMenuButton");
			Click("YesButton");
			Assert.True(Host.RunUntil(InMainMenu, 10f));

			LogInFromMenu();
			Assert.True(Host.RunUntil(() => !SaveGameManager.Instance.UpdatingGameFromSaveGame, 20f));
			// 5 s more pass before the checks: day 2's date, the logout shown, no commentary, and
			// one upload still to make.
			Host.RunSeconds(5f);
			Assert.Equal("April 14, 2017", Text("DateTool/dateLabel"));
			Assert.True(Shown(Logout));
			Assert.False(Shown("CommentaryTool/modalUi"));
			Assert.Equal("1 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
		}

		/// <summary>
		/// Names of every bookmark under the Insider application, inactive ones included, sorted so
		/// that two calls compare equal whatever the order in the hierarchy.
		/// </summary>
		static string[] InsiderBookmarks() =>
			Orwell.Applications.ApplicationManager.Insider.GetComponentsInChildren<InsiderDocumentBookmark>(true).Select(b => b.name).OrderBy(n => n).ToArray();

		[Fact]
		public void LoggingInAgainReplaysTheBookmarksAndADelayLeftRunningWaitsItsTimeAgain()
		{
			LogIn();
			StartDay(1);
			// The diary's bookmark goes to its decrypted version.
			Assert.True(Host.RunUntil(() => InsiderBookmarks().Contains(AppsContent.DiaryDecrypted), AppsContent.DecryptionDelay + 2));
			var bookmarks = InsiderBookmarks();
			Assert.DoesNotContain(AppsContent.Diary, bookmarks);
			AppsTests.Upload();
			Host.RunSeconds(3f);
			Escape();
			Click("ingameMenuUI/toMainMenuButton");
			Click("YesButton");
			Assert.True(Host.RunUntil(InMainMenu, 10f));

			Click("Slots/Slot1");
			// The load flag is also false before loading starts, so the wait first sees it turn
			// true; a wait for false alone would pass at once.
			Assert.True(Host.RunUntil(() => SaveGameManager.Instance.UpdatingGameFromSaveGame, 10f));
			Assert.True(Host.RunUntil(() => !SaveGameManager.Instance.UpdatingGameFromSaveGame, 20f));
			float loaded = Time.time;
			Assert.Equal(bookmarks, InsiderBookmarks());
			// The upload the save was taken in completes with the clock running.
			Assert.True(Host.RunUntil(() => Text("TimeTool/timeLabel") == "12:10 AM", 5f));
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal")?.EndsWith(AppsTests.Lost) == true, AppsContent.NewsDelay + 2));
			// The news comes between NewsDelay and one second more after the load, and so do the
			// messages below: each delay waits its whole time again from the replay, not only what
			// was left of it.
			Assert.InRange(Time.time - loaded, AppsContent.NewsDelay, AppsContent.NewsDelay + 1);
			AppsTests.Reconnect();
			Assert.True(Host.RunUntil(() => Text(AppsTests.Prompt) == "Dana Reed messaging Chris Stone", AppsContent.MessagesDelay));
			Assert.InRange(Time.time - loaded, AppsContent.MessagesDelay, AppsContent.MessagesDelay + 1);
			// One prompt, one pause of the upload time: archiving the chat lets the clock run again.
			Click("NoButton");
			Assert.False(UploadTimeDimension.Pause);
		}

		/// <summary>
		/// Reads the in-game menu's weather description, temperature and motto, opening the menu
		/// with Escape and closing it again.
		/// </summary>
		static string[] Weather()
		{
			Escape();
			var weather = new[] { "weatherDescriptionLabel", "degreeLabel", "mottoOfTheDayLabel" }.Select(l => Text("ingameMenuUI/" + l)).ToArray();
			Escape();
			return weather;
		}

		// A chunk of a Reader page onto Anna's profile (open beside it), uploaded once the clock shows the time given.
		static void UploadToAnna(string text, string words, string time)
		{
			Play("drag " + text + " Profile/DataChunkDropArea " + words);
			Assert.True(Host.RunUntil(() => Text("TimeTool/timeLabel") == time, 15f));
		}

		[Fact]
		public void TheClockTurnsTheWeatherAndTheUploadsRaiseAndReleaseTheirWaitAlsoAcrossAReplay()
		{
			LogIn();
			StartDay(1);
			Assert.Equal(new[] { "Sunny", "21°C", "Every detail counts." }, Weather());
			PlayDayOne();
			// The first upload moved the clock to ten past twelve: rain, for twenty minutes from then.
			Assert.Equal(new[] { "Rain", "14°C", "Every detail counts." }, Weather());
			Escape();
			Click("ingameMenuUI/toMainMenuButton");
			Click("YesButton");
			Assert.True(Host.RunUntil(InMainMenu, 10f));
			LogInFromMenu();
			Assert.True(Host.RunUntil(() => Shown(Logout), 20f));
			Assert.Equal("12:10 AM", Text("TimeTool/timeLabel"));
			Assert.Equal("Rain", Weather()[0]);

			// The solved objective asked one upload more than the two counted from the day's start.
			Play("wait 10", "click ReaderIcon", "click ProfileIcon", "click Persons Anna Adler", "click Bookmarks Front page", "wait 2");
			// Each upload here moves the clock on ten minutes: 12:20 still has the rain, and at
			// 12:30, twenty minutes after 12:10, it gives way to clearing up.
			UploadToAnna(Documents.Home + "/Text3", "a colleague", "12:20 AM");
			Assert.Equal("Rain", Weather()[0]);
			Play("click " + Documents.Home + "/Text1 the blog", "wait 2");
			// One upload after the replay is not yet enough, because the ticker waits for the
			// second.
			Assert.NotEqual(Days.UploadsDone, Text("TickerTool/text"));
			UploadToAnna(Documents.Blog + "/Text0", "Ben Berger", "12:30 AM");
			Assert.True(Host.RunUntil(() => Text("TickerTool/text") == Days.UploadsDone, 5f));
			Assert.Equal(new[] { "Clearing up", "17°C", "Every detail counts." }, Weather());
		}

		[Fact]
		public void TheEscapeMenuPausesAndShowsTheObjectives()
		{
			LogIn();
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day 1", 10f));
			// Escape opens nothing while the objective modal is up; after 4 s and two forward
			// clicks the same key opens the menu, which stops time until it closes.
			Escape();
			Assert.False(Shown("ingameMenuUI"));
			Host.RunSeconds(4f);
			Click(Forward);
			Host.RunSeconds(1.5f);
			Click(Forward);
			Host.RunSeconds(1.5f);
			Escape();
			Assert.True(Shown("ingameMenuUI"));
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("Upload one data chunk on day 1", Text("newObjectiveParent/NewObjective(Clone)/objectiveTextLabel"));
			Escape();
			Assert.False(Shown("ingameMenuUI"));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheEndingPlaysTheEndAnimationAndTheCreditsThenTheMenu()
		{
			LogIn();
			EndDay(1);
			Click(NextDay);
			EndDay(2);
			Click(NextDay);
			StartDay(3);
			// Day 3 ends by itself: with no logout, the end animation starts within the day's
			// delay plus the last day's delay.
			Assert.True(Host.RunUntil(() => EndOfGameAnimation.AnimationIsRunning, Days.DelaySeconds + Days.LastDayDelaySeconds));
			Host.RunSeconds(1f);
			// The desktop is gone a second into the animation, the credits follow the montage, and
			// then the main menu returns.
			Assert.False(Shown("Desktop"));
			Assert.True(Host.RunUntil(() => Shown("Credits/Thanks"), Days.MontageSeconds + 40f));
			Assert.True(Host.RunUntil(InMainMenu, 120f));
		}
	
		[Fact]
		public void LeavingFromTheSummaryReopensItOnTheNextLogIn()
		{
			LogIn();
			EndDay(1);
			// The game is left from the summary's own menu button, and the next login must open
			// the summary again, not day 2.
			Click("debriefingUI/toMainMenuButton");
			Click("YesButton");
			Assert.True(Host.RunUntil(InMainMenu, 10f));
			LogInFromMenu();
			Assert.True(Host.RunUntil(() => Text("debriefingUI/summaryDayXLabel") == "Summary Day 1", 20f));
			Assert.True(Host.RunUntil(() => Text("globalEntryParent/GlobalEntry(Clone)/Text") == "Your work of day 1 is done.", 5f));
			Click(NextDay);
			StartDay(2);
		}

		[Fact]
		public void AnUploadMeetsTheWaitAndSolvesTheObjectiveWhereOtherActionsDoNot()
		{
			LogIn();
			StartDay(1);
			// A false event leaves the counter at one upload; a true one solves the objective
			// within 3 s and hides the counter UI.
			FlowEventManager.GetInstance().HandleEvent(false);
			Host.RunSeconds(1f);
			Assert.Equal("1 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
			FlowEventManager.GetInstance().HandleEvent(true);
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Solved: Upload one data chunk on day 1", 3f));
			Assert.False(Shown("FlowEventManager/counterUI"));
			Click(Forward);
			Escape();
			Assert.Equal("Upload one data chunk on day 1", Text("completedObjectiveParent/SolvedObjective(Clone)/objectiveTextLabel"));
			Assert.False(Shown("newObjectiveParent/NewObjective(Clone)"));
		}
	
		[Fact]
		public void TheLogoutWaitsUntilTheCommentaryIsClickedThrough()
		{
			LogIn();
			EndDay(1);
			Click(NextDay);
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day 2", 15f));
			// Only the objective is clicked away, so both commentary lines are still open.
			Click(Forward);
			Assert.True(Host.RunUntil(() => Shown(Logout), Days.DelaySeconds));
			Click(Logout);
			// While commentary is open the logout opens no confirmation; once both lines are
			// clicked through, it does.
			Assert.NotEqual("FINISH WORK?", Text("TitleLabel"));
			Click(Forward);
			Host.RunSeconds(1.5f);
			Click(Forward);
			Host.RunSeconds(1.5f);
			Click(Logout);
			Assert.Equal("FINISH WORK?", Text("TitleLabel"));
		}
	}
}
