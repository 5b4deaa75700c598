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

		static void Escape() { Input.PressKey(KeyCode.Escape); Host.RunSeconds(0.5f); }
		static bool InMainMenu() => SceneManager.GetActiveScene().name == "MainMenu" && !SceneManager.GetSceneByName("Game").isLoaded;

		// Waits for the day's objective, then clicks it and the two commentary lines away.
		internal static void StartDay(int day)
		{
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day " + day, 15f));
			for (int i = 0; i < 3; i++) { Click(Forward); Host.RunSeconds(1.5f); }
		}

		static void EndDay(int day)
		{
			StartDay(day);
			Assert.True(Host.RunUntil(() => Shown(Logout), Days.DelaySeconds));
			Click(Logout);
			Click("YesButton");
		}

		[Fact]
		public void ADayStartsWithTheSceneAndItsWaitsHoldTheFlow()
		{
			float start = 0;
			SceneManager.sceneLoaded += (scene, mode) => start = scene.name == "Game" ? Time.time : start;
			LogIn();
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day 1", 10f));
			Assert.Equal("1 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
			Click(Forward);
			Assert.True(Host.RunUntil(() => Text("modalUi/commentTextModal") == "Good morning. This is day 1.", 2f));
			Host.RunSeconds(1f);
			Assert.Equal("Good morning. This is day 1.", Text("modalUi/commentTextModal"));
			Click(Forward);
			Assert.True(Host.RunUntil(() => Text("modalUi/commentTextModal") == "Click through, then wait for the end of the day.", 2f));
			Assert.False(Shown(Logout));
			Assert.True(Host.RunUntil(() => Shown(Logout), Days.DelaySeconds));
			// The delay runs from the day's start, shortly after the scene's.
			Assert.InRange(Time.time - start, Days.DelaySeconds, Days.DelaySeconds + 1.5f);
			Assert.Equal("1 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
		}

		[Fact]
		public void TheSummaryLeadsToTheNextDayAndAfterTheLastToTheTeaserAndTheMenu()
		{
			LogIn();
			EndDay(1);
			Assert.Equal("Summary Day 1", Text("debriefingUI/summaryDayXLabel"));
			Assert.True(Host.RunUntil(() => Text("globalEntryParent/GlobalEntry(Clone)/Text") == "Your work of day 1 is done.", 3f));
			Click(NextDay);
			EndDay(2);
			Click(NextDay);
			EndDay(3);
			Assert.Equal("Summary Day 3", Text("debriefingUI/summaryDayXLabel"));
			Host.RunSeconds(Days.LastDayDelaySeconds);
			Assert.False(EndOfGameAnimation.AnimationIsRunning);
			Click(NextDay);
			Assert.True(Host.RunUntil(() => Shown("mainMenuButtonCentered"), 5f));
			Assert.Equal("To be continued", Text("Teaser3/Text"));
			Click("mainMenuButtonCentered");
			Assert.True(Host.RunUntil(InMainMenu, 10f));
		}

		[Fact]
		public void ProgressIsSavedAndLoggingInAgainReplaysIt()
		{
			LogIn();
			EndDay(1);
			Click(NextDay);
			StartDay(2);
			Assert.True(Host.RunUntil(() => Shown(Logout), Days.DelaySeconds));
			Escape();
			Click("ingameMenuUI/toMainMenuButton");
			Click("YesButton");
			Assert.True(Host.RunUntil(InMainMenu, 10f));

			LogInFromMenu();
			Assert.True(Host.RunUntil(() => !SaveGameManager.Instance.UpdatingGameFromSaveGame, 20f));
			Host.RunSeconds(5f);
			Assert.Equal("April 14, 2017", Text("DateTool/dateLabel"));
			Assert.True(Shown(Logout));
			Assert.False(Shown("CommentaryTool/modalUi"));
			Assert.Equal("1 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
		}

		[Fact]
		public void TheEscapeMenuPausesAndShowsTheObjectives()
		{
			LogIn();
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day 1", 10f));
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
			Assert.True(Host.RunUntil(() => EndOfGameAnimation.AnimationIsRunning, Days.DelaySeconds + Days.LastDayDelaySeconds));
			Host.RunSeconds(1f);
			Assert.False(Shown("Desktop"));
			Assert.True(Host.RunUntil(() => Shown("Credits/Thanks"), Days.MontageSeconds + 40f));
			Assert.True(Host.RunUntil(InMainMenu, 120f));
		}
	
		[Fact]
		public void LeavingFromTheSummaryReopensItOnTheNextLogIn()
		{
			LogIn();
			EndDay(1);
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
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Upload one data chunk on day 1", 10f));
			Click(Forward);
			Assert.True(Host.RunUntil(() => Shown(Logout), Days.DelaySeconds));
			Click(Logout);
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
