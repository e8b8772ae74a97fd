/*
 * Checks the game-wide manager: start-up under device locales, scene loading, pause, the koinz
 * wallet in PlayerPrefs, progress reset, the back key, loading of saved level and stickee values,
 * and localization. Boot puts the saved values in place before the first scene loads; the other
 * tests start from Scenes.Setup or Scenes.StartGame and call the managers directly.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	// The game scene started under a device locale, with values saved before start-up.
	static Game Boot(string culture, params (string key, int value)[] saved)
	{
		// The locale is set only around setup, the saved values, the level load and the first
		// frame. It is restored in finally even if one of these throws, so later tests keep their
		// own locale. The region checks therefore rely on the locale being read within that first
		// frame.
		CultureInfo old = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo(culture);
			Scenes.Setup();
			foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
			Application.LoadLevel(0);
			Host.Frame(0.02f);
		}
		finally { CultureInfo.CurrentCulture = old; }
		Host.Run(1f);
		return Game.Manager;
	}

	[Fact]
	public void StartUp_BrandsLoadsSavedTotalsShowsAHintAndFades()
	{
		Game g = Boot("en-US", ("totalkoinz", 250));
		Assert.Equal("series1", g.SeriesType);
		Assert.Same(g.normaltexture, g.cratematerial.mainTexture);
		Assert.Same(g.loadingfxmat[0], g.gfxcontainer.material);
		Assert.False(g.logoloderObj.activeSelf);
		Assert.Equal(250, g.totalkoinz);
		Assert.Equal(0, PlayerPrefs.GetInt("supercharger", -1));
		Assert.Equal("none", PlayerPrefs.GetString("pwr2"));
		// The note must be one of the nine localized strings RandomNote_0 to RandomNote_8; the
		// next line rejects an untranslated key, which a label would show upper-cased.
		Assert.Contains(g.randomnote.text, Enumerable.Range(0, 9).Select(i => Language.Manager.Localize("RandomNote_" + i)));
		Assert.DoesNotContain("RANDOMNOTE", g.randomnote.text);
		Assert.True(g.fadeColor.isForward && g.fadeColor.enabled);
	}

	[Fact]
	public void RegionTable_PicksSeriesLoadingBrandingAndLanguage()
	{
		// Rows are culture, series, loading-effect index and language: only de-DE gets series2 and
		// effect 1, the neutral de falls back to series1 and English, and en-ZA gets English, so
		// the choice follows the full culture name.
		foreach (var (culture, series, fx, language) in new[] {
			("pl-PL", "series1", 0, "Polish"), ("de-DE", "series2", 1, "German"),
			("en-ZA", "series1", 0, "English"), ("de", "series1", 0, "English") })
		{
			Game g = Boot(culture);
			Assert.Equal(series, g.SeriesType);
			Assert.Same(g.normaltexture, g.cratematerial.mainTexture);
			Assert.False(g.logoloderObj.activeSelf);
			Assert.Same(g.loadingfxmat[fx], g.gfxcontainer.material);
			Assert.Equal(g.loadingfxvalue[fx], g.gfxcontainer.transform.localScale);
			Assert.Equal(language, Localization.instance.currentLanguage);
		}
	}

	[Fact]
	public void SceneSwitching_FillsTheLoadingBarThenLoads()
	{
		Scenes.StartGame();
		Host.RegisterScene(7, () => new GameObject("Scene7"));
		Game g = Game.Manager;
		g.LoadScene(7, 1f);
		g.LoadScene(1, 9f); // the current scene: changes nothing
		g.StartCoroutine(g.SetTransition(0));
		Host.Run(1.6f);
		Assert.True(g.loadingScreen.activeSelf);
		Assert.InRange(g.preloaderBar.fillAmount, 0.3f, 0.7f);
		Assert.Equal(1, Application.loadedLevel);
		Host.Run(1f);
		Assert.Equal("100%", g.preloaderText.text);
		Assert.Equal(7, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("Scene7"));
	}

	[Fact]
	public void ReloadSceneLoadsTheCurrentSceneAgain_LoadSceneDoesNot()
	{
		Scenes.StartGame();
		Host.RegisterScene(1, () => new GameObject("Menu"));
		Game g = Game.Manager;
		// Scene 1 is already loaded, so LoadScene does not run its factory and no Menu object
		// appears; ReloadScene with the same index does.
		g.LoadScene(1, 0.5f);
		g.StartCoroutine(g.SetTransition(0));
		Host.Run(3f);
		Assert.Null(GameObject.Find("Menu"));
		g.ReloadScene(1, 0.5f);
		g.StartCoroutine(g.SetTransition(2));
		Host.Run(3f);
		Assert.NotNull(GameObject.Find("Menu"));
	}

	[Fact]
	public void Pause_TogglesTimeScale_RemovePauseAlwaysResumes()
	{
		Scenes.StartGame();
		Game g = Game.Manager;
		// While paused, Time.time stays put through a second of frames; RemovePause leaves the
		// game unpaused at timeScale 1 whether or not it was paused.
		g.SetPauseGame();
		float t = Time.time;
		Host.Run(1f);
		Assert.True(g.PauseGame);
		Assert.Equal(t, Time.time);
		g.SetPauseGame();
		Assert.False(g.PauseGame);
		Assert.Equal(1f, Time.timeScale);
		g.SetPauseGame();
		g.RemovePause();
		g.RemovePause();
		Assert.False(g.PauseGame);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void KoinzWallet_SpendsSavesAndLogs()
	{
		Scenes.StartGame();
		Game g = Game.Manager;
		g.totalkoinz = 100;
		// CanBuy allows spending the whole balance, 100 of 100, but not 101. MyKoinz(30) takes 100
		// to 70 and saves both the total and the 30 spent.
		Assert.True(g.CanBuy(100));
		Assert.False(g.CanBuy(101));
		g.MyKoinz(30);
		Assert.Equal(70, g.totalkoinz);
		Assert.Equal(70, PlayerPrefs.GetInt("totalkoinz"));
		Assert.Equal(30, PlayerPrefs.GetInt("totalkoinzspent"));
		Assert.EndsWith("totalKoinzSpent=30", Analytics.events.Last().ToString());
		g.SavedKoinz(5);
		Assert.Equal(5, PlayerPrefs.GetInt("totalkoinz"));
		g.SavedPwrUpBag("magnet", 1);
		g.SavedPwrUpBag("airtank", 3);
		Assert.Equal("magnet", PlayerPrefs.GetString("pwr1"));
		Assert.Equal("airtank", PlayerPrefs.GetString("pwr2"));
	}

	[Fact]
	public void Wallet_NeverBelowZero()
	{
		Scenes.StartGame();
		Game g = Game.Manager;
		g.totalkoinz = 20;
		// Spending 50 from 20 stops the total at 0, yet the full 50 is counted as spent.
		g.MyKoinz(50);
		Assert.Equal(0, g.totalkoinz);
		Assert.Equal(0, PlayerPrefs.GetInt("totalkoinz"));
		Assert.Equal(50, g.totalkoinzspent);
		Assert.False(g.CanBuy(1));
	}

	[Fact]
	public void ResetAllProgress_ZeroesSavedValuesKeepsBeach1And2Unlocked()
	{
		// After the reset, Beach1 and Beach2 are unlocked, with Beach2 saved as 1 despite its
		// earlier 0, and Beach3 is locked again. The series-2 stickee is locked with its key saved
		// as 0, and isseenvideo is deleted.
		Game g = Boot("de-DE", ("totalkoinz", 900), ("Beach1_highscore", 500), ("Beach2_isunlock", 0), ("Beach3_isunlock", 1), ("Bongo_islock", 1));
		PlayerPrefs.SetString("pwr1", "magnet");
		g.ResetAllValues();
		Level.contents[] beach = Level.Manager.properties.zones[0].level;
		Assert.Equal(0, g.totalkoinz);
		Assert.Equal(0, PlayerPrefs.GetInt("totalkoinz"));
		Assert.Equal("none", g.pwr1);
		Assert.Equal(0, beach[0].highscore);
		Assert.Equal(0, PlayerPrefs.GetInt("Beach1_highscore"));
		Assert.True(beach[0].isUnlock && beach[1].isUnlock);
		Assert.Equal(1, PlayerPrefs.GetInt("Beach2_isunlock"));
		Assert.False(beach[2].isUnlock);
		Assert.Equal(0, PlayerPrefs.GetInt("Beach3_isunlock"));
		Assert.True(Stickeez.Manager.Series2[2].islock);
		Assert.Equal(0, PlayerPrefs.GetInt("Bongo_islock"));
		Assert.False(PlayerPrefs.HasKey("isseenvideo"));
	}

	[Fact]
	public void BackKey_QuitsTheApplication()
	{
		Scenes.StartGame();
		Host.Frame(0.02f);
		Assert.False(Application.isQuitting);
		Host.PressKey(KeyCode.Escape);
		Host.Frame(0.02f);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void LevelProgress_LoadsSavedKeysAndWritesMissingOnes()
	{
		// Saved keys fill the zone table. Beach2 is unlocked and rewritten as 1 despite its saved
		// 0, while Beach3, with no unlock key, stays locked. Missing values such as
		// Desert1_besttime are written as 0, but a missing isreadtutorials key is not written.
		Boot("en-US", ("Beach3_highscore", 1200), ("Sea1_isunlock", 1), ("Beach2_isunlock", 0), ("Beach1_isreadtutorials", 1));
		Level.Levels[] z = Level.Manager.properties.zones;
		Assert.Equal(1200, z[0].level[2].highscore);
		Assert.True(z[1].level[0].isUnlock);
		Assert.True(z[0].level[1].isUnlock);
		Assert.Equal(1, PlayerPrefs.GetInt("Beach2_isunlock"));
		Assert.False(z[0].level[2].isUnlock);
		Assert.Equal(0, PlayerPrefs.GetInt("Desert1_besttime", -1));
		Assert.True(z[0].level[0].isReadTutorials);
		Assert.False(PlayerPrefs.HasKey("Beach3_isreadtutorials"));
	}

	[Fact]
	public void StickeeLocks_LoadFromIndex2_MissingOnesLocked()
	{
		// A saved 1 unlocks franky; chompy, with no key, is locked and gets 0 written, and no
		// snaky key is written at all.
		Boot("en-US", ("franky_islock", 1));
		Stickeez.SeriesOneProperties[] s = Stickeez.Manager.Series1;
		Assert.False(s[2].islock);
		Assert.True(s[3].islock);
		Assert.Equal(0, PlayerPrefs.GetInt("chompy_islock", -1));
		Assert.False(PlayerPrefs.HasKey("snaky_islock"));
	}

	[Fact]
	public void Language_ManagerLocalizesLabelsAndSpritesAndRaisesUpdates()
	{
		Scenes.Setup();
		Language lang = Language.Manager;
		Assert.Equal("LanguageManager", lang.name);
		Host.Run(0.5f);
		int raised = 0;
		// SetLanguage and ReloadLanguage each raise UpdateLanguage once, hence 2.
		lang.UpdateLanguage += () => raised++;
		lang.SetLanguage("English");
		lang.ReloadLanguage();
		Assert.Equal(2, raised);
		GameObject font = (GameObject)Resources.Load("Fonts/English", typeof(GameObject));
		UILabel label = Scenes.Make("Label", null, typeof(UILabel)).GetComponent<UILabel>();
		UISprite sprite = Scenes.Make("Sprite", null, typeof(UISprite)).GetComponent<UISprite>();
		// A label gets the upper-cased text and the font loaded from Fonts/English; a sprite gets
		// the translation unchanged as its sprite name.
		lang.Localize("RandomNote_8", label, "");
		lang.Localize("RandomNote_8", sprite, "none");
		Assert.Equal("SOME STICKEEZ CAN BREAK THROUGH CERTAIN WALLS.", label.text);
		Assert.Same(font.GetComponent<UIFont>(), label.font);
		Assert.Equal("Some Stickeez can break through certain walls.", sprite.spriteName);
	}
}
