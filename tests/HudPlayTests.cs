/*
 * Plays Beach levels through taps and touches on named scene objects and checks the HUD:
 * completion with stars, points and saved progress, failing, the tutorial dialogue, powerups,
 * buying with koinz, premium purchases answered by Store.answer, the Facebook share and the
 * counters. H reads hud.Manager on each use, so after a reload the new scene's hud is the one
 * checked.
 */
using UnityEngine;
using Xunit;

public class HudPlayTests
{
	static hud H { get { return hud.Manager; } }

	// Plays the open level: scan, tutorial closed, goo collected, seconds of play, the capsule reached.
	static void Play(int goo, float seconds)
	{
		// The 8 s wait covers the opening camera scan. The tutorial must be closed because it
		// pauses the game, and the final 3 s cover the end sequence.
		Host.Run(8f);
		Scenes.Tap("CloseTutorial", "close");
		for (int i = 0; i < goo; i++) Scenes.Touch("Goo");
		Host.Run(seconds);
		Scenes.Touch("Capsule");
		Host.Run(3f);
	}

	[Fact]
	public void LevelComplete_ShowsStarsPointsAndSavesProgress()
	{
		Open();
		Scenes.Tap("CloseTutorial", "close");
		for (int i = 0; i < 3; i++) Scenes.Touch("Goo");
		// Three goo alone give 10403 points in the next test; this koinz pickup adds 50 points and
		// 10 koinz, giving 10453.
		Scenes.Touch("Koinz");
		Scenes.Touch("Capsule");
		GameObject player = GameObject.FindWithTag("Player"), confetti = GameObject.Find("Confetti");
		Host.Run(1.5f);
		Assert.True(player.activeSelf);
		Host.Run(1f);
		Assert.False(player.activeSelf);
		Assert.True(confetti.activeSelf && H.gameoverPanel[0].activeSelf);
		Assert.Equal("BEACH Level 1 COMPLETE!", H.levelcompletelabel.text);
		Assert.All(H.StarsObj, s => Assert.True(s.enabled));
		Assert.Equal("3/3", H.completegoolabel.text);
		Assert.Equal("10453", H.pointslabel.text);
		Assert.Equal("10", H.koinzlabel.text);
		Assert.Equal(10, PlayerPrefs.GetInt("totalkoinz"));
		Assert.Equal(10453, PlayerPrefs.GetInt("totalpoints"));
		Assert.Equal(10453, PlayerPrefs.GetInt("Beach1_highscore"));
		Assert.Equal(3, PlayerPrefs.GetInt("Beach1_countstars"));
		Assert.Equal(1, PlayerPrefs.GetInt("Beach1_startimer"));
	}

	[Fact]
	public void StarsAndPoints_TimerStarHighScoreNextLevel()
	{
		void Menu(string level)
		{
			Scenes.Tap("BackMenu");
			Host.Run(3f);
			// The menu's start, as in Scenes.StartGame: the transition that ends the loading.
			Game.Manager.StartCoroutine(Game.Manager.SetTransition(1));
			Host.Run(2f);
			Scenes.OpenLevel("Beach", level);
		}
		Scenes.StartGame();
		Scenes.OpenLevel("Beach", "1");
		Play(3, 0f);
		Assert.True(H.StarsObj[1].enabled);
		Assert.Equal(10403, Game.Manager.totalpoints);
		// A new Level loads the saved keys, as after a restart of the game.
		Level reloaded = Game.Manager.gameObject.AddComponent<Level>();
		reloaded.properties = new Level.Zones();
		reloaded.properties.zones = Scenes.ZoneTable();
		reloaded.Player = new Level.player();
		Menu("1");
		Assert.Equal(10403, Level.Manager.Player.highscore);
		Play(3, 0f);
		// Replaying at the same score leaves totalpoints at 10403, as does the lower 303 below: a
		// run that does not beat the high score adds nothing.
		Assert.Equal(10403, Game.Manager.totalpoints);
		Scenes.Tap("RestartGame", "2");
		Host.Run(2f);
		Play(3, 35f);
		// 00:38 is the 35 s played plus the 3 s run after the capsule. StarsObj[1] goes out, but
		// the saved three stars and timer star from the earlier run stay.
		Assert.Equal("00:38", H.completetimerlabel.text);
		Assert.False(H.StarsObj[1].enabled);
		Assert.True(H.StarsObj[0].enabled && H.StarsObj[2].enabled);
		Assert.Equal("303", H.pointslabel.text);
		Assert.Equal(3, PlayerPrefs.GetInt("Beach1_countstars"));
		Assert.Equal(1, PlayerPrefs.GetInt("Beach1_startimer"));
		Assert.Equal(10403, Game.Manager.totalpoints);
		// Sea1 is not unlocked by Beach 1, only once Beach 3 is completed, here even with no goo.
		Assert.Equal(0, PlayerPrefs.GetInt("Sea1_isunlock"));
		Menu("3");
		Play(0, 0f);
		Assert.Equal(1, PlayerPrefs.GetInt("Sea1_isunlock"));
	}

	static void Open()
	{
		Scenes.StartGame();
		Scenes.OpenLevel("Beach", "1");
		Host.Run(8f);
	}

	[Fact]
	public void LevelFailed_ContinuePanelAfterTwoSeconds()
	{
		Open();
		Scenes.Tap("CloseTutorial", "close");
		Scenes.Touch("Spike1");
		// Game over is set on contact; the continue panel appears only after about 2 s, absent at
		// 1.9 s and shown by 3.1 s.
		Assert.True(Game.Manager.isGameOver);
		Host.Run(1.9f);
		Assert.NotEqual("CONTINUE?", H.levelfailedlabel.text);
		Host.Run(1.2f);
		Assert.Equal("CONTINUE?", H.levelfailedlabel.text);
		Assert.True(H.gameoverPanel[1].activeSelf);
		Assert.False(H.gameoverPanel[0].activeSelf);
	}

	[Fact]
	public void TutorialDialogue_PagesCloseAndBuyTutorial()
	{
		Open();
		Assert.True(H.tutorialPanel.activeSelf && H.isTutorial && Game.Manager.PauseGame);
		Assert.Equal("BEACH_1_CHAPTER_1_PAGE_1", H.tutorialcontent.text);
		Scenes.Tap("nextTutorilaButton");
		// The second next tap does nothing: page 2 is the last, and the next button is hidden
		// there. Going back to page 1 hides the back button.
		Scenes.Tap("nextTutorilaButton");
		Assert.Equal("BEACH_1_CHAPTER_1_PAGE_2", H.tutorialcontent.text);
		Assert.False(H.nexttutButton.activeSelf);
		Scenes.Tap("backTutotialButton");
		Assert.Equal("BEACH_1_CHAPTER_1_PAGE_1", H.tutorialcontent.text);
		Assert.False(H.backtutButton.activeSelf);
		Scenes.Tap("CloseTutorial", "close");
		Assert.False(H.tutorialPanel.activeSelf || H.isTutorial || Game.Manager.PauseGame);
		// The first koinz pickup opens a one-page tutorial; closing it leads to the buy tutorial
		// with a hand cursor, so isTutorial stays true.
		Scenes.Touch("Koinz");
		Assert.Equal("FIRST_TIME_KOINZ_CHAPTER_1_PAGE_1", H.tutorialcontent.text);
		Assert.False(H.nexttutButton.activeSelf);
		Scenes.Tap("CloseTutorial", "close");
		Assert.False(H.tutorialPanel.activeSelf);
		Assert.True(H.parenttutorialbuypanel.activeSelf && H.HandCursors[0].activeSelf && H.isTutorial);
	}

	[Fact]
	public void PowerupsInPlay_PanelPausesUsesStockOrOffersToBuy()
	{
		Open();
		Scenes.Tap("CloseTutorial", "close");
		Scenes.Tap("SetPowerupPanel");
		// The panel springs to y 0 within 0.2 s and play stops at timeScale 0.
		Host.Run(0.2f);
		Assert.Equal(0f, H.poweruppanel.transform.localPosition.y);
		Assert.True(Game.Manager.PauseGame && H.isPwrPanel);
		Assert.Equal(0f, Time.timeScale);
		Game.Manager.pricemagnet = 50;
		// With no magnets in stock, goomagnet opens the confirm panel priced from pricemagnet and
		// passes magnet-50 to its button. With two in stock, one is used, 1 is saved, and the
		// panel drops back to -500 with play resumed.
		Scenes.Tap("SetPowerupInGame", "goomagnet");
		Assert.Equal(0f, H.confirmPanel.transform.localPosition.y);
		Assert.Equal("PWR-magnet", H.PUSprite.spriteName);
		Assert.Equal("50", H.powerupamountlabel.text);
		Assert.Equal("magnet-50", H.confirmButtonEvent.param);
		Scenes.Tap("SetConfirmPanel");
		Game.Manager.magnet = 2;
		Scenes.Tap("SetPowerupInGame", "goomagnet");
		Host.Run(0.2f);
		Assert.True(H.playerscript.isMagnet && H.magnetuisprite.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("magnet"));
		Assert.Equal("1", H.powerupcountlabel[4].text);
		Assert.Equal(-500f, H.poweruppanel.transform.localPosition.y);
		Assert.False(Game.Manager.PauseGame);
		Assert.Equal(1f, Time.timeScale);
		Game.Manager.pwr1 = "ghostmode";
		// The ghostmode in slot 1 shows in the panel; using slot 1 turns it on, blanks the slot
		// and saves none.
		Scenes.Tap("SetPowerup");
		Assert.Equal("small_ghostmode", H.pwrupspritepanel[0].spriteName);
		Scenes.Tap("UsePwrUp", "1");
		Assert.True(H.playerscript.isGhostMode);
		Assert.Equal("blank", H.pwrupspritepanel[0].spriteName);
		Assert.Equal("none", PlayerPrefs.GetString("pwr1"));
	}

	[Fact]
	public void BuyPowerup_SpendsKoinzOrWarns()
	{
		Open();
		Scenes.Tap("BuyPowerupNow", "airtank-40");
		Assert.Equal("SORRY, YOU DON'T HAVE ENOUGH KOINZ", H.warninglabel.text);
		Assert.Equal(0f, H.warningPanel.transform.localPosition.y);
		H.SetWarningPanel("none");
		Game.Manager.totalkoinz = 100;
		Game.Manager.priceairtank = 40;
		Scenes.Tap("SetPowerupInGame", "airtank");
		// With no parameter, this buys the airtank chosen just before at priceairtank: 100 less 40
		// leaves 60, and the warning panel now congratulates.
		Scenes.Tap("BuyPowerupNow");
		Assert.Equal(1, Game.Manager.airtank);
		Assert.Equal("1", H.powerupcountlabel[0].text);
		Assert.Equal(60, PlayerPrefs.GetInt("totalkoinz"));
		Assert.Equal(40, PlayerPrefs.GetInt("totalkoinzspent"));
		Assert.Equal("60", H.mykoinz.text);
		Assert.Equal("CONGRATULATIONS!\n\nENJOY THE PURCHASE", H.warninglabel.text);
		Assert.Equal(0f, H.warningPanel.transform.localPosition.y);
	}

	[Fact]
	public void PremiumPurchase_FailsUnpaidAndAddsKoinzWhenPaid()
	{
		Open();
		// normalcolor is set to a known value for the colour check after the failed buy, which
		// leaves the premium panel away at 3000 and the wallet at 0.
		H.normalcolor = Color.white;
		Scenes.Tap("SetPremiumPanel");
		Scenes.Tap("BuyPremium", "2");
		Assert.Equal("PURCHASE FAILED", H.warninglabel.text);
		Assert.Equal(3000f, H.premiumPanel.transform.localPosition.y);
		Assert.Equal(Color.white, H.spritepremium[0].color);
		Assert.Equal(0, Game.Manager.totalkoinz);
		H.SetWarningPanel("none");
		Store.answer = Store.Result.Paid;
		try
		{
			Scenes.Tap("SetPremiumPanel");
			Scenes.Tap("BuyPremium", "2");
		}
		finally { Store.answer = Store.Result.Failed; }
		Assert.Equal("PURCHASE SUCCESSFUL", H.warninglabel.text);
		Assert.Equal(5000, PlayerPrefs.GetInt("totalkoinz"));
		Assert.Equal("5000", H.mykoinz.text);
		Assert.False(Game.Manager.ispurchasing);
	}

	[Fact]
	public void FacebookShare_PostEndsWithoutSignIn()
	{
		Open();
		Game.Manager.isFBlogin = true;
		// With the login flag set, the share shows the loading panel and clears both flags at
		// once; the panel is gone one frame later.
		GameObject.Find("SetFBShare").SendMessage("OnClick");
		Assert.True(H.loadingPanel.activeSelf);
		Assert.False(Game.Manager.isfbprocessing || Game.Manager.isFBlogin);
		Host.Frame(0.1f);
		Assert.False(H.loadingPanel.activeSelf);
		Game.Manager.isFBlogin = true;
		Scenes.Tap("StickeezFound");
		Assert.False(Game.Manager.isFBlogin);
	}

	[Fact]
	public void CountersAndIndicators()
	{
		Open();
		Scenes.Tap("CloseTutorial", "close");
		Scenes.Touch("Goo");
		H.CountMoves();
		Assert.Equal("1/3", H.goolabel.text);
		Assert.Equal("1/5", H.movelabel.text);
		Assert.Equal(1, Level.Manager.Player.goos);
		Assert.Equal(1, Level.Manager.Player.moves);
		H.GetPowerUp("supercharger", "pwrup");
		Assert.Equal("PWR-supercharge", H.powerUpSprite.spriteName);
		Assert.True(H.powerUpSprite.transform.parent.gameObject.activeSelf);
		H.RefreshIndicatorGrid("magnet", true);
		Assert.True(H.magnetuisprite.gameObject.activeSelf && H.indicatorgrid.repositionNow);
		H.SetBlinkingMagnet(true);
		Assert.True(H.magnetindicator.enabled);
		H.normalcolor = Color.white;
		// Stopping the blink disables the indicator and puts normalcolor back on the magnet
		// sprite.
		H.SetBlinkingMagnet(false);
		Assert.False(H.magnetindicator.enabled);
		Assert.Equal(Color.white, H.magnetuisprite.color);
	}
}
