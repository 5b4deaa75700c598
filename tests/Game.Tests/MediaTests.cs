namespace Game.Tests
{
	using System.IO;
	using System.Linq;
	using Orwell.Saving;
	using TMPro;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using Xunit;

	// Sounds, music and language (start/MediaContent.cs), played with the start's typed commands after logging in to a
	// profile: the radio station's podcast, tune and live page, the day's atmo, a UI sound, the voice-over's ducking; a
	// game in German.
	[Collection("engine")]
	public class MediaTests : GameTest
	{
		const string PodcastPage = MediaContent.PodcastPage, Forward = "click modalUi/forwardImageButton";

		// Logs in again from the menu and waits until the save is replayed.
		static void LogInAgain()
		{
			LogInFromMenu();
			Replayed();
		}

		static void Replayed() =>
			Assert.True(Host.RunUntil(() => !SaveGameManager.Instance.UpdatingGameFromSaveGame && !SaveGameManager.Instance.IsApplyingPostLoadingMeasures, 20f));

		// Logs in to a saved profile and clicks the morning's commentary away; the station's bookmarks come meanwhile.
		static void StartTheDay()
		{
			LogIn();
			Replayed();
			Play(Forward, "wait 1", Forward, "wait 1", Forward, "wait " + MediaContent.BookmarksDelay);
		}

		static AudioSource Source(string path) => GameObject.Find(path).GetComponent<AudioSource>();
		// The atmo's sources that play (two rows take turns at each loop); the music setting 0.8 times the atmo's maximum 0.85.
		static AudioSource Atmo() => AtmoController.GetInstance().GetComponentsInChildren<AudioSource>().First(a => a.name.StartsWith("Atmo Player") && a.isPlaying);
		const float Full = 0.8f * 0.85f;

		[Fact]
		public void APodcastPlaysItsVoiceOverAndOnceHeardItsTranscriptShowsAlsoAfterLoggingInAgain()
		{
			StartTheDay();
			Play("click ReaderIcon", "click Bookmarks Podcast", "click " + PodcastPage + "/podcast_play");
			var voiceOver = Source("CallVoiceOverController/podcastVOAudioSource");
			Assert.True(voiceOver.isPlaying);
			Assert.Equal(MediaContent.Podcast, voiceOver.clip.name);
			Assert.Equal("", Text(PodcastPage + "/Text2"));
			Play("wait " + MediaContent.PodcastSeconds);
			Assert.False(voiceOver.isPlaying);
			Assert.Equal(MediaContent.Transcript, Text(PodcastPage + "/Text2"));

			Play("key Escape", "click ingameMenuUI/toMainMenuButton", "click YesButton", "wait 8");
			LogInAgain();
			Assert.True(GameEventManager.Instance.DidEventOccur(GameEventManager.EventType.PodcastCompleted, MediaContent.Podcast));
			Play("click ReaderIcon", "click Reader/Window/Header/BookmarksTab", "click Bookmarks Podcast");
			Assert.Equal(MediaContent.Transcript, Text(PodcastPage + "/Text2"));
		}

		[Fact]
		public void TheDaysAtmoFadesInDucksUnderThePodcastAndGivesWayToADocumentsTune()
		{
			StartTheDay();
			Assert.Equal("atmo0", Atmo().clip.name);
			Assert.Equal(Full, Atmo().volume, 3);
			var sounds = Source("AudioPlayer");
			Assert.False(sounds.isPlaying);
			Play("click ReaderIcon");
			Assert.True(sounds.isPlaying);

			Play("click Bookmarks Podcast", "click " + PodcastPage + "/podcast_play");
			Assert.Equal(Full * 0.34f, Atmo().volume, 3);
			Play("wait " + MediaContent.PodcastSeconds);
			Assert.Equal(Full, Atmo().volume, 3);

			Play("click Reader/Window/Header/BookmarksTab", "click Bookmarks Tune", "click " + MediaContent.TunePage + "/tune_play", "wait 2.5");
			var tune = Source("AtmoController/stingerOrDocumentAudioSource");
			Assert.Equal(("tune", true, 0f), (tune.clip.name, tune.isPlaying, Atmo().volume));
			Play("click " + MediaContent.TunePage + "/tune_stop", "wait 6.5");
			Assert.False(tune.isPlaying);
			Assert.Equal(Full, Atmo().volume, 3);

			// The next day's atmo, with its first layer, as the flow plays it: the old atmo fades out from where it
			// stands, then the new one fades in.
			var atmo = AtmoController.GetInstance();
			atmo.PlayMusicPiece(AtmoController.MusicPiece.IgnoranceAtmoDayTwo);
			atmo.FadeAtmoLayer(AtmoController.AtmoLayer.Day2Layer1, true);
			Assert.InRange(Atmo().volume, Full * 0.9f, Full);
			Play("wait 10");
			Assert.Equal("atmo1", Atmo().clip.name);
			Assert.Equal(Full, Atmo().volume, 3);
		}

		[Fact]
		public void APagesMusicPlaysWhileThePageIsOpenAndTheAtmoReturnsWhenThePlayerLeavesIt()
		{
			StartTheDay();
			Play("click ReaderIcon", "click Bookmarks Tune", "click " + MediaContent.TunePage + "/Text0 Listen live", "wait " + 3 * MediaContent.TuneSeconds);
			var music = Source("AtmoController/stingerOrDocumentAudioSource");
			Assert.Equal(("live", true, 0f), (music.clip.name, music.isPlaying, Atmo().volume));
			Play("click Reader/Window/Header/BookmarksTab", "wait 6.5");
			Assert.False(music.isPlaying);
			Assert.Equal(Full, Atmo().volume, 3);
		}

		[Fact]
		public void AGermanGameTakesItsTextsFromTheGermanLanguageFileAndShowsTheGermanDocuments()
		{
			GameScene.Language = GameLanguage.Type.De;
			StartTheDay();
			Play("click ReaderIcon", "click Bookmarks Front page");
			Assert.StartsWith("Our reporter Alex met Anna Adler and Unbekannt at the town hall.", Text(Documents.Home + "/Text1"));
			Play("click Reader/Window/Header/BookmarksTab", "click Bookmarks Podcast");
			Assert.Equal("Stadtradio", Text("presence_radio/Header/Title"));
			Assert.Equal("Der Podcast der Woche: ein Interview im Rathaus.", Text(PodcastPage + "/Text0"));
		}
	}
}
