/*
 * Checks the HUD through a level: spawn and camera scan, the first tutorial, the timer, oxygen,
 * pause, menu and shop trips, restart and game-over panels, continuing for koinz, the next level
 * and buying the Desert zone. Open starts the game, opens a level, by default skips the scan after
 * 2 s, then lands the player, so most tests begin in play.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
	static hud Open(string zone, string level, bool skip = true)
	{
		Scenes.StartGame();
		Scenes.OpenLevel(zone, level);
		// Without skip, only two 60 Hz frames run, leaving the scan to play out.
		Host.Run(skip ? 2f : 2f / 60f);
		if (skip) Scenes.Tap("SetSkipPanel");
		// The player lands on the ground, as it drops at the start point.
		Scenes.Land("Cube");
		return hud.Manager;
	}

	[Fact]
	public void LevelStart_FillsHudSpawnsPlayerAndScans()
	{
		Scenes.StartGame();
		Game.Manager.totalkoinz = 120;
		Scenes.OpenLevel("Beach", "2");
		Host.Run(2f / 60f);
		hud h = hud.Manager;
		GameObject player = GameObject.FindWithTag("Player");
		Assert.Equal("moody", player.name);
		Assert.Same(player, h.target);
		Assert.Equal(h.startingpoint.transform.position, player.transform.position);
		Assert.Equal("120", h.mykoinz.text);
		Assert.Equal("0/3", h.goolabel.text);
		Assert.Equal("0/5", h.movelabel.text);
		Assert.Equal("00:00", h.timerlabel.text);
		Assert.Equal("BEACH 2", h.levelnametitle.text);
		Assert.Same(Game.Manager.bgMusicBeach, h.audiosource.clip);
		Assert.Equal(1, PlayerPrefs.GetInt("Beach3_isunlock"));
		Assert.Equal("0", h.powerupcountlabel[0].text);
		Assert.False(h.airtankuisprite.gameObject.activeSelf);
		// The camera holds its start for 2.5 s more and has begun to descend by 4 s, with the scan
		// flag set.
		Assert.Equal(new Vector3(10f, 20f, -10f), Camera.main.transform.position);
		Host.Run(2.5f);
		Assert.Equal(new Vector3(10f, 20f, -10f), Camera.main.transform.position);
		Host.Run(1.5f);
		Assert.True(Camera.main.transform.position.y < 20f && Camera.main.transform.position.y > 0f);
		Assert.True(h.isScanning);
	}

	[Fact]
	public void ScanEnd_OpensFirstTutorialOnce()
	{
		hud h = Open("Beach", "1", false);
		// After the scan, the camera rests near y 0 and the skip panel is moved off to 3000. The
		// pause button and camera follow come on, and the first tutorial opens and is saved as
		// read.
		Host.Run(5.5f);
		Assert.False(h.isScanning);
		Assert.InRange(Camera.main.transform.position.y, -0.5f, 0f);
		Assert.Equal(3000f, h.skipPanel.transform.localPosition.y);
		Assert.True(h.pauseBtn.activeSelf);
		Assert.True(Camera.main.GetComponent<SmoothFollow2D>().enabled);
		Assert.True(h.tutorialPanel.activeSelf && h.isTutorial && h.SwipeAnimation[0].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Beach1_isreadtutorials"));
	}

	[Fact]
	public void LevelTimer_RunsStopsOnPauseAndSlowsInSpecialTime()
	{
		hud h = Open("Beach", "3");
		// 75 s read 01:15, and 5 s paused add nothing. 4 s in special time add only 2, so the
		// timer then runs at half speed.
		Host.Run(75f, 0.25f);
		Assert.Equal("01:15", h.timerlabel.text);
		Assert.Equal(75, (int)Level.Manager.Player.timer);
		Scenes.Tap("SetPause");
		Host.Run(5f, 0.25f);
		Assert.Equal("01:15", h.timerlabel.text);
		Scenes.Tap("SetPause");
		h.playerscript.isSpecialTime = true;
		Host.Run(4f, 0.25f);
		Assert.Equal("01:17", h.timerlabel.text);
	}

	[Fact]
	public void Oxygen_DrainsBlinksKillsAndRefills()
	{
		hud h = Open("Beach", "3");
		h.oxygenbarindicator.style = UITweener.Style.PingPong;
		Collider water = GameObject.Find("Water").GetComponent<Collider>();
		// Oxygen drains 5% a second in water: 10 s leave 0.5 with the panel up at 0. Leaving the
		// water refills it at once and sends the panel to -100. Then 16.5 s give 1 - 0.825 = 0.175
		// with the bar blinking, and 4 s more pass the 20 s limit, killing the player.
		h.targetHit.SendMessage("OnTriggerStay", water);
		Host.Run(10f);
		Assert.Equal(0f, h.oxygenPanel.GetComponent<SpringPanel>().target.y);
		Assert.Equal(0.5f, h.oxygensprite.fillAmount, 2);
		h.targetHit.SendMessage("OnTriggerExit", water);
		Host.Frame(1f / 60f);
		Assert.Equal(1f, h.oxygensprite.fillAmount);
		Assert.Equal(-100f, h.oxygenPanel.GetComponent<SpringPanel>().target.y);
		h.targetHit.SendMessage("OnTriggerStay", water);
		Host.Run(16.5f);
		Assert.Equal(0.175f, h.oxygensprite.fillAmount, 2);
		Assert.True(h.oxygenbarindicator.enabled);
		Assert.False(h.playerscript.isDead);
		Host.Run(4f);
		Assert.True(h.NoOxygen);
		Assert.True(h.playerscript.isDead);
		Assert.True(Game.Manager.isGameOver);
	}

	[Fact]
	public void PauseMenu_TogglesPanelsButNotWithPowerupPanel()
	{
		hud h = Open("Beach", "3");
		Scenes.Tap("SetPause");
		Assert.True(Game.Manager.PauseGame);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(h.pausePanel[0].activeSelf && h.pausePanel[1].activeSelf && h.PanelBG.activeSelf);
		Assert.False(h.pauseBtn.activeSelf);
		Scenes.Tap("SetPause");
		Assert.False(Game.Manager.PauseGame || h.pausePanel[0].activeSelf || h.PanelBG.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(h.pauseBtn.activeSelf);
		// With the powerup panel open, the pause tap keeps the game paused but shows no pause
		// panel.
		Scenes.Tap("SetPowerupPanel");
		Scenes.Tap("SetPause");
		Assert.True(Game.Manager.PauseGame);
		Assert.False(h.pausePanel[0].activeSelf);
	}

	[Fact]
	public void BackMenuAndShop_LoadMenuOnce()
	{
		Open("Beach", "2");
		// BackMenu has already started the menu load, so the shop tap changes neither the zone nor
		// the scene. Alone, GoToShop stays in scene 3 until its load lands in menu scene 1 with
		// the zone set to shop.
		Scenes.Tap("BackMenu", "x");
		Scenes.Tap("GoToShop");
		Assert.Equal("Menu", Level.Manager.Player.Zone);
		Host.Run(3f);
		Assert.Equal(1, Application.loadedLevel);
		Open("Beach", "2");
		Scenes.Tap("GoToShop");
		Assert.Equal(3, Application.loadedLevel);
		Host.Run(3f);
		Assert.Equal("shop", Level.Manager.Player.Zone);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void RestartAndGameOverPanels_ResetRunAndReload()
	{
		hud h = Open("Beach", "1");
		// PlayTutorial moves the tutorial on, so the restart's reset to chapter 1 and page limit 2
		// shows, with goo and points back at 0; the new hud comes 3 s later.
		h.PlayTutorial("hitme", 4, 3);
		Scenes.Touch("Goo");
		Assert.Equal(1, Level.Manager.Player.goos);
		Scenes.Tap("RestartGame");
		Assert.Equal(0, Level.Manager.Player.goos);
		Assert.Equal(0, Level.Manager.Player.earnpoints);
		Assert.Equal(1, Level.Manager.Player.chapter);
		Assert.Equal(2, Level.Manager.Player.pageLimit);
		Host.Run(3f);
		Assert.NotSame(h, hud.Manager);
		h = hud.Manager;
		Assert.Equal("0/3", h.goolabel.text);
		Scenes.Tap("SetSkipPanel");
		Assert.False(h.isTutorial || h.tutorialPanel.activeSelf);
		Scenes.Tap("SetContinuesubPanel");
		Assert.True(h.continuesubPanel.activeSelf && !h.gameoversubPanel.activeSelf);
		Scenes.Tap("SetGameOverPanel");
		Assert.True(!h.continuesubPanel.activeSelf && h.gameoversubPanel.activeSelf);
		Assert.Equal("CONTINUE?", h.levelfailedlabel.text);
		// Retry shows RESTART LEVEL and reloads within 3.5 s. The menu subpanel shows BACK TO MENU
		// and loads scene 1, keeping Beach as the zone.
		Scenes.Tap("SetRetrysubPanel");
		Assert.Equal("RESTART LEVEL", h.levelfailedlabel.text);
		Assert.True(h.retrysubPanel.activeSelf);
		Host.Run(3.5f);
		Assert.NotSame(h, hud.Manager);
		h = hud.Manager;
		Scenes.Tap("SetMenusubPanel");
		Assert.Equal("BACK TO MENU", h.levelfailedlabel.text);
		Host.Run(3.5f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Beach", Level.Manager.Player.Zone);
	}

	[Fact]
	public void ContinueForKoinz_WarnsOrChargesAndRevives()
	{
		hud h = Open("Beach", "2");
		// A continue costs amountcontinue, 200. With 150 there is a warning and no charge; with
		// 500, 300 is left and saved, and the player is revived at the starting point.
		Game.Manager.totalkoinz = 150;
		Game.Manager.amountcontinue = 200;
		Scenes.Touch("Spike1");
		Host.Run(3.5f);
		Assert.True(h.gameoverPanel[1].activeSelf && h.playerscript.isDead);
		Scenes.Tap("ContinueGame");
		Assert.Equal(0f, h.warningPanel.transform.localPosition.y);
		Assert.Equal("SORRY, YOU DON'T HAVE ENOUGH KOINZ", h.warninglabel.text);
		Assert.Equal(150, Game.Manager.totalkoinz);
		Assert.True(Game.Manager.isGameOver);
		Game.Manager.totalkoinz = 500;
		Scenes.Tap("ContinueGame");
		Assert.Equal(300, Game.Manager.totalkoinz);
		Assert.Equal(300, PlayerPrefs.GetInt("totalkoinz"));
		Assert.False(Game.Manager.isGameOver || h.gameoverPanel[1].activeSelf || h.playerscript.isDead);
		Assert.True(h.target.activeSelf);
		Assert.Equal(h.startingpoint.transform.position, h.target.transform.position);
	}

	[Fact]
	public void NextLevel_CopiesRowUnlocksLoadsAndFinishToggles()
	{
		hud h = Open("Beach", "1");
		// finish toggles the end screen between 0 and 4000. 3 loads scene 3 with the row for level
		// 2 starting at tutorial chapter 1, and saves Beach2 as unlocked.
		Scenes.Tap("NextLevel", "finish");
		Assert.Equal(0f, h.EndScreenObj.transform.localPosition.y);
		Scenes.Tap("NextLevel", "finish");
		Assert.Equal(4000f, h.EndScreenObj.transform.localPosition.y);
		Scenes.Tap("NextLevel", "3");
		Level.player p = Level.Manager.Player;
		Assert.True(p.levelName == "2" && p.Scenenum == 3 && p.isTutorials && p.chapter == 1);
		Assert.Equal(1, PlayerPrefs.GetInt("Beach2_isunlock"));
		Host.Run(3f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal("BEACH 2", hud.Manager.levelnametitle.text);
	}

	[Fact]
	public void BuyLockables_ChargesSavesAndLoadsDesert()
	{
		hud h = Open("Sea", "1");
		// Desert costs 3000: 3500 leaves 500, lockablezone is saved as 1 and scene 6 loads.
		Game.Manager.totalkoinz = 3500;
		Scenes.Tap("BuyLockables");
		Assert.Equal(500, Game.Manager.totalkoinz);
		Assert.Equal("500", h.mykoinz.text);
		Assert.Equal(1, PlayerPrefs.GetInt("lockablezone"));
		Assert.Equal("Desert", Level.Manager.Player.Zone);
		Host.Run(3f);
		Assert.Equal(6, Application.loadedLevel);
	}

	[Fact]
	public void Rules_Desert1LockedUntilBought_NotEnoughKoinz()
	{
		hud h = Open("Sea", "1");
		Game.Manager.totalkoinz = 2999;
		// With 2999 the zone screen opens and the purchase is refused; 3 s later scene 5 is loaded
		// and the zone is still Sea. Exactly 3000 goes through, and a second tap charges nothing
		// more.
		Scenes.Tap("NextLevel", "6");
		Assert.Equal(0f, h.ZoneScreenObj.transform.localPosition.y);
		Scenes.Tap("BuyLockables");
		Assert.Equal(0f, h.warningPanel.transform.localPosition.y);
		Assert.Equal(2999, Game.Manager.totalkoinz);
		Assert.False(Game.Manager.Boughtlockable);
		Assert.Equal(0, PlayerPrefs.GetInt("lockablezone"));
		Host.Run(3f);
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal("Sea", Level.Manager.Player.Zone);
		Game.Manager.totalkoinz = 3000;
		Scenes.Tap("BuyLockables");
		Assert.Equal(0, Game.Manager.totalkoinz);
		Assert.Equal("Desert", Level.Manager.Player.Zone);
		Scenes.Tap("BuyLockables");
		Assert.Equal(3000, Game.Manager.totalkoinzspent);
	}

	[Fact]
	public void Rules_Timer_StopsInScanTutorialAndGameOver()
	{
		hud h = Open("Beach", "1", false);
		// The timer holds at 00:00 through scan and tutorial, counts 2 s after the tutorial closes
		// and stops at game over.
		Host.Run(8f, 0.25f);
		Assert.True(h.isTutorial);
		Assert.Equal("00:00", h.timerlabel.text);
		Scenes.Tap("CloseTutorial", "close");
		Host.Run(2f, 0.25f);
		Assert.Equal("00:02", h.timerlabel.text);
		Scenes.Touch("Spike1");
		Host.Run(3f, 0.25f);
		Assert.True(Game.Manager.isGameOver);
		Assert.Equal("00:02", h.timerlabel.text);
	}

	[Fact]
	public void Rules_Oxygen_AirTankHoldsAndIncreaseUnderwaterLasts100s()
	{
		hud h = Open("Beach", "3");
		h.playerscript.isAirTank = true;
		h.targetHit.SendMessage("OnTriggerStay", GameObject.Find("Water").GetComponent<Collider>());
		// The tank keeps the bar full; by 15 s it is gone and the bar reads 0.875, which is 2.5 s
		// of drain at 5% a second. With the increase, 50 s take only 0.5, 1% a second, so a full
		// bar lasts 100 s.
		Host.Run(10f);
		Assert.Equal(1f, h.oxygensprite.fillAmount);
		Host.Run(5f);
		Assert.False(h.playerscript.isAirTank);
		Assert.Equal(0.875f, h.oxygensprite.fillAmount, 2);
		h.playerscript.isIncreaseUnderwater = true;
		Host.Run(50f);
		Assert.Equal(0.375f, h.oxygensprite.fillAmount, 2);
	}

	[Fact]
	public void Rules_FirstTutorial_HintsByZoneAndLevel()
	{
		Scenes.StartGame();
		Scenes.OpenLevel("Beach", "2");
		Host.Run(2f);
		Scenes.Tap("SetSkipPanel");
		// Beach 2's first tutorial shows only the second swipe animation; Sea 1's selects the air
		// tank and is saved as read.
		Assert.True(hud.Manager.SwipeAnimation[1].activeSelf && !hud.Manager.SwipeAnimation[0].activeSelf);
		Assert.False(Game.Manager.isChooseAirtank);
		Scenes.OpenLevel("Sea", "1");
		Host.Run(2f);
		Scenes.Tap("SetSkipPanel");
		Assert.True(Game.Manager.isChooseAirtank);
		Assert.Equal(1, PlayerPrefs.GetInt("Sea1_isreadtutorials"));
	}
}
