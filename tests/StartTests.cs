/*
 * Starts the game, checks the maker logo scene is showing, then checks a tap reaches the title
 * scene.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void ATapOnTheMakerLogoLoadsTheTitle()
	{
		Game.Start();
		Assert.Equal("Menu_MakerLogo", EngineLoop.ActiveSceneName);
		Assert.True(EngineLoop.Tap(null));
		Assert.True(EngineLoop.RunUntil(() => EngineLoop.ActiveSceneName == "Title", 3));
	}
}
