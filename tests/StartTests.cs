using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void J62_Example_StartsAndCompletesALevel()
	{
		Scenes.StartGame();
		Scenes.OpenLevel("Beach", "1");
		Host.Run(8f);
		Scenes.Tap("SetSkipPanel");
		Scenes.Touch("Goo");
		Scenes.Touch("Koinz");
		Scenes.Touch("Capsule");
		Host.Run(3f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("1/3", hud.Manager.goolabel.text);
		Assert.Equal("BEACH Level 1 COMPLETE!", hud.Manager.levelcompletelabel.text);
		Assert.True(hud.Manager.gameoverPanel[0].activeSelf);
		Assert.True(Game.Manager.totalpoints > 0);
	}
}
