/*
 * Plays day one of the game scene through simulated clicks, keys and drags, checking texts,
 * visibility and game state. Helpers build on each other: StartTheDay logs in and clicks the
 * morning away, Messages goes on through Upload and Reconnect to Dana's chat prompt, and
 * LogInAgain goes back to the main menu and logs in to the save. Each wait is a Host.RunUntil with
 * a time limit inside Assert.True, so a condition not met in time fails the test at that point.
 * Objects are found by hierarchy paths, so renamed objects break lookups. Sharing the "engine"
 * collection keeps these tests from running in parallel.
 */
namespace Game.Tests
{
	using System.Collections.Generic;
	using System.Linq;
	using Orwell.Applications;
	using Orwell.Saving;
	using TMPro;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.SceneManagement;
	using Xunit;

	// The desktop apps' jobs with the apps' content of day 1 (start/AppsSetup.cs, AppsContent.cs, AppsDayContent.cs): each test logs
	// in to the game scene, clicks the morning commentary away and plays on as the day's flow delivers the content.
	[Collection("engine")]
	public class AppsTests : GameTest
	{
		/// <summary>
		/// Lost is matched with EndsWith, so whatever text precedes it in the message is not
		/// checked.
		/// </summary>
		internal const string Forward = "modalUi/forwardImageButton", Prompt = "ElementsParent/DialogueRow1Label", Lost = " has lost the connection to the main server.";

		static void StartTheDay()
		{
			LogIn();
			Morning();
		}

		static void Morning()
		{
			// Waits up to 15 s for the forward button, then clicks it three times, 1.5 s apart, so
			// each next message can show.
			Assert.True(Host.RunUntil(() => Shown(Forward), 15f));
			for (int i = 0; i < 3; i++) { Click(Forward); Host.RunSeconds(1.5f); }
		}

		// The day's upload: a chunk of Dana's note onto her profile, and the solved objective clicked away.
		internal static void Upload()
		{
			// The order matters: the note must be open as the drag's source, and Dana's profile
			// supplies the drop area.
			OpenNote();
			OpenDana();
			// Drops OtherBirthday, not Birthday; the chunk test below shows that Birthday is then
			// refused as conflicting.
			Drag("dana_note/" + AppsContent.OtherBirthday, "DataChunkDropArea");
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Solved: Upload one data chunk on day 1", 10f));
			Click(Forward);
		}

		// The news report comes with the server connection lost: the player clicks both messages away.
		internal static void Reconnect()
		{
			// One second of margin over the content's delay; with ?. a missing text gives null,
			// and null == true is false, so it counts as not met.
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal")?.EndsWith(Lost) == true, AppsContent.NewsDelay + 1));
			Click(Forward);
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "The connection to the main server has been re-established.", 3f));
			Click(Forward);
			// Returns only once the modal is gone.
			Assert.True(Host.RunUntil(() => !Shown("modalUi"), 3f));
		}

		static void OpenDana() => Play("click ProfileIcon", "click Persons Dana Reed");

		// Oneshot sounds as the game logs them (the log's text is off in the game scene, its events are not).
		static List<string> Sounds()
		{
			var played = new List<string>();
			// The handler is never removed and keeps adding to the returned list; 30 is the length
			// of the prefix cut off, leaving the sound's event name.
			Host.Logged += (type, message) => { if (message.StartsWith("playing sound with eventname: ")) played.Add(message.Substring(30)); };
			return played;
		}

		static void LogInAgain()
		{
			// Escape opens the in-game menu, whose main-menu button needs a yes to confirm.
			Play("key Escape", "click ingameMenuUI/toMainMenuButton", "click YesButton");
			// Waits for both the menu being active and the game scene being unloaded, so the next
			// login starts with the game scene's objects gone.
			Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu" && !SceneManager.GetSceneByName("Game").isLoaded, 10f));
			LogInFromMenu();
			// Later checks see the restored state only after the save is applied and the
			// post-loading measures are done.
			Assert.True(Host.RunUntil(() => !SaveGameManager.Instance.UpdatingGameFromSaveGame && !SaveGameManager.Instance.IsApplyingPostLoadingMeasures, 20f));
		}

		static void OpenNote()
		{
			Click("InsiderIcon");
			Click("device_dana/Bookmarks/dana_desktop");
			Click("dana_desktop/to_dana_folder");
			Click("dana_folder/to_dana_note");
			// One second lets the note show before it is used.
			Host.RunSeconds(1f);
		}

		// The day's upload and the news, then Dana's mail and her chat's prompt.
		static void Messages()
		{
			StartTheDay();
			Upload();
			Reconnect();
			// Waits up to MessagesDelay for the chat's prompt after the reconnect.
			Assert.True(Host.RunUntil(() => Text(Prompt) == "Dana Reed messaging Chris Stone", AppsContent.MessagesDelay));
		}

		[Fact]
		public void DanasMailComesWithHerMessagesAndOpensFromItsBookmark()
		{
			Messages();
			// Declining the prompt leaves the mail to be opened from its Listener bookmark.
			Click("NoButton");
			Click("ListenerIcon");
			Click("BookmarkList/" + AppsContent.MailId);
			Assert.Equal("See you at noon at the station.", Text("Mail/Scroll/Content/Mail" + AppsContent.MailId + "/Text"));
		}

		[Fact]
		public void DanasChatPlaysOnceThePlayerTunesIn()
		{
			Messages();
			// Accepting the prompt plays the chat; the left bubble is Dana's, the right one
			// Chris's.
			Click("YesButton");
			string chat = AppsContent.ChatId + "/";
			Assert.True(Host.RunUntil(() => Text(chat + "BubbleRight(Clone)/Message/Text") == "Not yet, what happened?", 15f));
			Assert.Equal("Dana Reed", Text(chat + "BubbleLeft(Clone)/speakerNameLabel"));
			Assert.Equal("Did you see the news today?", Text(chat + "BubbleLeft(Clone)/Message/Text"));
			Assert.Equal("Chris", Text(chat + "BubbleRight(Clone)/speakerNameLabel"));
			Assert.Equal("    just now", Text(chat + "BubbleRight(Clone)/timeLabel"));
		}

		[Fact]
		public void DanasCallShowsItsLinesWordByWordAtTheVoiceOversTimings()
		{
			Messages();
			Click("YesButton");
			Assert.True(Host.RunUntil(() => Text(Prompt) == "Dana Reed calling Chris Stone", 25f));
			Click("YesButton");
			string call = AppsContent.CallId + "/", top = call + "BubbleTopLeft(Clone)/messageLabel";
			// The call first shows its calling animation within a second, not yet connected, and
			// connects within ten.
			Assert.True(Host.RunUntil(() => Shown(call + "TelephoneCallAnimation/Calling1"), 1f));
			Assert.False(Shown(call + "TelephoneCallAnimation/ConEstablished"));
			Assert.True(Host.RunUntil(() => Shown(call + "TelephoneCallAnimation/ConEstablished"), 10f));
			Assert.Equal("", Text(top));
			// The first line's words come at its voice-over timings (0, 0.5 and 1 s), and the line stays for its
			// clip's 2 s and one second more before it goes into the transcript.
			Assert.True(Host.RunUntil(() => Text(top) == "Hello, ", 5f));
			// Timing starts at the first word, the line's 0 s timing, so "it " follows about 0.5 s
			// later.
			float start = Time.time;
			Assert.True(Host.RunUntil(() => Text(top) == "Hello, it ", 1f));
			Assert.InRange(Time.time - start, 0.45f, 0.55f);
			Assert.True(Host.RunUntil(() => Shown(call + "BubbleBottomLeft(Clone)"), 5f));
			// About 3 s after the first word, allowing 0.1 s either way.
			Assert.InRange(Time.time - start, 2.9f, 3.1f);
			Assert.Equal("Hello, it is me.", Text(call + "BubbleBottomLeft(Clone)/Message/Text"));
			Assert.True(Host.RunUntil(() => Text(call + "BubbleBottomRight(Clone)/Message/Text") == "Hi Dana.", 10f));
		}

		[Fact]
		public void InsiderDocumentsOpenAlongTheirPathAndTheDiaryIsReadableOnceDecrypted()
		{
			StartTheDay();
			// Only the app that has news shows its badge.
			Assert.True(Host.RunUntil(() => Shown("InsiderIcon/notificationIcon"), 3f));
			// Listener has no news yet, so it must show no badge.
			Assert.False(Shown("ListenerIcon/notificationIcon"));
			Click("InsiderIcon");
			Click("device_dana/Bookmarks/dana_desktop");
			// Opening the bookmark marks it visited in the session at once.
			Assert.True(SaveGameManager.Instance.CurrentSession.SessionBookmarks["dana_desktop"].WasVisited);
			Click("dana_desktop/to_dana_folder");
			Click("dana_folder/to_dana_diary_encrypted");
			Assert.Equal("This document is encrypted.", Text("dana_diary_encrypted/Text"));
			Assert.Equal(new[] { "Desktop", "Documents", "Diary" }, Crumbs());

			// The first breadcrumb is Desktop; clicking it drops the deeper crumbs.
			Click("breadcrumbParent/Breadcrumb(Clone)");
			Assert.Equal(new[] { "Desktop" }, Crumbs());
			Click("dana_desktop/to_dana_folder");
			// Within DecryptionDelay the folder shows the decrypted diary's link instead of the
			// encrypted one.
			Assert.True(Host.RunUntil(() => Shown("dana_folder/to_dana_diary"), AppsContent.DecryptionDelay));
			Assert.False(Shown("dana_folder/to_dana_diary_encrypted"));
			Click("dana_folder/to_dana_diary");
			Assert.Equal("Dear diary, I met Chris today.", Text("dana_diary/Text"));

			// Logged in again, the computer's links and the note's chunks are there before the save restores them.
			LogInAgain();
			// The note's chunk is in the cosmos right after logging in again.
			Assert.NotNull(Cosmos.GetInstance().GetFirstDataChunk(AppsContent.Birthday));
			Play("click InsiderIcon", "click device_dana/Bookmarks/dana_desktop");
			Assert.True(GameObject.Find("dana_desktop/to_dana_folder").GetComponent<Orwell.Applications.HyperLink>().WasVisited);
		}

		/// <summary>
		/// Reads the label of every breadcrumb under the parent, in hierarchy order.
		/// </summary>
		static string[] Crumbs() => GameObject.Find("breadcrumbParent").GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();

		[Fact]
		public void AChunkDroppedOnTheTargetsProfileIsEvaluatedAndUploadedOnTheClock()
		{
			StartTheDay();
			OpenNote();
			OpenDana();
			// Dana is already the target before anything is dropped.
			Assert.True(Cosmos.GetInstance().GetPerson(AppsContent.Dana).IsTarget);

			Drag("dana_note/" + AppsContent.OtherBirthday, "DataChunkDropArea");
			// The evaluation overlay shows at once, then the no-resulting-documents overlay within
			// ten seconds.
			Assert.True(Shown("informationEvaluationScreen/Overlay"));
			Assert.True(Host.RunUntil(() => Shown("noResultingDocumentsOverlay/Overlay"), 10f));
			Assert.Equal("June 9, 1991", DateOfBirth());
			Assert.Equal("0 datachunk upload remaining.", Text("FlowEventManager/counterLabel"));
			// The clock reads 12:00 AM and reaches 12:10 AM within ten seconds, the upload's time
			// on the clock.
			Assert.Equal("12:00 AM", Text("TimeTool/timeLabel"));
			Assert.True(Host.RunUntil(() => Text("TimeTool/timeLabel") == "12:10 AM", 10f));
			Assert.True(Host.RunUntil(() => !ApplicationManager.Profile.IsEvaluatingChunk, 1f));
			Assert.False(Shown("noResultingDocumentsOverlay/Overlay"));

			// Its conflicting chunk can't be uploaded any more.
			Click("ProfileTab");
			// The conflicting chunk dropped now leaves the date of birth unchanged after five
			// seconds.
			Drag("dana_note/" + AppsContent.Birthday, "DataChunkDropArea");
			Host.RunSeconds(5f);
			Assert.Equal("June 9, 1991", DateOfBirth());
		}

		static string DateOfBirth() => ApplicationManager.Profile.ProfilePresenter._birthdayLabel.text;

		[Fact]
		public void TheTickerShowsTheNewsReport()
		{
			StartTheDay();
			Upload();
			// The ticker's headline comes within NewsDelay + 1 s of the upload.
			Assert.True(Host.RunUntil(() => Text("TickerTool/text") == "Station closed after a bomb threat", AppsContent.NewsDelay + 1));
		}

		[Fact]
		public void ANarrativeDroppedOnTheInfluencerUploadsGrowsTheNewsAndWinsFollowers()
		{
			StartTheDay();
			Assert.True(Host.RunUntil(() => Shown("InfluencerIcon"), AppsDayContent.UnlockDelay));
			Click("ProfileIcon");
			Click("InfluencerIcon");
			Assert.Equal(AppsContent.Narrative, Text("narrativesParent/Narrative(Clone)/Text"));
			// 12,000 followers before the upload, 15,500 after it.
			Assert.Equal("12,000", Text("InfluencerPage/followerCountLabel"));
			Drag("narrativesParent/Narrative(Clone)/InfluencerUpdateBox(Clone)", "UpdateDrop");
			Assert.True(Host.RunUntil(() => Text("UpdateInfo") == AppsContent.Narrative, 5f));
			int nodes = Nodes();
			// The graph holds 10 to 18 nodes before the upload and gains 3 to 5 with it.
			Assert.InRange(nodes, 10, 18);
			Click("UploadButton");
			Assert.True(Host.RunUntil(() => Text("InfluencerPage/thesisTextLabel") == "Dana Reed is a danger to the city.", 10f));
			Assert.InRange(Nodes(), nodes + 3, nodes + 5);
			Assert.True(Host.RunUntil(() => Text("InfluencerPage/followerCountLabel") == "15,500", 5f));
			Assert.False(Shown("UploadingWidget") || Shown("DataInfoWidget"));   // faded out and hidden
			// The clock reaches 01:00 AM within 30 s after the upload.
			Assert.True(Host.RunUntil(() => Text("TimeTool/timeLabel") == "01:00 AM", 30f));
		}

		/// <summary>
		/// Counts only direct children named "SocialNode(Clone)".
		/// </summary>
		static int Nodes() => GameObject.Find("InfluencerGraphPresenter/NodeParent").transform.Cast<Transform>().Count(t => t.name == "SocialNode(Clone)");

		[Fact]
		public void AnArchivedChatWaitsUnopenedWithTheClockRunningUntilItsBookmarkOpensIt()
		{
			Messages();
			// The upload clock pauses while the prompt shows and runs again once it is declined.
			Assert.True(UploadTimeDimension.Pause);
			Click("NoButton");
			Assert.False(UploadTimeDimension.Pause);
			Host.RunSeconds(10f);
			// Ten seconds later there are no chat entries, inactive ones included, so the declined
			// chat has not played.
			Assert.Empty(ApplicationManager.Listener.GetComponentsInChildren<Orwell.Applications.Presenter.ChatMessageEntry>(true));
			Click("ListenerIcon");
			// Unopened, its bookmark keeps the new entry's colours; opened, it takes those of a visited one.
			var bookmark = GameObject.Find("BookmarkList/" + AppsContent.ChatId).GetComponent<ChatBookmark>();
			Assert.NotEqual(bookmark._fontColorNotNew, bookmark._dateLabel.color);
			Click("BookmarkList/" + AppsContent.ChatId);
			Assert.Equal(bookmark._fontColorNotNew, bookmark._dateLabel.color);
			Assert.True(Host.RunUntil(() => Text(AppsContent.ChatId + "/BubbleRight(Clone)/Message/Text") == "Not yet, what happened?", 15f));
		}

		[Fact]
		public void WhileTheServerIsOfflineTheWallpaperIsGreyAndInsiderDocumentsDoNotOpen()
		{
			StartTheDay();
			Upload();
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal")?.EndsWith(Lost) == true, AppsContent.NewsDelay + 1));
			var wallpaper = ApplicationManager.GetInstance()._wallpaper;
			// Offline, the wallpaper takes the offline colour, fully opaque and not white; after
			// the reconnect it is white again.
			Assert.Equal(ApplicationManager.GetInstance()._wallpaperOfflineColor, wallpaper.color);
			Assert.Equal(1f, wallpaper.color.a);
			Assert.NotEqual(Color.white, wallpaper.color);
			Click("Insider/Window/TabButtons/BookmarksTab");
			Click("device_dana/Bookmarks/dana_desktop");
			// While offline, the desktop bookmark opens no page.
			Assert.False(Shown("device_dana/dana_desktop"));
			Reconnect();
			Assert.Equal(Color.white, wallpaper.color);
			Click("Insider/Window/TabButtons/BookmarksTab");
			Click("device_dana/Bookmarks/dana_desktop");
			Assert.True(Shown("device_dana/dana_desktop"));
		}

		[Fact]
		public void TheInfluencerIsLockedUntilTheDayUnlocksItWithItsSoundAndStaysUnlockedAfterLoggingInAgain()
		{
			// Listening starts before the login so that the unlock sound is caught.
			var sounds = Sounds();
			LogIn();
			Assert.False(Shown("InfluencerIcon"));
			Morning();
			Assert.True(Host.RunUntil(() => Shown("InfluencerIcon"), AppsDayContent.UnlockDelay));
			Assert.Contains("SystemToolUnlocked", sounds);
			Click("InfluencerIcon");
			Assert.True(ApplicationManager.GetInstance().IsOpened(ApplicationManager.Influencer));
			LogInAgain();
			// After logging in again the icon shows at once, without waiting for the unlock.
			Assert.True(Shown("InfluencerIcon"));
		}

		/// <summary>
		/// Box is the first update box in the Profile tab; Error is the error label named after the
		/// slot.
		/// </summary>
		const string Slot = AppsDayContent.Account + "/" + AppsDayContent.Slot, Error = AppsDayContent.Account + "/txt_error_" + AppsDayContent.Slot,
			Box = "Profile/Window/Tabs/Profile/UpdateBox(Clone)";

		static void OpenAccount()
		{
			Click("InsiderIcon");
			// The notebook's bookmark appears within AccessDelay.
			Assert.True(Host.RunUntil(() => Shown("dana_notebook/Bookmarks/notebook_desktop"), AppsDayContent.AccessDelay));
			Play("click dana_notebook/Bookmarks/notebook_desktop", "click notebook_desktop/to_" + AppsDayContent.Account);
		}

		[Fact]
		public void OnlyTheRightUpdateFitsTheNotebooksDropSlotWhichRemembersItAfterLoggingInAgain()
		{
			var sounds = Sounds();
			var exceptions = new List<string>();
			// Collects the logged exceptions so the test can check that none occur while the pages
			// open.
			Host.Logged += (type, message) => { if (type == LogType.Exception) exceptions.Add(message); };
			StartTheDay();
			OpenAccount();
			OpenDana();
			Assert.Empty(exceptions);   // the update boxes come inactive, each woken once its drag is set
			// Her occupation is known first; the boxes of a later residence come before its boxes.
			Assert.True(Host.RunUntil(() => FirstBox() == "Occupation", 2f));
			// The first box, Occupation, does not fit: it shows the error text and plays only the
			// error sound.
			Drag(Box, Slot);
			Assert.True(Host.RunUntil(() => Shown(Error), 3f));
			Assert.Equal("This does not fit.", Text(Error));
			Assert.Equal(("DropSlotError", false), (sounds.Last(), sounds.Contains("DropSlotCorrect")));
			// Within ResidenceDelay the Residence box comes first; dropped, it types the residence
			// into the slot.
			Assert.True(Host.RunUntil(() => FirstBox() == "Residence", AppsDayContent.ResidenceDelay));
			Drag(Box, Slot);
			Assert.True(Host.RunUntil(() => Text(Slot + "/UpdateTextTypingLabel") == AppsDayContent.Residence, 3f));
			Assert.False(Shown(Error));
			Assert.True(Host.RunUntil(() => sounds.Contains("DropSlotCorrect"), 1f));
			// The slot stays under the account page after taking the update.
			Assert.Equal(AppsDayContent.Account, GameObject.Find(Slot).transform.parent.name);

			LogInAgain();
			OpenAccount();
			OpenDana();
			Assert.True(Host.RunUntil(() => Shown(Box), 2f));
			// After logging in again the box shows but is not interactable, since the slot kept
			// its update.
			Assert.False(GameObject.Find(Box).GetComponent<UpdateDragBox>().interactable);
		}

		[Fact]
		public void AnUpdateDraggedWhileAChunkIsEvaluatedIsRefusedAndLeavesTheSlotAlone()
		{
			StartTheDay();
			OpenAccount();
			OpenDana();
			Host.RunSeconds(1f);
			// Dropping the username on the data chunk area starts an evaluation, during which the
			// slot drop is refused.
			Drag(AppsDayContent.Account + "/" + AppsDayContent.Username, "DataChunkDropArea");
			Assert.True(ApplicationManager.Profile.IsEvaluatingChunk);
			var slot = GameObject.Find(Slot).GetComponent<DocumentUpdateDrop>();
			Drag(Box, Slot);
			// The slot's label stays empty and the slot stays under the account page.
			Assert.Equal(("", AppsDayContent.Account), (slot._updateTextLabel.text, slot.transform.parent?.name));
		}

		/// <summary>
		/// Null while no box exists; otherwise the name of the box's update.
		/// </summary>
		static string FirstBox() => GameObject.Find(Box)?.GetComponent<UpdateDragBox>().UpdateDrag.name;

		[Fact]
		public void TheNotebooksOfflineOverlayGoesWhenItIsOnlineAgainAlsoOnItsReopenedPage()
		{
			StartTheDay();
			OpenAccount();
			const string overlay = "Insider/Window/offlineDocumentOverlay/Overlay";
			// The overlay appears within OfflineDelay + 1 s and goes within OfflineSeconds + 1 s
			// more.
			Assert.True(Host.RunUntil(() => Shown(overlay), AppsDayContent.OfflineDelay + 1));
			Assert.True(Host.RunUntil(() => !Shown(overlay), AppsDayContent.OfflineSeconds + 1));
			Click("Insider/Window/TabButtons/BookmarksTab");
			Click("dana_notebook/Bookmarks/" + AppsDayContent.Account);
			// The page reopened from its bookmark shows without the overlay.
			Assert.True(Shown("Device/dana_notebook/" + AppsDayContent.Account));
			Assert.False(Shown(overlay));
		}

		[Fact]
		public void TheCommuterMergedIntoDanaLeavesTheGraphAndHisActivityJoinsHers()
		{
			StartTheDay();
			Click("ProfileIcon");
			// The commuter shows within CommuterDelay and is gone within MergeDelay + 1 s, merged
			// into Dana.
			Assert.True(Host.RunUntil(() => Persons().Contains("Unknown commuter"), AppsDayContent.CommuterDelay));
			Assert.True(Host.RunUntil(() => !Persons().Contains("Unknown commuter"), AppsDayContent.MergeDelay + 1));
			Play("click Persons Dana Reed", "click Profile/Categories/Activities");
			// Dana's activities now hold the commuter's train activity.
			Assert.Equal(AppsDayContent.Train, Text(AppsContent.Dana + "/Activities/DataEntry(Clone)/Text"));
		}

		/// <summary>
		/// Includes inactive bookmarks, so hidden persons are counted too.
		/// </summary>
		static string[] Persons() => ApplicationManager.Profile.GetComponentsInChildren<TargetPersonBookmark>(true).Select(n => n._nameLabel.text).ToArray();
	}
}
