/*
 * Drives the Reader through typed UI commands and checks what it renders: link, chunk and
 * timestamp components, history, bookmarks and saved sessions. Each test logs in and opens the
 * Reader, plays clicks, drags and waits, then looks up pages as Cosmos documents and reads the
 * TextMeshPro text of their "Text<n>" children. Several tests go back to the main menu and log in
 * again, waiting for the save manager to finish applying the save before they check that visits
 * and updates were kept. The Commentary and Upload helpers step through the day's scripted modals,
 * and callers open the front page before Upload so that its paragraph can be dragged.
 */
namespace Game.Tests
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Orwell.Applications;
	using Orwell.Documents;
	using Orwell.Saving;
	using TMPro;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using Xunit;

	// The Reader's jobs (start/ReaderSetup.cs, start/Documents.cs), played with the start's typed commands after
	// logging in to a profile named Alex: websites from marked-up text, links, history, bookmarks, data chunks, names.
	[Collection("engine")]
	public class ReaderTests : GameTest
	{
		/// <summary>
		/// View is the website tab under which pages and their presences hang, Header holds the
		/// Address label and the Back, Forward and BookmarksTab buttons, and Forward is the command
		/// that steps past a commentary or message modal.
		/// </summary>
		const string View = "Reader/Window/Tabs/Website", Header = "Reader/Window/Header", Forward = "click modalUi/forwardImageButton";
		// The morning's commentary, clicked through.
		static readonly string[] Commentary = { Forward, "wait 1", Forward, "wait 1", Forward };

		/// <summary>
		/// Hides the base login, so every unqualified LogIn() call in this class also opens the
		/// Reader.
		/// </summary>
		static void LogIn()
		{
			// Qualified so that it reaches the base method; an unqualified call here would call
			// this method again without end.
			GameTest.LogIn();
			Play("click ReaderIcon");
		}

		/// <summary>
		/// The cast throws if the id names a document that is not a Website.
		/// </summary>
		static Website Page(string id) => (Website)Cosmos.GetInstance().GetDocument(id);
		/// <summary>
		/// Paragraph n is the page's child named "Text" plus n, so Text(Documents.Home, 1) finds
		/// "Text1".
		/// </summary>
		static TextMeshProUGUI Text(string page, int paragraph) => Page(page).transform.Find("Text" + paragraph).GetComponent<TextMeshProUGUI>();
		/// <summary>
		/// A property and not a field, so each read gives the address of the page showing at that
		/// moment.
		/// </summary>
		static string Address => GameObject.Find(Header + "/Address").GetComponent<TMP_Text>().text;
		/// <summary>
		/// Cuts the raw text, tags included, so start and length index the markup string: in
		/// "Posted at 09:15 AM." the stamp starts at 10 and runs 8 characters.
		/// </summary>
		static string Span(TMP_Text text, int start, int length) => text.text.Substring(start, length);

		[Fact]
		public void AWebsiteShowsItsMarkedUpTextAsLinksChunksTimestampsChangeableTextsAndNames()
		{
			// Only error-level log messages are kept, so the check below sees the parser's failure
			// and no other noise.
			var errors = new List<string>();
			Host.Logged += (type, message) => { if (type == LogType.Error) errors.Add(message); };
			GameTest.LogIn(new SaveGame { PlayerName = "Alexandra Montgomery" });   // a name longer than its tag and the words up to the next tag
			Play("click ReaderIcon", "click Bookmarks Front page");
			Assert.Equal("Front page", Address);
			// Paragraph 0 has no links or chunks, so its text shows neither tags nor markup.
			Assert.Equal("Posted at 09:15 AM. This story is developing.", Text(Documents.Home, 0).text);
			var stamp = Assert.Single(Page(Documents.Home).RelativeTimestamps);
			// The span from the stamp's own start index and length must cover exactly the rendered
			// time, here index 10 with length 8.
			Assert.Equal(("home_posted", 45, "09:15 AM"), (stamp.Id, stamp.MinutesAgo, Span(stamp.TextField, stamp.StampStartIndex, stamp.StampLength)));
			// Assert.Single also proves that the id was registered only once while the page was
			// built.
			var changeable = Assert.Single(Cosmos.GetInstance().GetChangeableText("home_status"));
			Assert.Equal("developing", Span(changeable.TextField, changeable.StartIndex, changeable.Length));

			var names = Text(Documents.Home, 1);
			// The long player name replaces its tag in full without swallowing the words after it,
			// a person not yet known shows as "Unknown", and the first link's markup starts right
			// after the sentence.
			Assert.StartsWith("Our reporter Alexandra Montgomery met Anna Adler and Unknown at the town hall. <link=\"" + Documents.Council + "\">", names.text);
			// A paragraph's links are kept in the order they appear, council report first and blog
			// second.
			Assert.Equal(new[] { Documents.Council, Documents.Blog }, names.GetComponents<TextLink>().Select(l => l._documentLinkId));
			Assert.Equal("data_anna_job", Text(Documents.Home, 2).GetComponent<TextDataChunk>().Id);
			// This chunk lies far down the page; the discovery test relies on it being out of view
			// at first.
			Assert.Equal("data_anna_age", Text(Documents.Home, 6).GetComponent<TextDataChunk>().Id);

			// A malformed paragraph gives no contents, only the parser's error.
			Assert.Null(FileImportTools.ParseXmlTextContents("Comments: <b>closed"));
			// The logged message starts with a fixed prefix followed by the quoted input.
			Assert.Contains(errors, e => e.StartsWith("Error reading xml: 'Comments: <b>closed'"));
			// A timestamp without attributes is read, and an image tag after it adds no content.
			var contents = FileImportTools.ParseXmlTextContents("At <t>noon</t><i id=\"map\"/> we met.");
			// GetRawText gives each content's text without tags, so three pieces come back and the
			// image adds nothing.
			Assert.Equal(new[] { "At ", "noon", " we met." }, contents.Select(c => c.GetRawText()));
		}

		[Fact]
		public void FollowingALinkOpensItsTargetMarksItVisitedAndBookmarksItAndTheHistoryMovesBackAndForth()
		{
			LogIn();
			// GameObject.Find only finds active objects, so a result here shows that the
			// new-bookmark badge is showing before anything is opened.
			var badge = GameObject.Find(Header + "/BookmarksTab/NewBookmark");
			Assert.NotNull(badge);
			Play("click Bookmarks Front page", "click " + Documents.Home + "/Text1 Read the council report");
			Assert.False(badge.activeSelf);
			Assert.Equal("Council report", Address);
			// The paragraph holds two links, and First picks the one aimed at the council report.
			var link = Text(Documents.Home, 1).GetComponents<TextLink>().First(l => l._documentLinkId == Documents.Council);
			Assert.True(link.WasVisited);
			// A visited link is wrapped in a colour tag built from the page's visited colour as
			// hex.
			Assert.Contains("<color=#" + ColorExtension.ColorToHex(Page(Documents.Home)._visitedLinkColor) + ">Read the council report", link.GetComponent<TMP_Text>().text);

			Play("click " + Header + "/Back");
			Assert.Equal("Front page", Address);
			Play("click " + Header + "/Forward");
			Assert.Equal("Council report", Address);

			Play("click " + Header + "/BookmarksTab");
			var captions = GameObject.Find("Reader/Window/Tabs/Bookmarks").GetComponentsInChildren<Orwell.Applications.Presenter.WebsiteBookmark>().Select(b => b._caption.text);
			// The bookmarks list shows the council report ahead of the front page.
			Assert.Equal(new[] { "Council report", "Front page" }, captions);
			Play("wait " + MediaContent.BookmarksDelay);   // the day's next state (the radio's bookmarks) saves the session to disk
			// Takes the first save returned, the one the day's state has just written.
			var saved = SaveGameManager.Instance.GetAllSaveGamesWithPath().First();
			// Both pages come back as visited bookmarks, and the link's target id is stored among
			// the visited targets.
			Assert.True(saved.SessionBookmarks[Documents.Home].WasVisited && saved.SessionBookmarks[Documents.Council].WasVisited);
			Assert.Contains(Documents.Council, saved.VisitedHyperLinkTargetIds);
		}

		// A link whose id names the app ("reader:<id>") joins the group of its target's links.
		[Fact]
		public void ALinkWithItsAppsPrefixOpensItsTargetAndIsVisitedAndRecolouredWithItsGroup()
		{
			LogIn();
			// From the front page to the blog, then through the blog's prefixed link.
			Play("click Bookmarks Front page", "click " + Documents.Home + "/Text1 the blog", "click " + Documents.Blog + "/Text1 the council report");
			Assert.Equal("Council report", Address);
			string visited = "<color=#" + ColorExtension.ColorToHex(Page(Documents.Home)._visitedLinkColor) + ">";
			// Paragraph 1 of the blog holds one link, the prefixed one.
			var prefixed = Text(Documents.Blog, 1).GetComponent<TextLink>();
			Assert.True(prefixed.WasVisited);
			Assert.Contains(visited + "the council report", prefixed.GetComponent<TMP_Text>().text);
			// The front page's own link to the same target is recoloured too, though the click
			// happened on the blog.
			Assert.Contains(visited + "Read the council report", Text(Documents.Home, 1).text);
		}

		// A link wakes with its page at load: a visit recolours it before its page is first opened, and after logging in
		// again the saved visits flag it.
		[Fact]
		public void LinksToAVisitedPageAreVisitedAlsoOnPagesNotYetOpenedAndAfterLoggingInAgain()
		{
			LogIn();
			Play(Commentary);
			Play("click Bookmarks Front page", "click " + Documents.Home + "/Text1 Read the council report");
			// The council page's back link points at the front page, which was opened before the
			// council page was.
			TextLink toCouncil = Text(Documents.Home, 1).GetComponents<TextLink>()[0], back = Text(Documents.Council, 0).GetComponent<TextLink>();
			string visited = "<color=#" + ColorExtension.ColorToHex(Page(Documents.Home)._visitedLinkColor) + ">";
			Assert.True(back.WasVisited);
			Assert.Contains(visited + "Back to the front page", back.GetComponent<TMP_Text>().text);

			// Leaves to the main menu and confirms, then waits for the menu to come up.
			Play("key Escape", "click ingameMenuUI/toMainMenuButton", "click YesButton", "wait 8");
			LogInFromMenu();
			// Polls for up to 20 s until both loading flags are clear; RunUntil gives false on
			// timeout, which fails the test.
			Assert.True(Host.RunUntil(() => !SaveGameManager.Instance.UpdatingGameFromSaveGame && !SaveGameManager.Instance.IsApplyingPostLoadingMeasures, 20f));
			// Both links are looked up again after the new login, so the checks read the objects
			// present now.
			toCouncil = Text(Documents.Home, 1).GetComponents<TextLink>()[0];
			back = Text(Documents.Council, 0).GetComponent<TextLink>();
			Assert.True(toCouncil.WasVisited && back.WasVisited);
			Assert.Contains(visited + "Read the council report", toCouncil.GetComponent<TMP_Text>().text);
			Assert.Contains(visited + "Back to the front page", back.GetComponent<TMP_Text>().text);
		}

		// The day's upload, from the front page onto Anna's profile: it brings the news, with the server offline until the
		// player clicks the messages away.
		static void Upload()
		{
			// Drags the "a colleague" chunk from paragraph 3 of the front page onto the selected
			// person's drop area.
			Play("click ProfileIcon", "click Persons Anna Adler", "drag " + Documents.Home + "/Text3 Profile/DataChunkDropArea a colleague");
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "Solved: Upload one data chunk on day 1", 20f));
			Play(Forward);
			// The null-conditional with == true counts a missing text as not yet shown, and the
			// wait is one second longer than the news delay.
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal")?.EndsWith(" has lost the connection to the main server.") == true, AppsContent.NewsDelay + 1));
			Play(Forward);
			// The reconnect message must follow within 3 s of the click; the last Forward then
			// dismisses it.
			Assert.True(Host.RunUntil(() => Text("modalUi/objectiveTextModal") == "The connection to the main server has been re-established.", 3f));
			Play(Forward);
		}

		// The news ticker's report links to its page: a click opens it in the Reader.
		[Fact]
		public void TheTickersLinkOpensItsPageInTheReader()
		{
			LogIn();
			Play(Commentary);
			Play("click Bookmarks Front page");
			Upload();
			// The ticker shows its report only once the upload has brought the news.
			Assert.Equal("Station closed after a bomb threat", Text("TickerTool/text"));
			Play("click TickerTool/docButton");
			Assert.Equal("Station closed", Address);
		}

		// Persons are named in the Insider and the Listener as the player knows them: Dana, a target, by her name; Chris,
		// not yet known, by the name his chats give.
		[Fact]
		public void TheInsiderAndTheListenerNamePersonsAsThePlayerKnowsThem()
		{
			LogIn();
			Play(Commentary);
			Play("click InsiderIcon");
			// Before the upload the device label already carries the target's full name.
			Assert.Equal("Dana Reed PC", Text(AppsContent.DeviceId + "/nameLabel"));
			Play("click ReaderIcon", "click Bookmarks Front page");
			Upload();
			// Waits up to the messages delay for a No button to be shown, which is then clicked
			// away.
			Assert.True(Host.RunUntil(() => Shown("NoButton"), AppsContent.MessagesDelay));
			Play("click NoButton", "click ListenerIcon");
			// The chat's participants are joined with ", ", the person not yet known under the
			// name the chats give.
			Assert.Equal("Dana Reed, Chris", Text(AppsContent.ChatId + "/participantsLabel"));
			Play("click BookmarkList/" + AppsContent.MailId);
			Assert.Equal(("Dana Reed", "Chris"), (Text("Mail" + AppsContent.MailId + "/From"), Text("Mail" + AppsContent.MailId + "/To")));
		}

		/// <summary>
		/// The null-conditional gives null for an image without a sprite, so a comparison against a
		/// name fails rather than throwing.
		/// </summary>
		static string Portrait(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Image>().sprite?.name;

		// Each portrait is the one the code picks for its place: the commentary's speaker's, the relationship finder's
		// anonymous one (by its own list of women), the profile's anonymous one by sex, and a person's own once known.
		[Fact]
		public void EachPlaceShowsThePortraitTheCodePicksForIt()
		{
			LogIn();
			Assert.True(Host.RunUntil(() => Shown("modalUi/forwardImageButton"), 15f));
			Play(Forward);
			Assert.True(Host.RunUntil(() => Text("modalUi/commentTextModal") == "Good morning. This is day 1.", 5f));
			// The large commentary portrait is named by the supervisor's id.
			Assert.Equal("PortraitsCommentary/large/" + Days.Supervisor, Portrait("modalUi/commentImageModal"));
			Play(Forward, "wait 1", Forward, "wait 3", "click ProfileIcon");
			// Every person node in the relationship graph, not just one, must show the finder's
			// anonymous portrait.
			Assert.All(GameObject.Find("Graph/Persons").GetComponentsInChildren<TargetPersonBookmark>(), node =>
				Assert.Equal("PortraitsRelationshipFinder/profiler_anonymous_portrait", Portrait(node.name + "/portrait")));
			Play("click Graph/Persons Dana Reed");
			Assert.Equal("Portraits/profiler_anonymous_portrait_female", Portrait("Profile/Window/Tabs/Profile/Portrait"));
			Play("click Profile/Window/TabButtons/RelationshipTab", "click Graph/Persons Anna Adler");
			Assert.Equal("Portraits/profiler_anonymous_portrait_female", Portrait("Profile/Window/Tabs/Profile/Portrait"));

			// Uploads the "city archive" chunk from paragraph 2; the 15 s wait lets the upload
			// finish before the portrait is read.
			Play("click Bookmarks Front page", "wait 2", "drag " + Documents.Home + "/Text2 Profile/DataChunkDropArea city archive", "wait 15");
			Assert.Equal("Portraits/" + Documents.AnnaPortrait, Portrait("Profile/Window/Tabs/Profile/Portrait"));
		}

		/// <summary>
		/// Formats the game clock as 12-hour time with AM or PM in en-US, the format the pages'
		/// stamps use, such as 09:15 AM.
		/// </summary>
		static string Clock() => TimeTool.Instance.GetCurrentTime().ToString("hh:mm tt", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
		/// <summary>
		/// ToArray takes the captions at the moment of the call, so each poll inside RunUntil reads
		/// the list anew.
		/// </summary>
		static string[] Captions() => GameObject.Find("Reader/Window/Tabs/Bookmarks").GetComponentsInChildren<Orwell.Applications.Presenter.WebsiteBookmark>().Select(b => b._caption.text).ToArray();

		// The council report is updated twice on the clock; the player uploads a chunk in between, so the clock moves.
		[Fact]
		public void AnUpdatedPageTakesOverItsBookmarkAndLinksKeepsItsTimestampsAndStaysAfterLoggingInAgain()
		{
			LogIn();
			const string read = "click " + Documents.Home + "/Text1 Read the council report";
			Play(Commentary);
			// The blog's prefixed link to the report counts as unvisited under the report's id until the report is read.
			Assert.Contains(Documents.Council, Page(Documents.Blog).UnvisitedLinks);
			Play("click Bookmarks Front page", read);
			// Reading the report through the front page also removes it from the blog's unvisited
			// links.
			Assert.DoesNotContain(Documents.Council, Page(Documents.Blog).UnvisitedLinks);
			Play("wait " + Documents.UpdateDelay, "click " + Header + "/BookmarksTab");
			Assert.Contains("Council report: the archive closes", Captions());
			// The clock at the first update is kept to prove that time has moved by the second
			// one.
			string updated = Clock();
			Play("click Bookmarks the archive closes");
			Assert.Equal("Council report: the archive closes", Address);
			// After going back, the front page's link now leads to the first updated version and
			// not to the original report.
			Play("click " + Documents.Council2 + "/Text0 Back to the front page", read);
			Assert.Equal("Council report: the archive closes", Address);
			var met = Page(Documents.Council2).RelativeTimestamps[0];
			// The expected opening is built from the stamp as rendered on this version, up to the
			// opening tag of its link.
			string council = "The council met at " + Span(met.TextField, met.StampStartIndex, met.StampLength) + ". <link=\"" + Documents.Home + "\">";

			Play("click " + Header + "/Back");
			Upload();
			Play("click " + Header + "/BookmarksTab");
			// Polls for up to one update delay until the second update's bookmark appears.
			Assert.True(Host.RunUntil(() => Captions().Contains("Council report: the archive stays"), Documents.UpdateDelay));
			Assert.NotEqual(updated, Clock());
			// The correction is stamped with the clock at the moment of this second update.
			string corrected = "It decided to close the city archive. Corrected at " + Clock() + ": the archive stays open.";
			Play("click Bookmarks the archive stays");
			Assert.Equal("Council report: the archive stays", Address);
			// The second update keeps the first update's timestamp text unchanged.
			Assert.StartsWith(council, Text(Documents.Council3, 0).text);
			Assert.Equal(corrected, Text(Documents.Council3, 1).text);

			Play("key Escape", "click ingameMenuUI/toMainMenuButton", "click YesButton", "wait 8");
			LogInFromMenu();
			Assert.True(Host.RunUntil(() => !SaveGameManager.Instance.UpdatingGameFromSaveGame && !SaveGameManager.Instance.IsApplyingPostLoadingMeasures, 20f));
			// After logging in again the front page's link leads to the latest version.
			Play("click ReaderIcon", "click Bookmarks Front page", read);
			Assert.Equal("Council report: the archive stays", Address);
			Assert.StartsWith(council, Text(Documents.Council3, 0).text);
			Assert.Equal(corrected, Text(Documents.Council3, 1).text);
		}

		[Fact]
		public void AChunkIsDiscoveredOnceInViewShowsItsColoursAndOpensItsInfoWindowOnClick()
		{
			LogIn();
			Play("click Bookmarks Front page");
			// Paragraph 2's chunk starts in view, and paragraph 6's starts below the fold.
			TextDataChunk seen = Text(Documents.Home, 2).GetComponent<TextDataChunk>(), below = Text(Documents.Home, 6).GetComponent<TextDataChunk>();
			Play("wait 2.5");   // discovered after half a second in view; its boxes' animation takes up to 1.5 s
			Assert.True(seen.WasDiscovered);
			Assert.False(below.WasDiscovered);
			// Each background box of the seen chunk is active and has black as its normal colour.
			Assert.All(seen.BackgroundButtons, box => Assert.Equal((true, Color.black), (box.gameObject.activeInHierarchy, box.colors.normalColor)));
			Assert.All(below.BackgroundButtons, box => Assert.False(box.gameObject.activeInHierarchy));

			// Dragging the website view up to the header scrolls the lower chunk into view, and
			// the wait of 1 s exceeds the half second needed for discovery.
			Play("drag " + View + " " + Header, "wait 1");
			Assert.True(below.WasDiscovered);

			Play("click " + Documents.Home + "/Text2 city archive");
			// The chunk's info window is placed under the tooltip.
			var window = ToolTip.Instance.GetComponentInChildren<ChunkWindow>();
			Assert.Contains("Works at the city archive", window.GetComponentsInChildren<TMP_Text>().Select(t => t.text));
			// A second click on the same chunk closes its window.
			Play("click " + Documents.Home + "/Text2 city archive");
			Assert.Null(ToolTip.Instance.GetComponentInChildren<ChunkWindow>());
		}
	
		[Fact]
		public void ChangeableTextsAndTimestampsRewriteOnlyTheirOwnSpans()
		{
			LogIn();
			// Two replacements in a row, a longer one then a shorter one, must leave only the last
			// and the text around it intact.
			ApplicationManager.Reader.UpdateChangeableTexts("home_status", "confirmed by the mayor");
			ApplicationManager.Reader.UpdateChangeableTexts("home_status", "final");
			Page(Documents.Home).UpdateRelativeTimeStamps(1);
			// The stamp shows the time 45 minutes before now, so a clock at 10:00 AM gives 09:15
			// AM.
			var posted = TimeTool.Instance.GetCurrentTime().AddMinutes(-45).ToString("hh:mm tt", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
			Assert.Equal("Posted at " + posted + ". This story is final.", Text(Documents.Home, 0).text);
		}

		[Fact]
		public void ALinkToAnotherSiteSwapsTheSiteAndANewLinkAfterGoingBackDropsTheForwardPages()
		{
			LogIn();
			// The history runs front page, council report, back to the front page, then the blog.
			Play("click Bookmarks Front page", "click " + Documents.Home + "/Text1 Read the council report", "click " + Header + "/Back",
				"click " + Documents.Home + "/Text1 the blog");
			Assert.Equal("Blog", Address);
			// Only the blog's presence remains under the view, showing that the site was swapped
			// and not added to.
			Assert.Equal(new[] { "presence_blog" }, GameObject.Find(View).GetComponentsInChildren<OnlinePresence>().Select(p => p.name));
			// Forward stays on the blog because the new link dropped the council report from the
			// forward pages.
			Play("click " + Header + "/Forward");
			Assert.Equal("Blog", Address);
			// Two Backs still end on the front page, the first page of this history.
			Play("click " + Header + "/Back", "click " + Header + "/Back");
			Assert.Equal("Front page", Address);
			// Going back restores the front page's own presence in place of the blog's.
			Assert.Equal(new[] { "presence_news" }, GameObject.Find(View).GetComponentsInChildren<OnlinePresence>().Select(p => p.name));
		}
	
		[Fact]
		public void WhenAPersonsNameBecomesKnownEveryTextShowingThemUpdates()
		{
			LogIn();
			const string drop = "Profile/DataChunkDropArea";
			// Uploads the "a colleague" chunk onto the selected person, then opens that person's
			// contacts.
			Play("wait 5", "click ProfileIcon", "click Persons Anna Adler", "click Bookmarks Front page", "wait 2",
				"drag " + Documents.Home + "/Text3 " + drop + " a colleague", "wait 10", "click Profile/Categories/Contacts");
			var contact = GameObject.Find(Documents.Anna + "/Contacts").GetComponentInChildren<TMP_Text>();
			// The colleague shows as "Unknown" until a chunk gives his name.
			Assert.Equal("Unknown", contact.text);

			Play("click " + Documents.Home + "/Text1 the blog", "wait 2", "drag " + Documents.Blog + "/Text0 " + drop + " Ben Berger", "wait 10");
			// The same label object now shows the name, so it was updated in place and not
			// rebuilt.
			Assert.Equal("Ben Berger", contact.text);
			// The true argument includes inactive nodes, so the new person's node counts even
			// while it is hidden.
			Assert.Contains("Ben Berger", ApplicationManager.Profile.GetComponentsInChildren<TargetPersonBookmark>(true).Select(n => n._nameLabel.text));
			// Anna's entries named Ben before his node was there: the line between them comes with it.
			Assert.Single(ApplicationManager.Profile.GetComponentsInChildren<UnityEngine.UI.Image>(true), i => i.name == "Edge(Clone)");
		}
	}
}
