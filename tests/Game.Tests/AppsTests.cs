namespace Game.Tests
{
	using System.Linq;
	using Orwell.Applications;
	using Orwell.Saving;
	using TMPro;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.SceneManagement;
	using Xunit;

	// The desktop apps' jobs (start/AppsSetup.cs, start/AppsContent.cs): each test logs in to the game scene, clicks
	// the day's commentary away and runs the apps' content flow beside the day's flow.
	[Collection("engine")]
	public class AppsTests : GameTest
	{
		const string Forward = "modalUi/forwardImageButton";

		static void Play()
		{
			Boot();
			Assert.True(Host.RunUntil(() => SceneManager.GetSceneByName("MainMenu").isLoaded, 5f));
			var load = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Additive);
			SaveGameManager.Instance.SavingSaveGameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + 1;
			SaveGameManager.Instance.UpdateGame(new SaveGame());
			Assert.True(Host.RunUntil(() => load.isDone, 5f));
			SceneManager.SetActiveScene(SceneManager.GetSceneByName("Game"));
			GameSceneManager.UnloadScene(GameSceneManager.GameScenes.MainMenu);
			Assert.True(Host.RunUntil(() => Shown(Forward), 15f));
			for (int i = 0; i < 3; i++) { Click(Forward); Host.RunSeconds(1.5f); }
		}

		static string Text(string path) => GameObject.Find(path)?.GetComponent<TMP_Text>().text;
		static bool Shown(string path) => GameObject.Find(path) != null;
		static Vector2 Centre(GameObject go) => ((RectTransform)go.transform).TransformPoint(((RectTransform)go.transform).rect.center);
		static void Click(string path)
		{
			var go = GameObject.Find(path);
			Assert.True(EventSystem.Click(go, Centre(go)), path);
			Host.RunSeconds(0.5f);
		}
		static void Drag(string from, string to)
		{
			GameObject a = GameObject.Find(from), b = GameObject.Find(to);
			Assert.True(EventSystem.Drag(a, Centre(a), b, Centre(b)));
			Host.RunSeconds(0.5f);
		}

		[Fact]
		public void AChatShowsItsMessagesOnceThePlayerTunesInAndAMailOpensFromItsBookmark()
		{
			Play();
			AppsContent.Run(AppsContent.ListenerFlow());
			Host.RunSeconds(0.5f);
			Assert.Equal("Dana Reed messaging Chris Stone", Text("ElementsParent/DialogueRow1Label"));
			Click("YesButton");
			Assert.True(Host.RunUntil(() => Text(AppsContent.ChatId + "/BubbleRight(Clone)/Message/Text") == "Not yet, what happened?", 15f));
			Assert.Equal("Dana", Text(AppsContent.ChatId + "/BubbleLeft(Clone)/speakerNameLabel"));
			Assert.Equal("Did you see the news today?", Text(AppsContent.ChatId + "/BubbleLeft(Clone)/Message/Text"));
			Assert.Equal("Chris", Text(AppsContent.ChatId + "/BubbleRight(Clone)/speakerNameLabel"));
			Assert.Equal("    just now", Text(AppsContent.ChatId + "/BubbleRight(Clone)/timeLabel"));
			Host.RunSeconds(21f);
			Assert.Equal("1 min ago", Text(AppsContent.ChatId + "/BubbleLeft(Clone)/timeLabel"));

			Click("BookmarksTab");
			Assert.True(Shown("BookmarkList/" + AppsContent.ChatId));
			Click("BookmarkList/4711");
			Assert.Equal("See you at noon at the station.", Text("Mail/Scroll/Content/Mail4711/Text"));
		}
		[Fact]
		public void ACallPlaysItsLinesInTheVoiceOverTimeAfterThePhoneAnimation()
		{
			Play();
			AppsContent.Run(AppsContent.CallFlow());
			Host.RunSeconds(0.5f);
			Assert.Equal("Dana Reed calling Chris Stone", Text("ElementsParent/DialogueRow1Label"));
			Click("YesButton");
			string call = AppsContent.CallId + "/", top = call + "BubbleTopLeft(Clone)/messageLabel";
			Assert.True(Host.RunUntil(() => Shown(call + "TelephoneCallAnimation/Calling1"), 1f));
			Assert.False(Shown(call + "TelephoneCallAnimation/ConEstablished"));
			Assert.True(Host.RunUntil(() => Shown(call + "TelephoneCallAnimation/ConEstablished"), 10f));
			// The first line's words come at its voice-over timings (0, 0.5 and 1 s) and it stays for the clip's 2 s
			// and the line's extra second before it goes into the transcript.
			Assert.True(Host.RunUntil(() => Text(top) == "Hello, ", 5f));
			float start = Time.time;
			Assert.True(Host.RunUntil(() => Text(top) == "Hello, it ", 1f));
			Assert.InRange(Time.time - start, 0.45f, 0.55f);
			Assert.True(Host.RunUntil(() => Shown(call + "BubbleBottomLeft(Clone)"), 5f));
			Assert.InRange(Time.time - start, 2.9f, 3.1f);
			Assert.Equal("Hello, it is me.", Text(call + "BubbleBottomLeft(Clone)/Message/Text"));
			Assert.True(Host.RunUntil(() => Text(call + "BubbleBottomRight(Clone)/Message/Text") == "Hi Dana.", 10f));
			Assert.Equal("Chris", Text(call + "BubbleBottomRight(Clone)/speakerNameLabel"));
		}
	}
}
