/*
 * Runs the in-level heads-up display as a scene singleton, reachable through hud.Manager. Start
 * builds the level: it spawns the chosen Stickeez prefabs, sets the music and labels, then scans
 * the camera across the level. Update ends the scan, ticks the timer and drains the oxygen bar
 * while the player is under water. UI handlers change shared flags on Game.Manager and
 * Level.Manager.Player (PauseGame, isGameOver, isTutorial, isScanning) and read them back. Most
 * panels are shown or hidden by moving their local y between 0 and an off-screen value. Level
 * completion scores the run, saves stars, unlocks and high scores to PlayerPrefs, and reports to
 * analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Has one live instance per scene: Awake stores it in a static field and the Manager property
/// hands it out, so other scripts can call these methods without a reference.
/// </summary>
public class hud : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and never cleared here, so hud.Manager returns whichever hud woke most
	/// recently.
	/// </summary>
	private static hud instance = null;
	
	
	// Game Objects
	public GameObject target;
	public GameObject targetHit;
	public GameObject startingpoint;
	public GameObject PanelBG;
	
	public GameObject pauseBtn;
	public GameObject playerBtn;
	public GameObject tutorialPanel;
	public GameObject backtutButton;
	public GameObject nexttutButton;
	public GameObject oxygenPanel;
	public GameObject mainHudObj;
	public GameObject poweruppanel;
	public GameObject powerupbutton;
	public GameObject skipPanel;
	public GameObject extrapanel;


	/// <summary>
	/// Both arrays are switched on and off as a group; gameoverPanel[0] is the level-complete view
	/// and gameoverPanel[1] the failed view, as delayGameoverPanel picks them.
	/// </summary>
	public GameObject[] pausePanel;
	public GameObject[] gameoverPanel;
	/// <summary>
	/// FromToObj[0] is where the opening camera scan starts and FromToObj[1] where it ends; Update
	/// ends scanning once the camera reaches element 1.
	/// </summary>
	public GameObject[] FromToObj;
	public GameObject[] SwipeAnimation;
	public GameObject[] HandCursors;
	
	public GameObject parenttutorialbuypanel;
	public GameObject childtutorialbuypanel;
	
	public GameObject prefabforcefield,prefabhazard,prefabmagnet,prefabcharger,prefabairtank;
	
	public GameObject EndScreenObj;
	public GameObject ZoneScreenObj;
	
	// Game subPanel
	public GameObject gameoversubPanel;
	public GameObject continuesubPanel;
	public GameObject menusubPanel;
	public GameObject retrysubPanel;
	public GameObject warningPanel;
	public GameObject loadingPanel;
	public GameObject FBObj;
	public GameObject premiumPanel;
	public GameObject confirmPanel;
	
	// label
	public UILabel labeltutorialbuypanel;
	public UILabel mykoinz;
	public UILabel extralabel;
	public UILabel warninglabel;
	public UILabel levelcompletelabel;
	public UILabel levelfailedlabel;
	public UILabel tutorialcontent;
	public UILabel levelnametitle;
	public UILabel levelnametitle2;
	public UILabel levelnamepause;
	public UILabel levelnamepause2;
	
	public UILabel[] premiumamount;
	
	public UIDraggablePanel uidraggablepanelpwr;
	
	/// <summary>
	/// Running counters for this attempt. They are copied into Level.Manager.Player each time they
	/// change, and the complete panel reads them back.
	/// </summary>
	private int goonum;
	private int movenum;
	private int timernum;
	private List<string> contentTut = new List<string>();
	/// <summary>
	/// Current tutorial page, 1-based and kept within 1..Level.Manager.Player.pageLimit by the back
	/// and next buttons.
	/// </summary>
	private int pagecount = 1;
	/// <summary>
	/// Oxygen left as a fraction from 1 (full) to 0 (empty). It is also used directly as the fill
	/// amount of the oxygen sprite.
	/// </summary>
	private float oxyencount = 1;
	[HideInInspector]public playerController playerscript;
	public UILabel goolabel;
	public UILabel movelabel;
	public UILabel timerlabel;
	public UILabel pointslabel;
	public UILabel koinzlabel;
	public UILabel koinzlabel2;
	public UILabel completegoolabel;
	public UILabel completemovelabel;
	public UILabel completetimerlabel;
	public UILabel continueamoutlabel;
	public UILabel[] powerupcountlabel;
	public UILabel powerupamountlabel;
	public UILabel nameofpowerup;
	
	public UISprite[] StarsObj;
	public UISprite oxygensprite;
	public UISprite powerUpSprite;
	public UISprite PUSprite;
	public UISprite[] pwrupspritepanel;
	
	public UISprite oxygenbaruisprite;
	public TweenColor oxygenbarindicator;
	
	// indicator grid
	public UIGrid indicatorgrid;
	public TweenColor ghostmodeindicator;
	public TweenColor magnetindicator;
	public TweenColor forcefieldindicator;
	public TweenColor airtankindicator;
	public TweenColor superchargerindicator;
	public TweenColor antihazardindicator;
	
	public UISprite ghostmodeuisprite;
	public UISprite magnetuisprite;
	public UISprite forcefielduisprite;
	public UISprite airtankuisprite;
	public UISprite superchargeruisprite;
	public UISprite antihazarduisprite;
	
	//Variables
	public int loadedChapter = -1;
	/// <summary>
	/// Both start at -1, meaning nothing saved. PlayTutorial(type, chapter, page) saves the
	/// player's real chapter and page here before overwriting them, and RestartGame writes them
	/// back.
	/// </summary>
	public int loadedPage = -1;
	public string levelPrefix = string.Empty;
	[HideInInspector]public int numberofgoo;
	[HideInInspector]public AudioSource audiosource;
	[HideInInspector]public AudioSource goosound;
	[HideInInspector]public AudioSource koinzsound;
	/// <summary>
	/// Only SetOxygenPanel sets this, and only while play is running. Update drains oxygen only
	/// while it is true.
	/// </summary>
	private bool isUnderWater = false;
	[HideInInspector]public bool isTransitioning;
	[HideInInspector]public bool isTutorial = false;
	[HideInInspector]public bool viewScene = false;
	[HideInInspector]public bool isScanning = false;
	[HideInInspector]public bool NoOxygen = false;
	[HideInInspector]public bool isIceDrop = false;
	[HideInInspector]public bool isPwrPanel = false;
	public ButtonEvent confirmButtonEvent;
	
	private TweenAlpha tweenalphahud;
	private GameObject pgo;
	private Animation pgoanimate;
	private SmoothFollow2D follow2D;
	/// <summary>
	/// Fraction of a game second built up since the timer last ticked; it is reset to 0 whenever a
	/// full second is counted.
	/// </summary>
	private float runningtime=0;
	private int chapterCount;
	private float scanduration;
	public int firstCrate;
	public int firstCoin=0;
	
	public Color disablecolor;
	public Color normalcolor;
	public UISprite[] spritepremium;
	
	/// <summary>
	/// Tween that moves the camera during the opening scan. SetSkipPanel disables it so a skipped
	/// scan stops moving the camera.
	/// </summary>
	TweenPosition cameratween;
	
	/// <summary>
	/// Registering in Awake makes hud.Manager valid before any Start runs, including the Start of
	/// player objects spawned later in this Start.
	/// </summary>
	void Awake()
	{
		instance = this;
	}
        
	// Use this for initialization
	void Start()
	{
		// Start sets up a fresh level. It fills labels from the level data, adds three
		// AudioSources to the main camera, spawns the chosen characters at the starting point,
		// resets the flags, and begins the camera scan and scene transition.
		Shader.WarmupAllShaders();
		
		SetHudKoinz();
		
		premiumamount[0].text = "$0.99";
		premiumamount[1].text = "$2.99";
		premiumamount[2].text = "$4.99";
		premiumamount[3].text = "$9.99";
		

		// Setting labels
		goonum = 0;
		movenum = 0;
		runningtime = 0;
		
		continueamoutlabel.text = string.Empty+Game.Manager.amountcontinue;
		goolabel.text = "0/"+numberofgoo;
		movelabel.text = "0/"+Level.Manager.Player.maxmoves;
		timerlabel.text = "00:00";
		
		pgo = powerUpSprite.gameObject.transform.parent.gameObject;
		pgoanimate = pgo.GetComponent<Animation>();
		pgo.SetActive(false);
		
		// Each AudioSource is added to the camera at run time: one for looping background music,
		// one for the goo pickup clip and one for the koinz clip. The last two are stopped at once
		// so they stay silent until played.
		audiosource = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
		goosound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
		koinzsound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
		
		goosound.clip = Game.Manager.GooSound;
		koinzsound.clip = Game.Manager.koinzSound;
		
		koinzsound.Stop();
		goosound.Stop();
		
		SetBackgroundMusic(Level.Manager.Player.Zone);
		
		pagecount = 1;
		
		// Clears any pause left over from the previous scene before isScanning is raised. Update
		// keeps play stopped until the scan finishes.
		Game.Manager.RemovePause();
		

		isScanning = true;
		
		NoOxygen = false;
		
		isIceDrop = false;
		
		isPwrPanel = false;
		
		// Any series value other than "series1" falls through to Series2. Every entry marked
		// isUsed with a prefab name is logged and spawned at the starting point, and the clone is
		// renamed so its name drops Unity's "(Clone)" suffix.
		if (Game.Manager.SeriesType == "series1")
		{
			for (int i=0;i<Stickeez.Manager.Series1.Length;i++)
			{
				if (Stickeez.Manager.Series1[i].isUsed)
				{
					if (Stickeez.Manager.Series1[i].playerprefabname != string.Empty)
					{
						FlurryList.StickeezUsed(Stickeez.Manager.Series1[i].RealName, Level.Manager.Player.Zone, Level.Manager.Player.levelName);
						
						GameObject P = Instantiate(Resources.Load("Stikeez/Series1/"+Stickeez.Manager.Series1[i].playerprefabname, typeof(GameObject)), startingpoint.transform.position, Quaternion.identity) as GameObject;
						P.transform.name = Stickeez.Manager.Series1[i].playerprefabname;
					}
				}
			}
		}
		else
		{
			for (int i=0;i<Stickeez.Manager.Series2.Length;i++)
			{
				if (Stickeez.Manager.Series2[i].isUsed)
				{
					if (Stickeez.Manager.Series2[i].playerprefabname != string.Empty)
					{
						FlurryList.StickeezUsed(Stickeez.Manager.Series2[i].RealName, Level.Manager.Player.Zone, Level.Manager.Player.levelName);
						
						GameObject P = Instantiate(Resources.Load("Stikeez/Series2/"+Stickeez.Manager.Series2[i].playerprefabname, typeof(GameObject)), startingpoint.transform.position, Quaternion.identity) as GameObject;
						P.transform.name = Stickeez.Manager.Series2[i].playerprefabname;
					}
				}
			}
		}
		// Read before SetScanning starts, because that coroutine uses the value as the tween
		// length after its 3-second wait.
		scanduration = Level.Manager.Player.scanDuration;
		
		// Setting Panel
		if (pausePanel[0].activeSelf==true)
			for (int i=0;i<pausePanel.Length;i++)
				pausePanel[i].SetActive(true);
		
		// Both game-over views start hidden; delayGameoverPanel is the only method here that shows
		// them.
		for (int i=0;i<gameoverPanel.Length;i++)
			gameoverPanel[i].SetActive(false);
		
		
		// Setting Bools
		follow2D = Camera.main.GetComponent<SmoothFollow2D>();
		
		// Clears the guard that the scene-change and continue handlers set to stop taps from
		// firing twice, so the new level accepts them again.
		isTransitioning = false;
		
		Game.Manager.isGameOver = false;
		viewScene = true;
		
		isTutorial = Level.Manager.Player.isTutorials;
		
		
		// The camera first jumps to the scan start and waits 3 seconds. It then tweens to the scan
		// end, unless the scan was skipped during the wait.
		StartCoroutine(SetScanning(3));
		StartCoroutine(Game.Manager.SetTransition(1));
		
		
		playerBtn.SetActive(false);
		mainHudOpen(true);
		SetLevelsunlock(true);
		
		// Set Title
		string strlvltitle = "Title_"+Level.Manager.Player.Zone+"_"+Level.Manager.Player.levelName;
		levelnametitle.text = Language.Manager.Localize(Level.Manager.Player.Zone)+" "+Level.Manager.Player.levelName;		
		levelnametitle2.text = Language.Manager.Localize(strlvltitle);
		levelnamepause.text = Language.Manager.Localize(Level.Manager.Player.Zone)+" "+Level.Manager.Player.levelName;		
		levelnamepause2.text = Language.Manager.Localize(strlvltitle);
		
		FlurryList.TimeLevelStarted(Level.Manager.Player.Zone,Level.Manager.Player.levelName);
		FlurryList.TimesLevelIsPlayed(Level.Manager.Player.Zone,Level.Manager.Player.levelName);
		
		SwipeAnimation[0].SetActive(false);
		SwipeAnimation[1].SetActive(false);
		
		// set extraPanel to false
		if (extrapanel.transform.localPosition.y==0)
			SetExtraPanel("none");
		
		// If a purchase is still pending from before the scene loaded, the premium buttons start
		// greyed out. Otherwise they start in their normal color.
		if (Game.Manager.ispurchasing)
			SetButtonPremium(true);
		else
			SetButtonPremium(false);
		
		
		SetPowerUpCount();
		
		FBObj.SetActive(true);
		loadingPanel.SetActive(false);
		Game.Manager.isfbprocessing = false;
		
		uidraggablepanelpwr.enabled=true;
		
		// Every power-up indicator starts hidden; SetPwrup shows one each time a power-up is
		// applied.
		RefreshIndicatorGrid("all", false);
	}
	
	// Update is called once per frame
	void Update()
	{
		// The player button appears only when nothing blocks play: not paused, not over, no
		// tutorial, no scan and Game.Manager.isSeen false. The next block hides it again whenever
		// any of these flags is raised.
		if (Game.Manager.PauseGame==false && Game.Manager.isGameOver==false && isTutorial == false && isScanning == false && Game.Manager.isSeen == false && playerBtn.activeSelf == false)
			playerBtn.SetActive(true);
		
		if (Game.Manager.isGameOver == true || Game.Manager.PauseGame == true || isTutorial == true || isScanning == true || Game.Manager.isSeen == true)
		{
			if (playerBtn.activeSelf == true)
				playerBtn.SetActive(false);
			
			if (Game.Manager.isGameOver == true || Game.Manager.PauseGame == true || isTutorial == true || isScanning == true)
				SetOxygenPanel(false);
		}
		
		
		// The scan ends on exact equality with the end point. A finished tween lands on it
		// exactly; SetSkipPanel can also end the scan early.
		if (isScanning == true 
			&& Camera.main.gameObject.transform.position == FromToObj[1].transform.localPosition 
			)
		{
			isScanning = false;
			
			SetSkipPanel();
			pauseBtn.SetActive(true);
		}

		
		// The timer runs only while play is active, so pauses, tutorials and the scan add no time.
		if (Game.Manager.isGameOver == false 
			&& Game.Manager.PauseGame == false 
			&& isTutorial == false 
			&& isScanning == false)
		{
			// Timer
        	float slomo = 1;
			// When the player is in special time, the timer runs at half speed. One timer second
			// then takes two real seconds.
			if (target && playerscript.isSpecialTime) slomo = 0.5f;
        	runningtime += 1*(Time.deltaTime*slomo);
			
			// Counts whole seconds. Any overshoot past 1 is dropped on reset rather than carried
			// into the next second.
			if (runningtime>=1)
			{
				runningtime = 0;
				timernum++;
				Level.Manager.Player.timer = timernum;
			}
			
			// TimeSpan prints as hh:mm:ss and the first three characters are cut off, leaving
			// mm:ss; for example 90 seconds gives "00:01:30", which shows as "01:30".
			System.TimeSpan t = new System.TimeSpan(0,0,0,timernum);
			string answer = t.ToString().Substring(3, t.ToString().Length - 3);
			timerlabel.text = answer;
		}
		
		// Oxygen Bar
		if (Game.Manager.isGameOver == false 
			&& Game.Manager.PauseGame == false 
			&& isTutorial == false 
			&& isScanning == false
			&& isUnderWater == true)
		{
			// Drains oxygen while the player is under water and play is active. Calling
			// SetOxygenPanel(true) every frame keeps the panel sprung into view.
			SetOxygenPanel(true);
			
			// At 0.05 per second a full bar lasts 1 / 0.05 = 20 seconds. At the 0.01 rate set
			// below it lasts 100 seconds.
			float tc = 0.05f; //normal oxygen airtank= 20sec
				
				if (playerscript) 
				{
					// An active airtank stops the drain. The return also skips the rest of Update
					// for this frame, including the loading-panel check at its end.
					if (playerscript.isAirTank) {
						return;
					} 
					else 
					{
						RefreshIndicatorGrid("airtank", false);
						SetBlinkingAirtank(false);
					}
					
					if (playerscript.isIncreaseUnderwater) tc = 0.01f;
				}
				// Scaled by real frame time, so slow motion does not slow the oxygen drain.
				oxyencount -= Time.deltaTime*tc;
				
				// Blinking starts in the last fifth of the bar, which at the normal rate is the
				// final 0.2 / 0.05 = 4 seconds.
				if(oxyencount <= 0.2 && oxyencount > 0) {
					SetBlinkingOxygenbar(true);
				}
				
				// Clamped to 0 so the bar never shows a negative fill. NoOxygen is left for other
				// scripts to act on.
				if (oxyencount <= 0)
				{
					oxyencount = 0;
					NoOxygen = true;
					RefreshIndicatorGrid("airtank", false);
					SetBlinkingOxygenbar(false);
				}
				
				SetOxygenMeterBar(oxyencount);
		        
		}
		
		
		// Hides the loading overlay once the share call has cleared Game.Manager.isfbprocessing;
		// SetFBShare shows the overlay and sets that flag.
		if(Game.Manager.isfbprocessing == false)
		{
			loadingPanel.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Returns the instance stored by Awake. It is null until a hud has woken.
	/// </summary>
	public static hud Manager
	{
		get { return instance; }
	}
	
	#region Fixed 
	
	/// <summary>
	/// Shows the koinz total in both the in-game and the panel label. It is called again after any
	/// change to the total, since the labels do not update on their own.
	/// </summary>
	void SetHudKoinz()
	{
		mykoinz.text = string.Empty+Game.Manager.totalkoinz;
		koinzlabel2.text = string.Empty+Game.Manager.totalkoinz;
	}
	
	/// <summary>
	/// Ignored while the power-up panel is open, since that panel drives pausing itself. After
	/// Game.Manager toggles the pause, the pause panels are shown or hidden to match the new
	/// PauseGame value.
	/// </summary>
	void SetPause()
	{
		if (isPwrPanel) return;
		
		Game.Manager.SetPauseGame();
		
		if (Game.Manager.PauseGame) SetPausePanel(true, false);
		else SetPausePanel(false, true);
	}
	/// <summary>
	/// The isTransitioning guard makes repeat taps load the menu scene only once. Any non-empty
	/// argument sets the zone to "Menu" before scene 1 loads; an empty one keeps the current zone.
	/// </summary>
	void BackMenu (string myZone)
	{
		if (!isTransitioning)
		{
			isTransitioning = true;
			FlurryList.TimeLevelQuit(Level.Manager.Player.Zone,Level.Manager.Player.levelName);
			// The argument's content is ignored; only whether it is empty matters.
			if (myZone != string.Empty) Level.Manager.Player.Zone = "Menu";
			Game.Manager.RemovePause();
			Game.Manager.LoadScene(1, 0.8f);
			StartCoroutine(Game.Manager.SetTransition(0));
		}
	}
	/// <summary>
	/// Reloads the given scene number as a fresh attempt. It writes back the tutorial chapter and
	/// page that PlayTutorial saved, then zeroes every per-level counter and star flag. int.Parse
	/// throws if the argument is not a number.
	/// </summary>
	void RestartGame (string scenenum)
	{
		if (!isTransitioning)
		{
			isTransitioning = true;
			int newScenenum = int.Parse(scenenum);
			
			SetHudKoinz();
			
			// Skipped while the saved values are -1, so the player's current chapter and page stay
			// as they are.
			if(loadedChapter != -1)
				Level.Manager.Player.chapter = loadedChapter;
			if(loadedPage != -1)
				Level.Manager.Player.pageLimit = loadedPage;
			
			loadedChapter = -1;
			loadedPage = -1;
			
			Level.Manager.Player.earnkoinz = 0;
			Level.Manager.Player.earnpoints = 0;
			Level.Manager.Player.goos = 0;
			Level.Manager.Player.moves = 0;
			Level.Manager.Player.timer = 0;
			Level.Manager.Player.StarGoo = false;
			Level.Manager.Player.StarMoves = false;
			Level.Manager.Player.StarTimer = false;
			
			Game.Manager.RemovePause();
			Game.Manager.ReloadScene(newScenenum, 0.1f);
			StartCoroutine(Game.Manager.SetTransition(2));
			
			SwipeAnimation[0].SetActive(false);
			SwipeAnimation[1].SetActive(false);
			
			// set extraPanel to false
			if (extrapanel.transform.localPosition.y==0)
				SetExtraPanel("none");
			
			FlurryList.TimesLevelIsRestarted(Level.Manager.Player.Zone,Level.Manager.Player.levelName);
		}
	}
	/// <summary>
	/// Ends the opening scan, whether the player skipped it or it finished. It moves the skip panel
	/// off screen, stops the camera tween, and returns control to the camera follow and the pause
	/// button.
	/// </summary>
	void SetSkipPanel()
	{
		Vector3 tempvector = skipPanel.transform.localPosition;
		// A y of 3000 puts the skip panel far outside the visible UI, which hides it without
		// deactivating it.
		tempvector.y = 3000;
		skipPanel.transform.localPosition = tempvector;
		
		isScanning = false;
		
		if (cameratween) cameratween.enabled = false;
		
		FocusPlayer();
		hidingsomeUI(true);
		
		PanelBG.SetActive(false);
		
		tutorialPanel.SetActive(false);
		// The first time a tutorial level runs, this opens its dialogue and marks it as read in
		// memory and in PlayerPrefs. Later runs just clear isTutorial, so the tutorial does not
		// come back.
		if (isTutorial)
		{
			// The nested loops find this level by zone name and scene number. Beach levels 1 and 2
			// then turn on their swipe hint, and Sea level 1 starts the airtank buy tutorial.
			if(!Level.Manager.Player.isReadTutorials)
			{
				Level.Manager.Player.isReadTutorials = true;
				CloseTutorial("open");
				SwipeAnimation[0].SetActive(false);
				SwipeAnimation[1].SetActive(false);
				for (int i = 0; i < Level.Manager.properties.zones.Length; i++)
                {
					if (Level.Manager.properties.zones[i].zoneName == Level.Manager.Player.Zone)
                    {
						for (int j = 0; j < Level.Manager.properties.zones[i].level.Length; j++)
                        {
							if (Level.Manager.properties.zones[i].level[j].sceneNum == Level.Manager.Player.Scenenum)
							{
								if (Level.Manager.properties.zones[i].level[j].isTutorials)
								{
									if (Level.Manager.properties.zones[i].zoneName == "Beach")
									{
										if (Level.Manager.properties.zones[i].level[j].levelName == "1") {
											SwipeAnimation[0].SetActive(true);
										}
										if (Level.Manager.properties.zones[i].level[j].levelName == "2") {
											SwipeAnimation[1].SetActive(true);
										}
									}
									
									if (Level.Manager.properties.zones[i].zoneName == "Sea")
									{
										if (Level.Manager.properties.zones[i].level[j].levelName == "1") {
											Game.Manager.isChooseAirtank = true;
										}
									}
									
									Level.Manager.properties.zones[i].level[j].isReadTutorials = true;
									// The key joins zone and level name with no separator, for
									// example "Beach1_isreadtutorials".
									PlayerPrefs.SetInt(Level.Manager.properties.zones[i].zoneName+Level.Manager.properties.zones[i].level[j].levelName+"_isreadtutorials", 1);
								}
							}
						}
					}
				}
			}
			else
				isTutorial = false;
		}
		
	}
	void ContinueGame ()
	{
		// Coins are taken only when no transition is running, so a second tap during one does
		// not charge.
		if (!Game.Manager.CanBuy(Game.Manager.amountcontinue))
		{
			SetWarningPanel(Language.Manager.Localize("Sorry, you don't have enough Koinz"));
			return;
		}
		
		if (!isTransitioning)
		{
			Game.Manager.MyKoinz(Game.Manager.amountcontinue);
			isTransitioning = true;
			FlurryList.TimesRespawnedInLevel(Level.Manager.Player.Zone,Level.Manager.Player.levelName);
			RestartAll();
		}
		
		
		
	}
	/// <summary>
	/// Brings the player back to life in the same scene after a paid continue. It resets oxygen and
	/// the flags, hides the game-over views, moves the player to the start point and restarts the
	/// music. isTransitioning is cleared here because no scene load follows.
	/// </summary>
	void RestartAll()
	{
		pgo.SetActive(false);
		
		isUnderWater = false;
		NoOxygen = false;
		isIceDrop = false;
		isPwrPanel = false;
		
		oxyencount = 1;
		
		uidraggablepanelpwr.enabled=true;
		
		Game.Manager.RemovePause();
		Game.Manager.isGameOver = false;
		Game.Manager.PauseGame = false;
		PanelBG.SetActive(false);
		hidingsomeUI(true);
		
		gameoversubPanel.SetActive(true);
		continuesubPanel.SetActive(false);
		
		gameoverPanel[0].SetActive(false);
		gameoverPanel[1].SetActive(false);
		isTransitioning = false;
		
		// The player script resets its own values before it is moved and reactivated, so it
		// restarts from clean state at the start point.
		playerscript.RestartValue();
		target.transform.position = startingpoint.transform.position;
		target.SetActive(true);
		
		audiosource.Play ();
		
		// Removes the ghost object that playerscript keeps, so it does not stay after the
		// continue.
		Destroy(playerscript.playerghost);
	}
	/// <summary>
	/// Loads the level whose sceneNum matches the argument and copies that level's settings into
	/// Level.Manager.Player. It also marks the level unlocked in memory and in PlayerPrefs.
	/// "finish" shows the end screen instead, and any other non-number makes int.Parse throw.
	/// </summary>
	void NextLevel (string scenenum)
	{
		if (!isTransitioning)
		{
			// isTransitioning is set and cleared around the end screen because no scene load
			// follows that would reset it.
			if (scenenum=="finish") 
			{
				isTransitioning = true;
				EndScreenPanel();
				isTransitioning = false;
				return;
			}
			
			int newScenenum = int.Parse(scenenum);
			for (int i = 0; i < Level.Manager.properties.zones.Length; i++)
						{
							for (int j = 0; j < Level.Manager.properties.zones[i].level.Length; j++)
							{
								if (Level.Manager.properties.zones[i].level[j].sceneNum == newScenenum)
								{
									// Desert level 1 is gated by Game.Manager.Boughtlockable.
									// Without it, the zone purchase panel opens and nothing loads.
									if (Level.Manager.properties.zones[i].zoneName == "Desert" && Level.Manager.properties.zones[i].level[j].levelName == "1" && !Game.Manager.Boughtlockable)
									{
										SetZone3Panel();
										return;
									}
									
									isTransitioning = true;
									Game.Manager.RemovePause();
									Game.Manager.LoadScene(newScenenum, 0.8f);
									StartCoroutine(Game.Manager.SetTransition(0));
									
									Level.Manager.Player.Zone = Level.Manager.properties.zones[i].zoneName;
									Level.Manager.Player.Scenenum = newScenenum;
									Level.Manager.Player.isTutorials = Level.Manager.properties.zones[i].level[j].isTutorials;
									Level.Manager.Player.isReadTutorials = Level.Manager.properties.zones[i].level[j].isReadTutorials;
									Level.Manager.Player.scanDuration = Level.Manager.properties.zones[i].level[j].scanDuration;
									Level.Manager.Player.levelName = Level.Manager.properties.zones[i].level[j].levelName;
									Level.Manager.Player.maxgoo = Level.Manager.properties.zones[i].level[j].maxgoo;
									Level.Manager.Player.maxmoves = Level.Manager.properties.zones[i].level[j].maxmoves;
									Level.Manager.Player.mintimer = Level.Manager.properties.zones[i].level[j].mintimer;
									Level.Manager.Player.highscore = Level.Manager.properties.zones[i].level[j].highscore;
									Level.Manager.Player.title = Level.Manager.properties.zones[i].level[j].title;
									Level.Manager.Player.besttime = Level.Manager.properties.zones[i].level[j].besttime;
									
									Level.Manager.Player.goos = 0;
									Level.Manager.Player.moves = 0;
									Level.Manager.Player.timer = 0;
									Level.Manager.Player.earnkoinz = 0;
									Level.Manager.Player.earnpoints =0;
									Level.Manager.Player.StarGoo = false;
									Level.Manager.Player.StarMoves = false;
									Level.Manager.Player.StarTimer = false;
									
									Level.Manager.Player.chapter = Level.Manager.properties.zones[i].level[j].chapter;
									Level.Manager.Player.pageLimit = Level.Manager.properties.zones[i].level[j].pageLimit;
									
									Level.Manager.properties.zones[i].level[j].isUnlock = true;
									// The loop does not stop on a match, so if two entries shared
									// a sceneNum both would be applied and the later one would
									// win.
									PlayerPrefs.SetInt(Level.Manager.properties.zones[i].zoneName+Level.Manager.properties.zones[i].level[j].levelName+"_isunlock", 1);
								}
							}
						}
		}
	}
	/// <summary>
	/// pp sets the background and every pause panel, pb sets the pause button. The player button is
	/// always hidden here, and Update shows it again once play resumes.
	/// </summary>
	void SetPausePanel(bool pp, bool pb)
	{
		follow2D.enabled = true;
		PanelBG.SetActive(pp);
		
		for (int i=0;i<pausePanel.Length;i++)
			pausePanel[i].SetActive(pp);
		
		pauseBtn.SetActive(pb);
		playerBtn.SetActive(false);
	}
	public void FocusPlayer()
	{
		follow2D.enabled = true;
	}
	/// <summary>
	/// Raises isGameOver at once, which freezes the timer and oxygen in Update. The failed view
	/// appears after the 1-second delay in delayGameoverPanel.
	/// </summary>
	public void SetFailedPanel()
	{
		Game.Manager.isGameOver = true;
		hidingsomeUI(false);
		
		StartCoroutine(delayGameoverPanel(false));
		levelfailedlabel.text = Language.Manager.Localize ("Continue")+"?";
		SetHudKoinz();
	}
	public void SetCompletedPanel()
	{
		Game.Manager.isGameOver = true;
		hidingsomeUI(false);
		
		levelcompletelabel.text =  Language.Manager.Localize(Level.Manager.Player.Zone)+" Level "+Level.Manager.Player.levelName+" "+Language.Manager.Localize ("Complete")+"!";
		StartCoroutine(delayGameoverPanel(true));
	}
	public void hidingsomeUI(bool isShow)
	{
		pauseBtn.SetActive(isShow);
	}
	/// <summary>
	/// The 1-second wait lets the moment of failure or completion play out before the panel covers
	/// it. istrue picks gameoverPanel[0] (complete) over gameoverPanel[1] (failed).
	/// </summary>
	IEnumerator delayGameoverPanel(bool istrue)
	{
		yield return new WaitForSeconds(1.0f);
		PanelBG.SetActive(true);
		gameoverPanel[0].SetActive(istrue);
		gameoverPanel[1].SetActive(!istrue);
		
		// set warningPanel to false
		if (warningPanel.transform.localPosition.y==0)
			SetWarningPanel("none");
		
		// Scoring and saving run only for a completed level, and only after the panel is shown, so
		// the labels it fills are visible.
		if (istrue)
			CompleteLevelLabel();
	}
	
	/// <summary>
	/// Builds the localization key from prefix, chapter and page; for example prefix "Beach_1",
	/// chapter 2 and page 1 give "Beach_1_chapter_2_page_1".
	/// </summary>
	public string LoadDialogue(string prefix, int chapter, int page)
	{
		string key = prefix+"_chapter_"+chapter+"_page_"+page;
		return Language.Manager.Localize(key);
	}
	
	/// <summary>
	/// Sets levelPrefix to zone and level name, so later dialogue lookups read this level's text,
	/// then forwards the type to PlayTutorial.
	/// </summary>
	public void CloseTutorial(string type)
	{
		levelPrefix = Level.Manager.Player.Zone+"_"+Level.Manager.Player.levelName;
		PlayTutorial(type);
	}
	/// <summary>
	/// Shows a chosen chapter and page count instead of the level's own. The first call saves the
	/// real values in loadedChapter and loadedPage, and RestartGame writes them back.
	/// </summary>
	public void PlayTutorial(string type, int chapter, int page)
	{
		if(loadedChapter == -1) loadedChapter = Level.Manager.Player.chapter;
		if(loadedPage == -1) 	loadedPage = Level.Manager.Player.pageLimit;
		
		Level.Manager.Player.chapter 	= chapter;
		Level.Manager.Player.pageLimit  = page;
		
		PlayTutorial(type);
	}
	/// <summary>
	/// "hitme" and "open" both pause the game and show page 1; only "open" sets isTutorial, which
	/// blocks the timer and player button. "close" unpauses and may start the buy-power-up
	/// tutorial. Any other type does nothing.
	/// </summary>
	public void PlayTutorial(string type)
	{
		// The next button shows only when the chapter has more than one page; the back button
		// always starts hidden on page 1.
		if(type == "hitme")
		{
			Game.Manager.PauseGame = true;
			pagecount = 1;
			
			tutorialcontent.text = LoadDialogue(levelPrefix,Level.Manager.Player.chapter,pagecount);
			
			backtutButton.SetActive(false);
			nexttutButton.SetActive(false);
			if(Level.Manager.Player.pageLimit > 1)
				nexttutButton.SetActive(true);
			
			hidingsomeUI(false);
			
			PanelBG.SetActive(false);
			tutorialPanel.SetActive(true);
			
			// isTutorial stays false here, so Update keeps play flags as they are, while PauseGame
			// still stops the timer.
			isTutorial = false;
		}else
		if(type == "open")
		{
			Game.Manager.PauseGame = true;
			
			pagecount = 1;
			
			tutorialcontent.text = LoadDialogue(levelPrefix,Level.Manager.Player.chapter,pagecount);
			
			backtutButton.SetActive(false);
			nexttutButton.SetActive(false);
			if(Level.Manager.Player.pageLimit > 1)
				nexttutButton.SetActive(true);
			
			hidingsomeUI(false);
			
			PanelBG.SetActive(false);
			tutorialPanel.SetActive(true);
			
			isTutorial = true;
			
		}else
		if(type == "close")
		{
			Game.Manager.PauseGame = false;
			
			hidingsomeUI(true);
			
			PanelBG.SetActive(false);
			tutorialPanel.SetActive(false);
			
			isTutorial = false;
			
			SwipeAnimation[0].SetActive(false);
			SwipeAnimation[1].SetActive(false);
			// Closing the dialogue may start the guided purchase. Raising isTutorial again keeps
			// the player button hidden until SetPowerupPanel clears it.
			if (Game.Manager.firstCoin == 1 && Game.Manager.isfirstcoin)
			{
				SetTutorialBuyPanel(1, Language.Manager.Localize ("Tap Power Up Button."));
				isTutorial = true;
			}
			
			if (Game.Manager.isChooseAirtank)
			{
				SetTutorialBuyPanel(1, Language.Manager.Localize ("Tap Power Up Button."));
				isTutorial = true;
			}
		}
	}
	/// <summary>
	/// Moves back one page; at page 1 it clamps and hides the back button. The next button is
	/// always shown again, since stepping back leaves a later page.
	/// </summary>
	void backTutotialButton()
	{
		pagecount-=1;
		if (pagecount <= 1)
		{
			pagecount = 1;
			backtutButton.SetActive(false);
		}
		nexttutButton.SetActive(true);
		tutorialcontent.text = LoadDialogue(levelPrefix,Level.Manager.Player.chapter,pagecount);
	}
	/// <summary>
	/// Moves forward one page; at pageLimit it clamps and hides the next button. For pageLimit 3,
	/// pressing from 1 gives 2, and pressing from 2 gives 3 and hides next.
	/// </summary>
	void nextTutorilaButton()
	{
		pagecount+=1;
		if (pagecount >= Level.Manager.Player.pageLimit)
		{
			pagecount = Level.Manager.Player.pageLimit;
			nexttutButton.SetActive(false);
		}
		backtutButton.SetActive(true);
		tutorialcontent.text = LoadDialogue(levelPrefix,Level.Manager.Player.chapter,pagecount);
	}		
	
	#endregion
	
	/// <summary>
	/// Places the camera at the scan start, waits sec seconds, then tweens it to the scan end over
	/// scanduration seconds.
	/// </summary>
	IEnumerator SetScanning (float sec)
	{
		pauseBtn.SetActive(false);
		Camera.main.gameObject.transform.position = FromToObj[0].transform.localPosition;
		yield return new WaitForSeconds(sec);
		
		// Checked after the wait so that a scan skipped during the wait does not start a tween
		// that would pull the camera away from the player.
		if (isScanning ==true)
			cameratween = TweenPosition.Begin(Camera.main.gameObject, scanduration, FromToObj[1].transform.position);
	}	
	
	/// <summary>
	/// Slides the oxygen panel in (y 0) or out (y -100) with a spring. The under-water flag changes
	/// only while play is active, so panel calls during pauses or menus leave the real state alone.
	/// </summary>
	public void SetOxygenPanel(bool isOpen)
	{
		Vector3 tempvector = oxygenPanel.transform.localPosition;
		if (Game.Manager.isGameOver == false && 
			Game.Manager.PauseGame == false && 
			isTutorial == false && 
			isScanning == false)
			isUnderWater = isOpen;
		
		// Leaving the water refills the bar at once; there is no gradual refill.
		if (!isUnderWater) {
			oxyencount = 1;
			SetOxygenMeterBar(oxyencount);
		}
		
		if (isOpen)
			tempvector.y = 0;
		else {
			tempvector.y = -100;
			SetBlinkingOxygenbar(false);
		}
		
		// The strength of 20 sets how fast the spring pulls the panel to its target.
		SpringPanel.Begin(oxygenPanel, tempvector, 20);
	}	
	
	void SetOxygenMeterBar(float amt)
	{
		oxygensprite.fillAmount = amt;
	}
	
	/// <summary>
	/// Fades each main HUD child to full alpha when open, or half alpha when dimmed, over 0.2
	/// seconds. The first child's TweenAlpha is cached on the first pass and has its start alpha
	/// reset on later calls.
	/// </summary>
	public void mainHudOpen(bool isOpen)
	{
		foreach (Transform child in mainHudObj.transform)
		{
			if (isOpen)
			{
				if(tweenalphahud)
					tweenalphahud.from = 0;
				TweenAlpha.Begin(child.gameObject, 0.2f, 1);
			}
			else
			{
				if(tweenalphahud)
					tweenalphahud.from = 1;
				TweenAlpha.Begin(child.gameObject, 0.2f, 0.5f);
			}
			
			if(!tweenalphahud)
				tweenalphahud = child.gameObject.GetComponent<TweenAlpha>();
		}
	}
	
	/// <summary>
	/// Shows the pickup popup: type "pwrup" uses the "PWR-" sprite for the power-up, and any other
	/// type shows the koinz sprite. The popup animation cross-fades in over 0.2 seconds.
	/// </summary>
	public void GetPowerUp(string powerupname, string type)
	{
		if(type == "pwrup")
		{
			// The sprite asset is named "supercharge", not "supercharger", so the name is
			// shortened before it is joined.
			if (powerupname == "supercharger")
			{
				powerupname = "supercharge";
			}
			
			powerUpSprite.spriteName = "PWR-"+powerupname;
		}else{
			powerUpSprite.spriteName = "koins";
		}
		pgo.SetActive(true);
		
		powerUpSprite.MakePixelPerfect();
		pgoanimate.CrossFade("animate",.2f);
		
		
	}
	
	#region Background Music
	
	/// <summary>
	/// Picks the looping music clip for the zone. An unknown zone leaves the clip unchanged but
	/// still loops and plays it.
	/// </summary>
	private void SetBackgroundMusic(string zone)
	{
		switch(zone)
		{
            case "Beach":
				audiosource.clip = Game.Manager.bgMusicBeach;
                break;
            case "Sea":
				audiosource.clip = Game.Manager.bgMusicSea;
                break;
            case "Forest":
				audiosource.clip = Game.Manager.bgMusicForest;
                break;
            case "Desert":
				audiosource.clip = Game.Manager.bgMusicSand;
                break;
            case "Snow":
				audiosource.clip = Game.Manager.bgMusicSnow;
                break;
            case "Volcano":
				audiosource.clip = Game.Manager.bgMusicVolcano;
                break;
        }
		audiosource.loop = true;
		audiosource.Play ();
	}
	#endregion
	#region Game Over SubPanel
	
	//set sub panel
	IEnumerator SetMenusubPanel ()
	{
		// Shows the back-to-menu sub panel, then after 1.2 seconds goes to the menu with an empty
		// zone argument, which keeps the current zone.
		levelfailedlabel.text = Language.Manager.Localize ("Back to Menu");
		gameoversubPanel.SetActive(false);
		menusubPanel.SetActive(true);
		yield return new WaitForSeconds(1.2f);
		BackMenu(string.Empty);
	}
	
	IEnumerator SetRetrysubPanel ()
	{
		levelfailedlabel.text = Language.Manager.Localize ("Restart Level");
		gameoversubPanel.SetActive(false);
		retrysubPanel.SetActive(true);
		yield return new WaitForSeconds(1.1f);
		// Restarts whatever scene is loaded, passed as text because RestartGame parses a string
		// argument.
		RestartGame(string.Empty+Application.loadedLevel);
	}
	
	/// <summary>
	/// Returns the failed panel to its first choice view.
	/// </summary>
	void SetGameOverPanel ()
	{
		levelfailedlabel.text = Language.Manager.Localize ("Continue")+"?";
		gameoversubPanel.SetActive(true);
		continuesubPanel.SetActive(false);
	}
	/// <summary>
	/// Swaps the failed panel to the continue-offer view.
	/// </summary>
	void SetContinuesubPanel ()
	{
		levelfailedlabel.text = Language.Manager.Localize ("Continue")+"?";
		gameoversubPanel.SetActive(false);
		continuesubPanel.SetActive(true);
	}
	#endregion
	
	#region Updating HUD Labels
	/// <summary>
	/// Called per goo collected. Each goo also adds one point, before the completion bonuses are
	/// added.
	/// </summary>
	public void CountGoo()
	{
		goonum++;
		Level.Manager.Player.goos = goonum;
		goolabel.text = string.Empty+goonum + "/" +numberofgoo;
		
		
		Level.Manager.Player.earnpoints+=1;
		
	}
	/// <summary>
	/// Called per move. The label shows moves used against the level's move limit.
	/// </summary>
	public void CountMoves()
	{
		movenum++;
		Level.Manager.Player.moves = movenum;
		movelabel.text = string.Empty+movenum+"/"+Level.Manager.Player.maxmoves;
	}
	
	/// <summary>
	/// Scores a completed level. It fills the summary labels, awards each star's bonus, adds
	/// credited koinz, saves new stars and a new high score, unlocks the next level and reports the
	/// results.
	/// </summary>
	void CompleteLevelLabel()
	{
		completegoolabel.text = string.Empty+goonum + "/" +numberofgoo;
		completemovelabel.text = string.Empty+movenum+"/"+Level.Manager.Player.maxmoves;
		
		// Same mm:ss formatting as the live timer; 125 seconds shows as "02:05".
		System.TimeSpan t = new System.TimeSpan(0,0,0,timernum);
		string answer = t.ToString().Substring(3, t.ToString().Length - 3);
		completetimerlabel.text = answer;
		
		bool isStarGoo=false, isStarTimer=false, isStarMoves=false;
		int totalstars = 0;
		
		// Every star and its child glow are hidden first, so only stars earned on this run are
		// shown.
		for (int i = 0; i < StarsObj.Length; i++)
		{
			StarsObj[i].enabled = false;
			StarsObj[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}
		
		// The goo star needs at least maxgoo collected; each star earned adds 100 points.
		if (Level.Manager.Player.goos >= Level.Manager.Player.maxgoo)
		{
			Level.Manager.Player.earnpoints += 100;
			Level.Manager.Player.StarGoo = true;
			StarsObj[0].enabled = true;
			StarsObj[0].gameObject.transform.GetChild(0).gameObject.SetActive(true);
			isStarGoo = true;
			totalstars++;
		}
		
		// The time star needs a finish at or under mintimer seconds.
		if (Level.Manager.Player.timer <= Level.Manager.Player.mintimer)
		{
			Level.Manager.Player.earnpoints += 100;
			Level.Manager.Player.StarTimer = true;
			StarsObj[1].enabled = true;
			StarsObj[1].gameObject.transform.GetChild(0).gameObject.SetActive(true);
			isStarTimer = true;
			totalstars++;
		}
		
		// The moves star needs moves at or under maxmoves.
		if (Level.Manager.Player.moves <= Level.Manager.Player.maxmoves)
		{
			Level.Manager.Player.earnpoints += 100;
			Level.Manager.Player.StarMoves = true;
			StarsObj[2].enabled = true;
			StarsObj[2].gameObject.transform.GetChild(0).gameObject.SetActive(true);
			isStarMoves = true;
			totalstars++;
			
			// Each unused move earns a zone bonus; for example in Sea with maxmoves 10 and 7 moves
			// used, 3 × 30 = 90 points.
			int lessgoo = Level.Manager.Player.maxmoves-Level.Manager.Player.moves;
			int clampgoo = Mathf.Clamp(lessgoo, 0, lessgoo);
			if(clampgoo >  0)
			{
				SetPointsGoo(clampgoo);
			}
		}
		
		// Koinz collected during the level are added to the stored total only on completion.
		Game.Manager.totalkoinz+= Level.Manager.Player.earnkoinz;
		
		for (int i = 0; i < Level.Manager.properties.zones.Length; i++)
		{
			if (Level.Manager.properties.zones[i].zoneName == Level.Manager.Player.Zone)
			{
				for (int j = 0; j < Level.Manager.properties.zones[i].level.Length; j++)
				{
					if (Level.Manager.properties.zones[i].level[j].sceneNum == Level.Manager.Player.Scenenum)
					{
						
						// Saved keys join zone and level name with no separator, for example
						// "Sea3_stargoo".
						string strZoneLevel = Level.Manager.Player.Zone+Level.Manager.properties.zones[i].level[j].levelName;
						
						if (isStarGoo && !Level.Manager.properties.zones[i].level[j].StarGoo)
						{
							Level.Manager.properties.zones[i].level[j].StarGoo = true;
							PlayerPrefs.SetInt(strZoneLevel+"_stargoo", 1);
						}
						
						if (isStarMoves && !Level.Manager.properties.zones[i].level[j].StarMoves)
						{
							Level.Manager.properties.zones[i].level[j].StarMoves = true;
							PlayerPrefs.SetInt(strZoneLevel+"_starmoves", 1);
						}
						
						if (isStarTimer && !Level.Manager.properties.zones[i].level[j].StarTimer)
						{
							Level.Manager.properties.zones[i].level[j].StarTimer = true;
							PlayerPrefs.SetInt(strZoneLevel+"_startimer", 1);
						}
						
						// A star count is saved only when it beats the level's best, capped at 3.
						if (totalstars > Level.Manager.properties.zones[i].level[j].totalStars)
						{
							Level.Manager.properties.zones[i].level[j].totalStars = Mathf.Clamp(totalstars, 0, 3);
							PlayerPrefs.SetInt(strZoneLevel+"_countstars", Mathf.Clamp(totalstars, 0, 3));
						}
						
						// Getting all three stars adds a 10000-point bonus before the high-score
						// check.
						if (totalstars >= 3)
						{
							Level.Manager.Player.earnpoints += 10000;
						}
						
						// Only the amount above the old high score goes into the overall total;
						// replaying to 500 after a best of 400 adds 100.
						if (Level.Manager.Player.earnpoints >= Level.Manager.Player.highscore)
						{
							Game.Manager.totalpoints += Level.Manager.Player.earnpoints - Level.Manager.Player.highscore;
							
							Level.Manager.properties.zones[i].level[j].highscore = Level.Manager.Player.earnpoints;
							Level.Manager.Player.highscore = Level.Manager.Player.earnpoints;
							PlayerPrefs.SetInt(strZoneLevel+"_highscore", Level.Manager.Player.earnpoints);
						}
					}
				}
			}
		}
		
		// With false, the next level is unlocked for real; Start's call with true only opens
		// certain Beach levels early.
		SetLevelsunlock(false);
		
		
		koinzlabel.text = string.Empty+Level.Manager.Player.earnkoinz;
		pointslabel.text = string.Empty+Level.Manager.Player.earnpoints;
		
		// The overall totals are saved before the score goes to the leaderboard, so the stored and
		// reported values agree.
		PlayerPrefs.SetInt("totalkoinz", Game.Manager.totalkoinz);
		
		PlayerPrefs.SetInt("totalpoints", Game.Manager.totalpoints);
		
		//Post Score to Leaderboards
		Leaderboards.ReportScore(Game.Manager.totalpoints);
		
		
		FlurryList.TimeLevelCompleted(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName);
		FlurryList.KoinzObtainedAtEnd(Level.Manager.Player.earnkoinz+string.Empty,Level.Manager.Player.Zone,Level.Manager.Player.levelName);
		
		// Clamped to 3 to match the value saved above.
		int starcollected = Mathf.Clamp(totalstars, 0, 3);
		
		FlurryList.StarsCollected(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName,starcollected);
		if(isStarGoo)
			FlurryList.SpecificStarsCollected(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName,"Goo","Achieved");
		else
			FlurryList.SpecificStarsCollected(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName,"Goo","None");
		
		if(isStarMoves)
			FlurryList.SpecificStarsCollected(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName,"Moves","Achieved");
		else
			FlurryList.SpecificStarsCollected(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName,"Moves","None");
		
		if(isStarTimer)
			FlurryList.SpecificStarsCollected(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName,"Time","Achieved");
		else
			FlurryList.SpecificStarsCollected(Application.systemLanguage.ToString(),Level.Manager.Player.Zone,Level.Manager.Player.levelName,"Time","None");
	}
	/// <summary>
	/// Finds the level whose sceneNum is one past the current one and unlocks it in memory and in
	/// PlayerPrefs. Scene numbers above 61 are skipped.
	/// </summary>
	void SetLevelsunlock(bool easymode)
	{
		int newScenenum = Level.Manager.Player.Scenenum;
		newScenenum++;
		
		if (newScenenum > 61)
		{
			return;
		}
		
		for (int i = 0; i < Level.Manager.properties.zones.Length; i++)
		{
			for (int j = 0; j < Level.Manager.properties.zones[i].level.Length; j++)
			{
				if (Level.Manager.properties.zones[i].level[j].sceneNum == newScenenum)
				{
					// With easymode, only Beach levels 3, 4 and 5 can be unlocked, and the method
					// returns at the first match.
					if (easymode)
					{
						if (Level.Manager.properties.zones[i].zoneName == "Beach")
						{
							if (Level.Manager.properties.zones[i].level[j].levelName == "3" || 
								Level.Manager.properties.zones[i].level[j].levelName == "4" || 
								Level.Manager.properties.zones[i].level[j].levelName == "5")
							{
								Level.Manager.properties.zones[i].level[j].isUnlock = true;
								PlayerPrefs.SetInt(Level.Manager.properties.zones[i].zoneName+Level.Manager.properties.zones[i].level[j].levelName+"_isunlock", 1);
							}
						}
						return;
					}
					
					// The Desert zone stays locked until Game.Manager.Boughtlockable is set.
					if (Level.Manager.properties.zones[i].zoneName == "Desert" && !Game.Manager.Boughtlockable)
					{
						return;
					}
					
					Level.Manager.properties.zones[i].level[j].isUnlock = true;
					PlayerPrefs.SetInt(Level.Manager.properties.zones[i].zoneName+Level.Manager.properties.zones[i].level[j].levelName+"_isunlock", 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Adds the unused-move bonus: lessgoo times a zone rate, from 20 for Beach up to 100 for
	/// Volcano. Any other zone keeps the default of 20.
	/// </summary>
	void SetPointsGoo(int lessgoo)
	{
		int pointsGoo = 20;
		switch(Level.Manager.Player.Zone)
		{
			case "Beach":
				pointsGoo = 20;
                break;
            case "Sea":
				pointsGoo = 30;
                break;
            case "Forest":
				pointsGoo = 40;
                break;
            case "Desert":
				pointsGoo = 60;
                break;
            case "Snow":
				pointsGoo = 80;
                break;
            case "Volcano":
				pointsGoo = 100;
                break;
        }
		
		// For example 4 unused moves in Snow add 4 × 80 = 320 points.
		Level.Manager.Player.earnpoints = Level.Manager.Player.earnpoints + (lessgoo*pointsGoo);
	}
	
	#endregion
	#region Powerup
	/// <summary>
	/// Toggles the power-up panel between shown (y 0) and hidden (y -500) with a 0.1-second tween.
	/// A guided purchase clears isTutorial first so the panel can open; game over, a running
	/// tutorial or the scan block it.
	/// </summary>
	void SetPowerupPanel ()
	{
		
		// The two guided purchases raise isTutorial in PlayTutorial("close"); clearing it here
		// lets the panel open for that step.
		if (Game.Manager.firstCoin == 1 && Game.Manager.isfirstcoin)
			isTutorial = false;
		
		if (Game.Manager.isChooseAirtank)
			isTutorial = false;
		
		if (Game.Manager.isGameOver || isTutorial || isScanning)
			return;

		Vector3 tempvector = poweruppanel.transform.localPosition;
		// PauseGame is set to the opposite of the goal and then passed to
		// Game.Manager.SetPauseGame, so the final pause state comes from that call.
		if (tempvector.y == 0)
		{
			Game.Manager.PauseGame = true;
			isPwrPanel = false;
			tempvector.y = -500;
		}
		else
		{
			Game.Manager.PauseGame = false;
			isPwrPanel = true;
			tempvector.y = 0;
			
			if (Game.Manager.firstCoin == 1 && Game.Manager.isfirstcoin)
			{
				SetTutorialBuyPanel(2, Language.Manager.Localize ("Tap on the Goo Magnet to buy it."));
				SetPositionHandCursor("magnet");
			}
			
			if (Game.Manager.isChooseAirtank)
			{
				SetTutorialBuyPanel(2, Language.Manager.Localize ("Tap on the Airtank to buy it."));
				SetPositionHandCursor("airtank");
			}
		}
		
		// Called in both branches after PauseGame and isPwrPanel are set.
		Game.Manager.SetPauseGame();
		
		TweenPosition tp = TweenPosition.Begin(poweruppanel, 0.1f, tempvector);
		tp.method = UITweener.Method.EaseInOut;
		
		pgo.SetActive(false);
	}
	
	/// <summary>
	/// Shows the small icon for each stored bag slot. If both slots are "none", the power-up button
	/// is hidden.
	/// </summary>
	void SetPowerup ()
	{
		if (Game.Manager.pwr1 != "none")
		{
			pwrupspritepanel[0].spriteName = "small_"+Game.Manager.pwr1;
		}
		
		if (Game.Manager.pwr2 != "none")
		{
			pwrupspritepanel[1].spriteName = "small_"+Game.Manager.pwr2;
		}
		
		if (Game.Manager.pwr1 == "none" && Game.Manager.pwr2 == "none")
		{
			powerupbutton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Slot "1" uses pwr1 and any other value uses pwr2. A used slot is blanked in the UI, set to
	/// "none" and saved, so it cannot be used twice.
	/// </summary>
	void UsePwrUp (string slotnum)
	{
		if (slotnum == "1")
		{
			if (Game.Manager.pwr1 != "none")
			{
				SetPwrup(Game.Manager.pwr1);
				pwrupspritepanel[0].spriteName = "blank";
				Game.Manager.pwr1 = "none";
				Game.Manager.SavedPwrUpBag("none", 1);
			}
		}
		else
		{
			if (Game.Manager.pwr2 != "none")
			{
				SetPwrup(Game.Manager.pwr2);
				pwrupspritepanel[1].spriteName = "blank";
				Game.Manager.pwr2 = "none";
				Game.Manager.SavedPwrUpBag("none", 2);
			}
		}
	}
	
	/// <summary>
	/// Called with the spawned player object. It caches the controller and the child named "Hit",
	/// which the timer and power-up code rely on.
	/// </summary>
	public void SetPlayer (GameObject playerObj)
	{
		target = playerObj;
		playerscript = target.GetComponent<playerController>();
		targetHit = target.transform.FindChild("Hit").gameObject;
	}
	
	/// <summary>
	/// Applies a power-up to the player: it starts the effect, sets the matching flag and shows its
	/// indicator. Unknown names still get the effect call and the analytics event but set no flag.
	/// </summary>
	void SetPwrup (string pwrupname)
	{
		playerscript.SetFX(pwrupname);
		
		switch (pwrupname)
		{
			case "airtank":
				playerscript.isAirTank = true;
				RefreshIndicatorGrid("airtank",true);
				break;
			case "antihazard":
				playerscript.isAntihazard = true;
				RefreshIndicatorGrid("antihazard",true);
				playerscript.stockcchargeAntihazard++;
				// The holder is multiplied by the new stock count; a holder of 5 and stock going
				// from 0 to 1 stays 5, and a second use makes stock 2 and the holder 10.
				playerscript.chargeAntihazardholder = playerscript.chargeAntihazardholder*playerscript.stockcchargeAntihazard;
				break;
			case "forcefield":
				playerscript.isForcefield = true;
				playerscript.stockchargeForcefield++;
				playerscript.chargeForcefieldholder = playerscript.chargeForcefieldholder*playerscript.stockchargeForcefield;
				RefreshIndicatorGrid("forcefield",true);
				break;
			case "ghostmode":
				playerscript.isGhostMode = true;
				RefreshIndicatorGrid("ghost",true);
				break;
			case "goomagnet":
				playerscript.isMagnet = true;
				RefreshIndicatorGrid("magnet",true);
				break;
			case "supercharger":
				playerscript.isSupercharger = true;
				RefreshIndicatorGrid("supercharger",true);
				playerscript.stockchargeSupercharge++;
				playerscript.chargeSuperchargeholder = playerscript.chargeSuperchargeholder*playerscript.stockchargeSupercharge;
				break;
		}
		
		FlurryList.ItemUsed(Level.Manager.Player.Zone,
												Level.Manager.Player.levelName,
												Application.systemLanguage.ToString(),
												pwrupname);
	}
	
	/// <summary>
	/// Toggles the warning panel between y 1000 and 0. The text is always replaced, even when
	/// hiding. Hiding it during a guided purchase moves the tutorial to its step-2 hint.
	/// </summary>
	public void SetWarningPanel(string labeltext)
	{
		warninglabel.text = labeltext;
		
		Vector3 tempvector = warningPanel.transform.localPosition;
		
		if (tempvector.y == 1000)
			tempvector.y = 0;
		else
		{
			tempvector.y = 1000;
			if (Game.Manager.firstCoin == 1 && Game.Manager.isfirstcoin)
			{
				SetTutorialBuyPanel(2, Language.Manager.Localize ("secondbuyposerup"));
				SetPositionHandCursor("magnet");
			}
			
			if (Game.Manager.isChooseAirtank)
			{
				SetTutorialBuyPanel(2, Language.Manager.Localize ("secondbuyposerup"));
				SetPositionHandCursor("airtank");
			}
		}
		
		warningPanel.transform.localPosition = tempvector;
	}
	
	/// <summary>
	/// Stops a second share while one is still running. The loading overlay stays up until Update
	/// sees Game.Manager.isfbprocessing cleared.
	/// </summary>
	void SetFBShare ()
	{
		
		if(Game.Manager.isfbprocessing)
			return;
		
		Game.Manager.isfbprocessing = true;
		
		loadingPanel.SetActive(true);
		
		// The message is built from localized parts joined with single spaces, with the zone,
		// level name and points earned placed among them.
		string sharescore = Language.Manager.Localize("share_score1")+" "+Language.Manager.Localize(Level.Manager.Player.Zone)+" "+Level.Manager.Player.levelName+" "+Language.Manager.Localize("share_score2")+" "+Level.Manager.Player.earnpoints+" "+Language.Manager.Localize("share_score3");
		
		
		FacebookSocial.Manager.ShareScore(sharescore);
	}
	
	void StickeezFound ()
	{
		FacebookSocial.Manager.StickeezFound(Language.Manager.Localize("stickeez_found"));
	}
	
	/// <summary>
	/// Shows the extra panel at y 0 and pauses, or hides it at y 3000. The game resumes only if the
	/// tutorial panel is not open, so closing it does not unpause a tutorial.
	/// </summary>
	public void SetExtraPanel(string extracontent)
	{
		extralabel.text = extracontent;
		
		Vector3 tempvector = extrapanel.transform.localPosition;
		
		if (tempvector.y == 3000)
		{
			tempvector.y = 0;
			Game.Manager.PauseGame = true;
		}
		else
		{
			tempvector.y = 3000;
			
			if (!tutorialPanel.activeSelf)
				Game.Manager.PauseGame = false;
		}
		
		extrapanel.transform.localPosition = tempvector;
		
	  
	}
	
	/// <summary>
	/// Toggles the premium panel between y 3000 (hidden) and y 0 (shown).
	/// </summary>
	void SetPremiumPanel()
	{
		
		Vector3 tempvector = premiumPanel.transform.localPosition;
		
		if (tempvector.y == 3000)
		{
			tempvector.y = 0;
		}
		else
		{
			tempvector.y = 3000;
		}
		
		premiumPanel.transform.localPosition = tempvector;
		
	}
	/// <summary>
	/// Does nothing while a purchase is pending. Otherwise it greys the buttons and requests
	/// product index 0–2 for "1"–"3"; any other string requests index 3.
	/// </summary>
	void BuyPremium (string premiumtype)
	{
		if(Game.Manager.ispurchasing)
			return;
		
		SetButtonPremium(true);
		
		if (premiumtype == "1")
		{
			IAP.Manager.PurchaseProduct(0);
		}
		else if (premiumtype == "2")
		{
			IAP.Manager.PurchaseProduct(1);
		}
		else if (premiumtype == "3")
		{
			IAP.Manager.PurchaseProduct(2);
		}
		else
		{
			IAP.Manager.PurchaseProduct(3);
		}
	}
	
	/// <summary>
	/// Subscribing on enable and unsubscribing on disable keeps the static IAP events from calling
	/// a disabled or destroyed hud.
	/// </summary>
	void OnEnable()
    {
        IAP.successfulPurchase += successfulPurchase;
        IAP.cancelledPurchase += cancelledPurchase;
        IAP.failedPurchase += failedPurchase;
    }
    void OnDisable()
    {
        IAP.successfulPurchase -= successfulPurchase;
        IAP.cancelledPurchase -= cancelledPurchase;
        IAP.failedPurchase -= failedPurchase;
    }
    /// <summary>
    /// Re-enables the buttons and refreshes and saves the koinz total. The panel closes and a
    /// success message shows only if the premium panel is still open.
    /// </summary>
    void successfulPurchase(string premiumType)
    {
		SetButtonPremium(false);
		SetHudKoinz();
		Game.Manager.SavedKoinz(Game.Manager.totalkoinz);
		
		if (premiumPanel.transform.localPosition.y == 0)
		{
			SetPremiumPanel();
			SetWarningPanel(Language.Manager.Localize("Purchase successful"));
		}
		
		
		FlurryList.ItemPurchased(Application.systemLanguage.ToString(),"PremiumPackage"+premiumType);
    }
    /// <summary>
    /// Always toggles the premium panel, unlike the other handlers, which first check that it is
    /// open.
    /// </summary>
    void cancelledPurchase()
    {
		SetButtonPremium(false);
		SetPremiumPanel();
    }
    void failedPurchase()
    {
		SetButtonPremium(false);
		
		if (premiumPanel.transform.localPosition.y == 0)
		{
			SetPremiumPanel();
			SetWarningPanel(Language.Manager.Localize("Purchase failed"));
		}
    }
	/// <summary>
	/// Recolors all four premium button sprites together; true is for a pending purchase, false for
	/// none.
	/// </summary>
	void SetButtonPremium (bool isDisable)
	{
		if (isDisable)
		{
			spritepremium[0].color = disablecolor;
			spritepremium[1].color = disablecolor;
			spritepremium[2].color = disablecolor;
			spritepremium[3].color = disablecolor;
		}
		else
		{
			spritepremium[0].color = normalcolor;
			spritepremium[1].color = normalcolor;
			spritepremium[2].color = normalcolor;
			spritepremium[3].color = normalcolor;
		}
	}
	/// <summary>
	/// Updates the six count labels and saves each count to PlayerPrefs. The magnet count is stored
	/// under "magnet" and the supercharge count under "supercharger".
	/// </summary>
	void SetPowerUpCount ()
	{
		powerupcountlabel[0].text = string.Empty+Game.Manager.airtank;
		powerupcountlabel[1].text = string.Empty+Game.Manager.antihazard;
		powerupcountlabel[2].text = string.Empty+Game.Manager.forcefield;
		powerupcountlabel[3].text = string.Empty+Game.Manager.ghostmode;
		powerupcountlabel[4].text = string.Empty+Game.Manager.magnet;
		powerupcountlabel[5].text = string.Empty+Game.Manager.supercharge;
		
		PlayerPrefs.SetInt("airtank", Game.Manager.airtank);
		PlayerPrefs.SetInt("antihazard", Game.Manager.antihazard);
		PlayerPrefs.SetInt("ghostmode", Game.Manager.ghostmode);
		PlayerPrefs.SetInt("forcefield", Game.Manager.forcefield);
		PlayerPrefs.SetInt("magnet", Game.Manager.magnet);
		PlayerPrefs.SetInt("supercharger", Game.Manager.supercharge);
	}
	
	/// <summary>
	/// Handles a tap on a power-up in the panel. With stock it is used and the panel closes; with
	/// none, the confirm panel offers it at its price. "goomagnet" maps to the "magnet" counters
	/// and "supercharger" to the "supercharge" sprite.
	/// </summary>
	void SetPowerupInGame (string pwrupname)
	{
		int pwrupCount = 0;
		int pwrupPrice = 0;
		string pwrnamestring= string.Empty;
		string pwrspritename = string.Empty;
		
		switch(pwrupname)
		{
			case "airtank":
                pwrupCount = Game.Manager.airtank;
				pwrupPrice = Game.Manager.priceairtank;
				pwrnamestring = "airtank";
				pwrspritename = "airtank";
                break;
            case "antihazard":
                pwrupCount = Game.Manager.antihazard;
				pwrupPrice = Game.Manager.priceantihazard;
				pwrnamestring = "antihazard";
				pwrspritename = "antihazard";
                break;
            case "forcefield":
                pwrupCount = Game.Manager.forcefield;
				pwrupPrice = Game.Manager.priceforcefield;
				pwrnamestring = "forcefield";
				pwrspritename = "forcefield";
                break;
            case "ghostmode":
                pwrupCount = Game.Manager.ghostmode;
				pwrupPrice = Game.Manager.priceghostmode;
				pwrnamestring = "ghostmode";
				pwrspritename = "ghostmode";
                break;
            case "goomagnet":
                pwrupCount = Game.Manager.magnet;
				pwrupPrice = Game.Manager.pricemagnet;
				pwrnamestring = "magnet";
				pwrspritename = "magnet";
                break;
            case "supercharger":
                pwrupCount = Game.Manager.supercharge;
				pwrupPrice = Game.Manager.pricesupercharge;
				pwrnamestring = "supercharger";
				pwrspritename = "supercharge";
                break;
		}
		
		
		// Out of stock: during a guided purchase the player is given enough koinz for the first
		// buy (20 for the magnet, 60 for the airtank) before the confirm panel opens.
		if (pwrupCount <= 0)
		{
			//Check if first step of purchase buy magnet
			if (pwrupname == "goomagnet")
			{
				if (Game.Manager.firstCoin == 1 && Game.Manager.isfirstcoin)
				{
					Game.Manager.totalkoinz+=20;
					SetHudKoinz();
					SetTutorialBuyPanel(3, string.Empty);
					PlayerPrefs.SetInt("istutorialbuy", 1);
				}
			}
			
			//Check if first step of purchase buy airtank
			if (pwrupname == "airtank")
			{
				if (Game.Manager.isChooseAirtank)
				{
					Game.Manager.totalkoinz+=60;
					SetHudKoinz();
					SetTutorialBuyPanel(3, string.Empty);
				}
			}
			
			PUSprite.spriteName = "PWR-"+pwrspritename;
			nameofpowerup.text = Language.Manager.Localize(pwrnamestring);
			powerupamountlabel.text = string.Empty+pwrupPrice;
			// The parameter is "name-price", for example "magnet-20", which BuyPowerupNow splits
			// on '-'. The name is the counter name, so a dash in a name would break the split.
			confirmButtonEvent.param = pwrnamestring+"-"+pwrupPrice;
			SetConfirmPanel();
		}
		else
		{
			// Applies the power-up, uses one from stock and closes the panel. A confirm panel left
			// open is closed too.
			SetPwrup(pwrupname);
			UsePowerUP (pwrupname);
			SetPowerupPanel();
			
			// The guided purchase ends when its power-up is used, and the tutorial hint is
			// cleared.
			if (confirmPanel.transform.localPosition.y == 0)
				SetConfirmPanel();
			
			//Check if first step of purchase buy magnet
			if (pwrupname == "goomagnet")
			{
				if (Game.Manager.firstCoin == 1 && Game.Manager.isfirstcoin)
				{
					Game.Manager.isfirstcoin = false;
					SetTutorialBuyPanel(0, string.Empty);
					PlayerPrefs.SetInt("istutorialbuy", 1);
				}
			}
			
			//Check if first step of purchase buy airtank
			if (pwrupname == "airtank")
			{
				if (Game.Manager.isChooseAirtank)
				{
					Game.Manager.isChooseAirtank = false;
					SetTutorialBuyPanel(0, string.Empty);
				}
			}
		}
	}
	
	/// <summary>
	/// Takes one from the named counter and saves all counts. Unknown names change nothing but
	/// still save.
	/// </summary>
	void UsePowerUP (string pwrupname)
	{
		switch(pwrupname)
		{
			case "airtank":
				Game.Manager.airtank--;
				break;
			case "antihazard":
				Game.Manager.antihazard--;
				break;
			case "forcefield":
				Game.Manager.forcefield--;
				break;
			case "ghostmode":
				Game.Manager.ghostmode--;
				break;
			case "goomagnet":
				Game.Manager.magnet--;
				break;
			case "supercharger":
				Game.Manager.supercharge--;
				break;
		}
		
		SetPowerUpCount();
	}
	
	/// <summary>
	/// Toggles the confirm panel between y 3000 (hidden) and y 0 (shown).
	/// </summary>
	void SetConfirmPanel()
	{
		
		Vector3 tempvector = confirmPanel.transform.localPosition;
		
		if (tempvector.y == 3000)
		{
			tempvector.y = 0;
		}
		else
		{
			tempvector.y = 3000;
		}
		
		confirmPanel.transform.localPosition = tempvector;
		
	}
	
	/// <summary>
	/// Splits the "name-price" parameter from SetPowerupInGame. If Game.Manager.CanBuy allows the
	/// price, it buys and closes the confirm panel; otherwise it shows the not-enough-koinz
	/// warning.
	/// </summary>
	void BuyPowerupNow (string itemstring)
	{
		string[] powerinfo = itemstring.Split('-');
		string pwrupname = powerinfo[0];
		int pwrprice = int.Parse(powerinfo[1]);
		if (Game.Manager.CanBuy(pwrprice))
		{
			
			GetShopPwrup(pwrupname,pwrprice);
			SetConfirmPanel();
		}
		else
		{
			SetWarningPanel(Language.Manager.Localize ("Sorry, you don't have enough Koinz"));
		}
		
	}
	
	/// <summary>
	/// Adds one to the counter and passes the price to Game.Manager.MyKoinz. It then saves the
	/// spent total, the counts and the koinz total, and shows a congratulation message.
	/// </summary>
	void GetShopPwrup(string pwrupname, int pwrprice)
	{
		switch(pwrupname)
		{
			case "airtank":
				Game.Manager.airtank++;
				break;
			case "antihazard":
				Game.Manager.antihazard++;
				break;
			case "forcefield":
				Game.Manager.forcefield++;
				break;
			case "ghostmode":
				Game.Manager.ghostmode++;
				break;
			case "magnet":
				Game.Manager.magnet++;
				break;
			case "supercharger":
				Game.Manager.supercharge++;
				break;
		}
		
		// Koinz are handled only after the counter changes, and the saved totals are written
		// before the label refresh below.
		Game.Manager.MyKoinz(pwrprice);
		Game.Manager.SavedKoinzSpent(Game.Manager.totalkoinzspent);
		SetPowerUpCount();
		Game.Manager.SavedKoinz(Game.Manager.totalkoinz);
		
		if (Game.Manager.firstCoin == 1 && Game.Manager.isfirstcoin)
		{
			SetWarningPanel(Language.Manager.Localize ("CONGRATULATIONS!")+"\n\n"+Language.Manager.Localize ("firstbuyposerup"));
		}
		else
		{
			SetWarningPanel(Language.Manager.Localize ("CONGRATULATIONS!")+"\n\n"+Language.Manager.Localize ("Enjoy the purchase"));
		}
		SetHudKoinz();
		
		
		FlurryList.ItemPurchased(Application.systemLanguage.ToString(),pwrupname);
	}
	
	/// <summary>
	/// Toggles the end screen between y 4000 and 0; showing it also hides the level-complete view
	/// beneath it.
	/// </summary>
	void EndScreenPanel()
	{
		Vector3 tempvector = EndScreenObj.transform.localPosition;
		
		if (tempvector.y == 4000)
		{
			tempvector.y = 0;
			gameoverPanel[0].SetActive(false);
		}
		else
		{
			tempvector.y = 4000;
		}
		
		EndScreenObj.transform.localPosition = tempvector;
	}
	
	/// <summary>
	/// Same toggle as the end screen, for the panel that offers the locked Desert zone.
	/// </summary>
	void SetZone3Panel()
	{
		Vector3 tempvector = ZoneScreenObj.transform.localPosition;
		
		if (tempvector.y == 4000)
		{
			tempvector.y = 0;
			gameoverPanel[0].SetActive(false);
		}
		else
		{
			tempvector.y = 4000;
		}
		
		ZoneScreenObj.transform.localPosition = tempvector;
	}
	
	/// <summary>
	/// Sets the zone to "shop" before loading scene 1, which the menu scene can read to open the
	/// shop; the isTransitioning guard stops double loads.
	/// </summary>
	void GoToShop ()
	{
		if (!isTransitioning)
		{
			isTransitioning = true;
			Level.Manager.Player.Zone = "shop";
			Game.Manager.RemovePause();
			Game.Manager.LoadScene(1, 0.8f);
			StartCoroutine(Game.Manager.SetTransition(0));
		}
	}
	
	/// <summary>
	/// Unlocks the Desert zone for 3000 koinz once. It saves the flag and moves on to the next
	/// scene number, which NextLevel now lets through.
	/// </summary>
	void BuyLockables()
	{
		if (Game.Manager.Boughtlockable)
			return;
		
		if (Game.Manager.CanBuy(3000))
		{
			Game.Manager.MyKoinz(3000);
			SetHudKoinz();
			
			int newScenenum = Level.Manager.Player.Scenenum;
			newScenenum++;
			
			PlayerPrefs.SetInt("lockablezone", 1);
			Game.Manager.Boughtlockable = true;
			NextLevel(string.Empty+newScenenum);
		}
		else
		{
			SetWarningPanel(Language.Manager.Localize ("Sorry, you don't have enough Koinz"));
		}
	}
	
	/// <summary>
	/// Steps the guided purchase: 0 ends it, 1 points at the power-up button, 2 raises the hint to
	/// y 200 and locks the panel's dragging, 3 points at the buy confirm. Any other number only
	/// changes the label text.
	/// </summary>
	void SetTutorialBuyPanel (int numsteps, string tutorialtext)
	{
		Vector3 tempvector = childtutorialbuypanel.transform.localPosition;
		labeltutorialbuypanel.text = tutorialtext;
		
		switch(numsteps)
		{
            case 0:
				tempvector.y = 0;
				parenttutorialbuypanel.SetActive(false);
				childtutorialbuypanel.transform.localPosition = tempvector;
				SetHandsCursorTutorials(numsteps);
				
				uidraggablepanelpwr.enabled=true;
                break;
            case 1:
				tempvector.y = 0;
				parenttutorialbuypanel.SetActive(true);
				childtutorialbuypanel.transform.localPosition = tempvector;
				SetHandsCursorTutorials(1);
				
				uidraggablepanelpwr.enabled=true;
                break;
            case 2:
				tempvector.y = 200;
				parenttutorialbuypanel.SetActive(true);
				childtutorialbuypanel.transform.localPosition = tempvector;
				SetHandsCursorTutorials(2);
				
				uidraggablepanelpwr.enabled=false;
                break;
            case 3:
				tempvector.y = 0;
				parenttutorialbuypanel.SetActive(false);
				childtutorialbuypanel.transform.localPosition = tempvector;
				SetHandsCursorTutorials(3);
				
				uidraggablepanelpwr.enabled=true;
                break;
        }
		
	}
	
	/// <summary>
	/// Moves the step-2 hand cursor over the magnet (x -322) or the airtank (x -172); any other
	/// type uses -322.
	/// </summary>
	void SetPositionHandCursor (string type)
	{
		Vector3 tempvector = HandCursors[1].transform.localPosition;
		
		tempvector.x = -322;
		
		if (type == "magnet")
		{
			tempvector.x = -322;
		}
		else if (type == "airtank")
		{
			tempvector.x = -172;
		}
		
		HandCursors[1].transform.localPosition = tempvector;
	}
	
	/// <summary>
	/// Hides every hand cursor, then shows the one for the step: 1, 2 and 3 map to cursors 0, 1 and
	/// 2, and 0 shows none.
	/// </summary>
	void SetHandsCursorTutorials (int numhands)
	{
		for (int i=0;i<HandCursors.Length;i++)
			HandCursors[i].SetActive(false);
		
		switch (numhands)
        {
			case 0: //none
				break;
			case 1: //main
				HandCursors[0].SetActive(true);
				break;
			case 2: //first buy
				HandCursors[1].SetActive(true);
				break;
			case 3: //second buy
				HandCursors[2].SetActive(true);
				break;
		}
	}
	
	/// <summary>
	/// These blink toggles enable or disable a color tween. When turned off, each one resets its
	/// sprite to normalcolor, so the blink cannot stop mid-color.
	/// </summary>
	public void SetBlinkingAirtank (bool isOn)
	{
		if (isOn) {
			airtankindicator.enabled = true;
		} else {
			airtankindicator.enabled = false;
			airtankuisprite.color = normalcolor;
		}
	}
	
	public void SetBlinkingOxygenbar (bool isOn)
	{
		if (isOn) {
			oxygenbarindicator.enabled = true;
		} else {
			oxygenbarindicator.enabled = false;
			oxygensprite.color = normalcolor;
		}
	}
	public void SetBlinkingMagnet (bool isOn)
	{
		if (isOn) {
			magnetindicator.enabled = true;
		} else {
			magnetindicator.enabled = false;
			magnetuisprite.color = normalcolor;
		}
	}
	
	public void SetBlinkingForcefield (bool isOn)
	{
		if (isOn) {
			forcefieldindicator.enabled = true;
		} else {
			forcefieldindicator.enabled = false;
			forcefielduisprite.color = normalcolor;
		}
	}
	
	public void SetBlinkingGhostmode (bool isOn)
	{
		if (isOn) {
			ghostmodeindicator.enabled = true;
		} else {
			ghostmodeindicator.enabled = false;
			ghostmodeuisprite.color = normalcolor;
		}
	}
	
	public void SetBlinkingAntihazard (bool isOn)
	{
		if (isOn) {
			antihazardindicator.enabled = true;
		} else {
			antihazardindicator.enabled = false;
			antihazarduisprite.color = normalcolor;
		}
	}
	
	/// <summary>
	/// Shows or hides one indicator by name, or all six with "all"; unknown names change nothing.
	/// Note that "ghost" is used here where other methods use "ghostmode".
	/// </summary>
	public void RefreshIndicatorGrid(string type, bool isOn)
	{
		
		
		switch(type)
		{
            case "magnet":
				if (isOn) {
					magnetuisprite.gameObject.SetActive(true);
				} else {
					magnetuisprite.gameObject.SetActive(false);
				}
                break;
			case "ghost":
				if (isOn) {
					ghostmodeuisprite.gameObject.SetActive(true);
				} else {
					ghostmodeuisprite.gameObject.SetActive(false);
				}
                break;
			case "forcefield":
				if (isOn) {
					forcefielduisprite.gameObject.SetActive(true);
				} else {
					forcefielduisprite.gameObject.SetActive(false);
				}
                break;
			case "airtank":
				if (isOn) {
					airtankuisprite.gameObject.SetActive(true);
				} else {
					airtankuisprite.gameObject.SetActive(false);
				}
                break;
			case "supercharger":
				if (isOn) {
					superchargeruisprite.gameObject.SetActive(true);
				} else {
					superchargeruisprite.gameObject.SetActive(false);
				}
                break;
			case "antihazard":
				if (isOn) {
					antihazarduisprite.gameObject.SetActive(true);
				} else {
					antihazarduisprite.gameObject.SetActive(false);
				}
                break;
			case "all":
				if (isOn) {
					airtankuisprite.gameObject.SetActive(true);
					magnetuisprite.gameObject.SetActive(true);
					ghostmodeuisprite.gameObject.SetActive(true);
					forcefielduisprite.gameObject.SetActive(true);
					superchargeruisprite.gameObject.SetActive(true);
					antihazarduisprite.gameObject.SetActive(true);
				} else {
					airtankuisprite.gameObject.SetActive(false);
					magnetuisprite.gameObject.SetActive(false);
					ghostmodeuisprite.gameObject.SetActive(false);
					forcefielduisprite.gameObject.SetActive(false);
					superchargeruisprite.gameObject.SetActive(false);
					antihazarduisprite.gameObject.SetActive(false);
				}
                break;
        }
		// Asks the grid to lay out its children again, so the visible indicators close up with no
		// gaps where hidden ones were.
		indicatorgrid.repositionNow = true;
	}
	#endregion
		
}
