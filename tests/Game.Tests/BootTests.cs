/*
 * Boots the game from its loader scene and checks that, within 5 s of game time, the loader
 * unloads and leaves the main menu loaded and active.
 */
namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using Xunit;

	[Collection("engine")]
	public class BootTests : GameTest
	{
		[Fact]
		public void TheLoaderSceneOpensTheMainMenu()
		{
			Boot();
			Assert.True(Host.RunUntil(() => !SceneManager.GetSceneByName("MainMenuLoader").isLoaded, 5f));
			Assert.True(SceneManager.GetSceneByName("MainMenu").isLoaded);
			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		}
	}
}
