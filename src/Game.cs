/*
 * Runs as a single persistent manager that sets up region-dependent loading art at startup, loads
 * and resets saved player progress in PlayerPrefs, and drives every scene change through a fade, a
 * filling loading bar and a scene load. Start picks the region branch, sets the crate and loader
 * visuals, loads the saved values, then chains FadeOut and FadeCallback to begin the first scene
 * load. Callers pick a target with LoadScene or ReloadScene and then run SetTransition. That
 * coroutine fades out, shows the loading screen and calls a fade callback. The callback sets
 * isloadinganim, after which Update fills the bar and NowLoading loads NextScene.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;

public class Game : MonoBehaviour 
{	
	/// <summary>
	/// Reached through the static Manager property; whichever Game ran Awake most recently is the
	/// one other code sees.
	/// </summary>
	private static Game instance = null;
	private void Awake()
	{
		// DontDestroyOnLoad keeps this object, and so all the fields below, alive across every
		// Application.LoadLevel call made by NowLoading.
		instance = this;
		DontDestroyOnLoad(instance);
		// Default seconds for the bar to go from 0 to 1 until LoadScene or ReloadScene stores
		// another duration.
		loadingduration = 1.5f;

		Shader.WarmupAllShaders();
	}
	
	private bool isFading = false;
	/// <summary>
	/// Static, so it outlives any Game instance; it is true from the moment NowLoading starts until
	/// EndLoading runs in the target scene, and while true the fade callbacks start no new loading
	/// bar.
	/// </summary>
	private static bool isLoading = false;
	
	/// <summary>
	/// Records the direction of the last fade: false after FadeOut, true after FadeIn; the
	/// callbacks act only when it is false.
	/// </summary>
	private bool fadeForward = true;
	/// <summary>
	/// Build index of the scene NowLoading will load; starting at 1 means the first FadeCallback
	/// from Start loads scene 1 unless the current scene already is 1.
	/// </summary>
	private int NextScene = 1;
	
	
	/// <summary>
	/// isloadinganim tells Update to advance cntloading, a 0-to-1 bar fraction, at a rate set by
	/// loadingduration.
	/// </summary>
	private bool isloadinganim = false;
	private float cntloading = 0f;
	private float loadingduration = 0f;
	
	public int totalpoints = 0;
	public int totalkoinz = 0;
	public int totalkoinzspent = 0;
	
	public int totalstars = 0;
	
	public int amountcontinue = 0;
	
	//player power bag
	public string pwr1 = "none";
	/// <summary>
	/// Power-up slots, each holding a power-up name or "none" when empty; persisted under the keys
	/// "pwr1" and "pwr2".
	/// </summary>
	public string pwr2 = "none";
	
	/// <summary>
	/// Owned counts of each usable item, loaded from PlayerPrefs in SetGameValues; supercharge is
	/// stored under the key "supercharger".
	/// </summary>
	public int airtank = 0;
	public int antihazard = 0;
	public int forcefield = 0;
	public int ghostmode = 0;
	public int magnet = 0;
	public int supercharge = 0;
	 
	//premium prices
	public int premium1 = 1000;
	public int premium2 = 5000;
	public int premium3 = 10000;
	public int premium4 = 15000;
	
	public int priceairtank = 0;
	public int priceantihazard = 0;
	public int priceforcefield = 0;
	public int priceghostmode = 0;
	public int pricemagnet = 0;
	public int pricesupercharge = 0;
	
	//premium desc
	public string descpremium1;
	public string descpremium2;
	public string descpremium3;
	public string descpremium4;
	
	//store crate position
	public int firstCrate = 0;
	public int firstCoin = 0;
	//orthogonal camera and sizes
	public int orthoZoomStep = 1;
	public float orthZoomMaxSize = 9.5f;
	public float orthZoomMinSize = 4.5f;
	
	public bool isfirstcoin = false;
	public bool istutorialbuy = false;
	
	public bool isChooseAirtank = false;
	public bool Boughtlockable = false;
	
	public bool FinishFirst3Zone = false;
	public bool isSeenVideo = false;
	
	public bool ispurchasing = false;
	
	[HideInInspector]
	public bool isInit=true;
	
	//game fading/loading animations resource
	public TweenColor fadeColor;
	
	/// <summary>
	/// Bar and percent label updated every frame by Update while isloadinganim is set.
	/// </summary>
	public UISprite preloaderBar;
	public UILabel preloaderText;
	
	public UILabel randomnote;
	
	public UILabel uitest;
	
	public GameObject loadingScreen;
	
	
	//audio clips
	//mainmenu
	public AudioClip MenuSound;
	//game environment
	public AudioClip bgMusicBeach;
	public AudioClip bgMusicSea;
	public AudioClip bgMusicForest;
	public AudioClip bgMusicSand;
	public AudioClip bgMusicSnow;
	public AudioClip bgMusicVolcano;
	
	//game sounds
	public AudioClip PopSound;
	public AudioClip GooSound;
	public AudioClip StretchSound;
	public AudioClip koinzSound;
	public AudioClip trajectorySound;
	public AudioClip WeeSound;
	
	//gameplay enemies, traps and nature sounds
	public AudioClip BounceSound;
	public AudioClip snowlandingSound;
	public AudioClip[] DeathSound;
	
	//gameplay results
	public AudioClip GameOverSound;
	public AudioClip VictorySound;
	
	//gameplay environment/enemies sound
	public AudioClip crateSound;
	public AudioClip GolemSmashSound;
	public AudioClip CollapsingSound;
	public AudioClip BreakableSound;
	
	//load status
	private float LoadStart,LoadEnd,LoadProgress;
	
	
	//for series 2 game
	public string SeriesType;
	
	/// <summary>
	/// currentdate is read once in Start; each region branch compares it against its own enddate to
	/// choose between promotional and normal visuals.
	/// </summary>
	private DateTime currentdate;
	private DateTime enddate;
	
	public string RegionFormat;
	public string RegionData;
	
	public bool PauseGame=false;	
	
	//for series1 store 
	public UITexture gfxcontainer;
	/// <summary>
	/// Shared material, so changing its mainTexture in Start changes every crate that uses it.
	/// </summary>
	public Material cratematerial;
	public Texture lidltexture;
	public Texture belneno;
	public Texture cilpotextre;
	public Texture pnptexture;
	public Texture normaltexture;
	
	/// <summary>
	/// Texture of the loader logo object, which Start hides first and only re-enables in branches
	/// whose end date has not passed.
	/// </summary>
	public Material logoloader;
	public GameObject logoloderObj;
	
	public Texture lidlloader;
	public Texture ixneria;
	public Texture cilpoloader;
	public Texture pnploader;
	
	/// <summary>
	/// Paired arrays: index 1 is used only by the Germany branch, index 0 by all others, and each
	/// entry of loadingfxvalue is the scale applied with the material at the same index.
	/// </summary>
	public Material[] loadingfxmat;
	public Vector3[] loadingfxvalue;
	
	
	public string[] USPrice;
	public string[] SouthAfricaPrice;
	
	
	//for other platform
	public bool isHold =false;
	public bool isSeen =false;
	public bool isGameOver = false;
	
	//for Facebook
	public bool isFBlogin = false;
	public bool isfbprocessing = false;
	
	
	/// <summary>
	/// Runs as a coroutine. The half-second wait gives the language manager time before the region
	/// strings are used, and the end-of-frame wait comes after the movie call and before the saved
	/// values are loaded.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		isInit=true;
		
		// Both strings come from Language.Manager; every branch below matches on them, either a
		// country name, a two-letter language code, or a language combined with a three-letter
		// country code.
		RegionData=Language.Manager.getAndroidLanguage;
		RegionFormat=Language.Manager.getAndroidCountry;
		
		yield return new WaitForSeconds(0.5f);
		
		// Invariant culture makes Convert.ToDateTime read each date string as month/day/year on
		// any device locale.
		IFormatProvider culture = System.Globalization.CultureInfo.InvariantCulture;
				
		//just checker for release
		currentdate = DateTime.Now;
		string mysystemlanguage = Application.systemLanguage.ToString();
		
		// The system language name is overwritten here, so only RegionData decides the branch
		// below.
		mysystemlanguage=RegionData;
		
		Vector3 newscalemat;
		newscalemat = gfxcontainer.gameObject.transform.localScale;
		
		// Hidden by default; only a branch whose promotion is still running turns it back on.
		logoloderObj.gameObject.SetActive(false);
		
		// Branches are checked in order and the first match wins, so a value listed in two
		// conditions takes the earlier branch. This branch always uses the normal crate texture
		// and no logo.
		if(mysystemlanguage == "Chile" || (mysystemlanguage =="es" && RegionFormat == "USA"))
		{
			SeriesType = "series1";
			cratematerial.mainTexture = normaltexture;
			gfxcontainer.material = loadingfxmat[0];
			newscalemat = loadingfxvalue[0];
			gfxcontainer.gameObject.transform.localScale = newscalemat;
		}
		else if(mysystemlanguage == "Poland" 
		|| mysystemlanguage == "Slovakia" 
		|| mysystemlanguage == "Portugal" 
		|| mysystemlanguage == "France" 
		|| mysystemlanguage == "Croatia" 
		|| mysystemlanguage == "Slovenia" 
		|| mysystemlanguage == "Sweden" 
		|| mysystemlanguage == "Hungary" 
		|| mysystemlanguage == "Italy" 
		|| mysystemlanguage == "Cyprus" 
		|| mysystemlanguage == "Bulgaria" 
		|| mysystemlanguage == "Romania" 
		|| mysystemlanguage == "Greece" 
		|| mysystemlanguage == "Czech" 
		|| mysystemlanguage == "Denmark" 
		|| mysystemlanguage == "Spain"
		|| mysystemlanguage == "SerboCroatian"
		|| mysystemlanguage == "pl" 
		|| mysystemlanguage == "sk" 
		|| mysystemlanguage == "pt" 
		|| mysystemlanguage == "hr" 
		|| mysystemlanguage == "fr" 
		|| mysystemlanguage == "sl" 
		|| mysystemlanguage == "sv" 
		|| mysystemlanguage == "hu" 
		|| mysystemlanguage == "it" 
		|| mysystemlanguage == "tr" 
		|| mysystemlanguage == "bg" 
		|| mysystemlanguage == "ro" 
		|| mysystemlanguage == "el" 
		|| mysystemlanguage == "cs" 
		|| mysystemlanguage == "da" 
		|| (mysystemlanguage == "es" && RegionFormat == "ESP"))
		{
			// Each value in the condition above has exactly one matching date check below, so
			// enddate is always set before the comparison. A value listed in two checks would take
			// the later one.
			SeriesType = "series1";
			
			if(mysystemlanguage == "Poland" || mysystemlanguage == "pl")
			{
				enddate = Convert.ToDateTime("10/08/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Slovakia" || mysystemlanguage == "sk")
			{
				enddate = Convert.ToDateTime("9/18/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Portugal" || mysystemlanguage == "pt")
			{
				enddate = Convert.ToDateTime("10/15/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "France" || mysystemlanguage == "fr")
			{
				enddate = Convert.ToDateTime("10/29/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Croatia" || mysystemlanguage == "SerboCroatian" || mysystemlanguage == "hr")
			{
				enddate = Convert.ToDateTime("10/29/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Slovenia" || mysystemlanguage == "sl")
			{
				enddate = Convert.ToDateTime("11/06/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Sweden"||mysystemlanguage == "sv")
			{
				enddate = Convert.ToDateTime("10/29/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Hungary"||mysystemlanguage == "hu")
			{
				enddate = Convert.ToDateTime("11/06/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Italy"||mysystemlanguage == "it")
			{
				enddate = Convert.ToDateTime("11/06/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Cyprus"||mysystemlanguage == "tr")
			{
				enddate = Convert.ToDateTime("11/13/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Bulgaria"||mysystemlanguage == "bg")
			{
				enddate = Convert.ToDateTime("11/13/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Romania"||mysystemlanguage == "ro")
			{
				enddate = Convert.ToDateTime("11/13/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Greece"||mysystemlanguage == "el")
			{
				enddate = Convert.ToDateTime("11/13/2014 00:00:00", culture);
			}
			
			if(mysystemlanguage == "Czech" || mysystemlanguage == "cs")
			{
				enddate = Convert.ToDateTime("11/20/2014 00:00:00", culture);
			}
			
			if(mysystemlanguage == "Denmark" || mysystemlanguage == "da")
			{
				enddate = Convert.ToDateTime("12/03/2014 00:00:00", culture);
			}
			
			if(mysystemlanguage == "Spain" || (mysystemlanguage=="es"  && RegionFormat == "ESP"))
			{
				enddate = Convert.ToDateTime("12/10/2014 00:00:00", culture);
			}
			
			// Before the branch's end date the crate uses the promotional texture and the loader
			// logo is shown, scaled to 99 by 99; from that date on the normal texture is used.
			if(currentdate < enddate)
			{
				cratematerial.mainTexture = lidltexture;
				logoloderObj.gameObject.SetActive(true);
				logoloader.mainTexture = lidlloader;
				logoloderObj.gameObject.transform.localScale = new Vector3(99f,99f,1f);
			}
			else
			{
				cratematerial.mainTexture = normaltexture;
			}
			
			gfxcontainer.material = loadingfxmat[0];
			newscalemat = loadingfxvalue[0];
			gfxcontainer.gameObject.transform.localScale = newscalemat;
		}
		else if(mysystemlanguage == "Latvia" 
		|| mysystemlanguage == "Lithuania" 
		|| mysystemlanguage == "Estonia"
		|| mysystemlanguage == "lv" 
		|| mysystemlanguage == "lt" 
		|| mysystemlanguage == "et")
		{
			// The three Baltic values share one end date and one texture pair, with the logo
			// scaled to 128 by 64.
			SeriesType = "series1";
			if(mysystemlanguage == "Latvia"|| mysystemlanguage == "lv")
			{
				
				enddate = Convert.ToDateTime("10/7/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Lithuania" || mysystemlanguage == "lt")
			{
				
				enddate = Convert.ToDateTime("10/7/2014 00:00:00", culture);
			}
			if(mysystemlanguage == "Estonia"|| mysystemlanguage == "et")
			{
				
				enddate = Convert.ToDateTime("10/7/2014 00:00:00", culture);
			}
			
			if(currentdate < enddate)
			{
				cratematerial.mainTexture = belneno;
				logoloderObj.gameObject.SetActive(true);
				logoloader.mainTexture = ixneria;
				logoloderObj.gameObject.transform.localScale = new Vector3(128f,64f,1f);
			}
			else
			{
				cratematerial.mainTexture = normaltexture;
			}
			
			gfxcontainer.material = loadingfxmat[0];
			newscalemat = loadingfxvalue[0];
			gfxcontainer.gameObject.transform.localScale = newscalemat;
		}
		else if(mysystemlanguage == "Ukraine" || mysystemlanguage == "uk")
		{
			SeriesType = "series1";
			
			if(mysystemlanguage == "Ukraine" || mysystemlanguage == "uk"){
				
				enddate = Convert.ToDateTime("11/26/2014 00:00:00", culture);
			}
			
			if(currentdate < enddate)
			{
				cratematerial.mainTexture = cilpotextre;
				logoloderObj.gameObject.SetActive(true);
				logoloader.mainTexture = cilpoloader;
				logoloderObj.gameObject.transform.localScale = new Vector3(128f,64f,1f);
			}
			else
			{
				cratematerial.mainTexture = normaltexture;
			}
			
			gfxcontainer.material = loadingfxmat[0];
			newscalemat = loadingfxvalue[0];
			gfxcontainer.gameObject.transform.localScale = newscalemat;
		}
		else if(mysystemlanguage == "Germany" || mysystemlanguage == "de")
		{
			// The only branch that sets SeriesType to "series2" and uses material and scale index
			// 1.
			SeriesType = "series2";
			
			enddate = Convert.ToDateTime("06/01/2014 00:00:00", culture);
			
			if(currentdate < enddate){
				cratematerial.mainTexture = lidltexture;
				
				logoloader.mainTexture = lidlloader;
				logoloderObj.gameObject.SetActive(true);
				logoloderObj.gameObject.transform.localScale = new Vector3(99f,99f,1f);
			}else{
				cratematerial.mainTexture = normaltexture;
			}
			gfxcontainer.material = loadingfxmat[1];
			newscalemat = loadingfxvalue[1];
			gfxcontainer.gameObject.transform.localScale = newscalemat;
			
		}
		else if(mysystemlanguage == "South Africa" || (RegionFormat == "ZAF" && mysystemlanguage == "en") )
		{
			// Matches either the country name or English with country code ZAF; the promotional
			// logo here is scaled to 245 by 47.
			SeriesType = "series1";
			
			enddate = Convert.ToDateTime("11/15/2015 00:00:00", culture);
			if(currentdate < enddate){
				cratematerial.mainTexture = pnptexture;
				logoloderObj.gameObject.SetActive(true);
				logoloader.mainTexture = pnploader;
				logoloderObj.gameObject.transform.localScale = new Vector3(245,47,1);
			}else{
				cratematerial.mainTexture = normaltexture;
			}
			gfxcontainer.material = loadingfxmat[0];
			newscalemat = loadingfxvalue[0];
			gfxcontainer.gameObject.transform.localScale = newscalemat;
		}
		else
		{
			// Fallback for every unmatched value, including an empty string. It repeats the South
			// Africa visuals and end date.
			SeriesType = "series1";
			
			enddate = Convert.ToDateTime("11/15/2015 00:00:00", culture);
			if(currentdate < enddate){
				cratematerial.mainTexture = pnptexture;
				logoloderObj.gameObject.SetActive(true);
				logoloader.mainTexture = pnploader;
				logoloderObj.gameObject.transform.localScale = new Vector3(245,47,1);
			}else{
				cratematerial.mainTexture = normaltexture;
			}
			gfxcontainer.material = loadingfxmat[0];
			newscalemat = loadingfxvalue[0];
			gfxcontainer.gameObject.transform.localScale = newscalemat;
		}
		
		// Starts in-app purchase setup before the intro movie plays, once the region-dependent
		// visuals are in place.
		IAP.Manager.InitializeIAP();

		// Plays the bundled intro movie on a black background; any input cancels it.
		Handheld.PlayFullScreenMovie("RotsHD.mp4", Color.black , FullScreenMovieControlMode.CancelOnInput);
		
			
		yield return new WaitForEndOfFrame();
		
		// Saved values are loaded before the first fade, so they are in place when the next scene
		// starts.
		SetGameValues();
		
		randomnotes();
		// FadeOut sets isFading and clears fadeForward, so the FadeCallback straight after it
		// fades back in and, when the current scene isn't NextScene, starts the loading bar toward
		// scene 1.
		FadeOut();
		FadeCallback();
	}

	void Update()
	{
		if (isloadinganim) 
		{
			// Dividing by loadingduration makes the bar take that many seconds: with 1.5 at 60
			// frames per second each frame adds about 0.0111, so it reaches 1 after about 90
			// frames.
			cntloading +=Time.deltaTime / loadingduration;
			LoadingBarAnim (cntloading);
			// Converts the fraction to a percent with two decimals: 0.45678 gives 4567.8, rounded
			// to 4568, shown as 45.68%; values past 1 are capped at 100%.
			float loading = Mathf.Round(cntloading*100f*100f)/100f;
			if(loading >= 100f ){ loading =100f;}
			preloaderText.text = loading+ "%";
		}
		
		// Escape, which is also the Android back button, quits at once from any scene.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Returns null until some Game has run Awake, so callers in Awake of other objects may see no
	/// manager yet.
	/// </summary>
	public static Game Manager
	{ 
		get
		{
			return instance; 
		}
	}
	
	public void GetRegion(string rd)
	{
	}
	
	/// <summary>
	/// Does nothing when fadeColor is unset or destroyed. In that case isFading stays false and the
	/// later FadeCallback does nothing, so no load starts.
	/// </summary>
	public void FadeOut()
	{
		if (fadeColor) 
		{
			fadeForward = false;
			fadeColor.Play(fadeForward);
			isFading=true;
		}
	}
	
	/// <summary>
	/// Called from the callbacks after a fade out, and sets fadeForward so a repeated callback
	/// won't fade in again.
	/// </summary>
	public void FadeIn()
	{
		if (fadeColor) {
			fadeForward = true;
			fadeColor.Play(fadeForward);
			isFading=true;
		}
	}
	
	/// <summary>
	/// Only records the target and bar duration, and ignores a request for the scene already
	/// loaded; SetTransition must then be run to actually move.
	/// </summary>
	public void LoadScene(int iScene,float duration){
		
		if(Application.loadedLevel != iScene){
			NextScene=iScene;
			loadingduration=duration;
		}
		
	}
	
	/// <summary>
	/// Unlike LoadScene this accepts the current scene, which ReloadFadeCallback needs to reload
	/// it.
	/// </summary>
	public void ReloadScene(int iScene,float duration){
		NextScene=iScene;
		loadingduration=duration;
	}
	
	
	/// <summary>
	/// Acts once per FadeOut: it clears isFading, fades back in, then either starts the bar when
	/// the target isn't loaded yet or, if the target is the current scene, closes out the previous
	/// load.
	/// </summary>
	public void FadeCallback()
	{
		if (isFading) {
			isFading = false;
			if (!fadeForward) {
				FadeIn ();
				
				// The isLoading check stops a second bar from starting while NowLoading is still
				// waiting or loading.
				if(Application.loadedLevel != NextScene && !isLoading)
				{
					isloadinganim=true;
				}
				
				//check if loaded scene is equal or target new scene
				//then disable loading
				if(Application.loadedLevel == NextScene)
				{
					// Runs when FadeCallback is called in the scene just loaded, which is what
					// clears the static isLoading flag.
					if(isLoading){EndLoading();}
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of FadeCallback for reloading: the bar starts only when the target equals the current
	/// scene, and isLoading is not cleared here.
	/// </summary>
	public void ReloadFadeCallback()
	{
		if (isFading) {
			isFading = false;
			if (!fadeForward) {
				FadeIn ();

				// With isLoading still true from an earlier load, no reload bar starts.
				if(Application.loadedLevel == NextScene && !isLoading)
				{
					isloadinganim=true;
				}
			}
		}
	}
	
	
	
	// END Loading
	public void EndLoading(){
		// Clears isLoading so the next FadeCallback or ReloadFadeCallback may start a new bar.
		if (isLoading){
			isLoading = false;
			
			
		}
	}
	
	//Start Noew Loading
	private System.Collections.IEnumerator NowLoading()
	{
		// Set before the wait so the fade callbacks ignore any requests during the delay and the
		// load.
		isLoading = true;
		
		yield return new WaitForSeconds(0.2f);
		
		
		// Loads by build index; this object survives the load because of DontDestroyOnLoad.
		Application.LoadLevel(NextScene);
	}
	
	/// <summary>
	/// Toggles the loading screen, so calls must pair up: each call reverses the last. A new hint
	/// is chosen only when the screen is being shown.
	/// </summary>
	public void PreloadScreen(){
		if(loadingScreen.activeSelf)
		{
			loadingScreen.SetActive(false);
		}
		else
		{
			loadingScreen.SetActive(true);
			randomnotes();
		}
	}

	/// <summary>
	/// order 1 is a normal load, order 2 a reload of the current scene, any other value a load that
	/// shows the screen after the callback. Each waits 1.1 seconds after FadeOut, giving the fade
	/// tween time to run.
	/// </summary>
	public System.Collections.IEnumerator SetTransition(int order)
	{
		yield return new WaitForSeconds(0.01f);
		FadeOut();
		
		if(order == 1)
		{
			yield return new WaitForSeconds(1.1f);
			PreloadScreen();
			
			yield return new WaitForSeconds(0.5f);
			FadeCallback();
			
			// These resets run in the same frame as FadeCallback set isloadinganim, before Update
			// runs, so the bar starts from 0% instead of the previous run's full value.
			cntloading =0;
			preloaderBar.fillAmount = 0;
			preloaderText.text = 0 + "%";
		}
		else if(order == 2)
		{
			// The reload callback runs before the screen toggle, the reverse of order 1.
			yield return new WaitForSeconds(1.1f);
			ReloadFadeCallback();
			PreloadScreen();
			
		}
		else{
			yield return new WaitForSeconds(1.1f);
			FadeCallback();
			PreloadScreen();
		}
	}
	
	
	/// <summary>
	/// Once the fraction reaches 1 the animation stops, so NowLoading is started only once per bar
	/// run.
	/// </summary>
	private void LoadingBarAnim(float amt){
		preloaderBar.fillAmount = amt;
		if(amt >= 1f)
		{
			isloadinganim = false;
			StartCoroutine(NowLoading());
		}
	}
	
	/// <summary>
	/// Flips between full stop and normal speed; a timeScale of 0 also stops WaitForSeconds in
	/// coroutines such as SetTransition.
	/// </summary>
	public void SetPauseGame()
	{
		if(PauseGame){
			PauseGame = false;
			Time.timeScale = 1f;
		}else{
			PauseGame = true;
			Time.timeScale = 0f;
		}
		
	}
	
	/// <summary>
	/// Always leaves the game unpaused, whatever state PauseGame was in.
	/// </summary>
	public void RemovePause()
	{
		if(Time.timeScale == 0f)
		{
			Time.timeScale = 1f;
		}
		
		PauseGame = false;
	}
	
	private void randomnotes()
	{
		// Integer Random.Range excludes its upper bound, so the index is 0 to 8 and the shown note
		// uses one of the keys RandomNote_0 to RandomNote_8.
		int randomize = UnityEngine.Random.Range(0,9);
		string randomhint = "Loading...";
		switch (randomize)
		{
			case 0:
			randomhint = "Ghost Form allows you to ignore some walls and environment obstacles.";
			break;
			case 1:
			randomhint = "If a tile doesn't look normal, it usually does something different.";
			break;
			case 2:
			randomhint = "You can unlock some stickeez if you get enough stars!";
			break;
			case 3:
			randomhint = "Some areas are accessible only to Stickeez with powers";
			break;
			case 4:
			randomhint = "The Stickeez are looking for more friends, share them with yours.";
			break;
			case 5:
			randomhint = "The timely use of powerups can really change the outcome.";
			break;
			case 6:
			randomhint = "Conveyor platforms are trickier than they look, take care when landing on them.";
			break;
			case 7:
			randomhint = "Some Stickeez are able to ignore spikes and other sharp objects.";
			break;
			case 8:
			randomhint = "Some Stickeez can break through certain walls.";
			break;
			case 9:
			randomhint = "You can usually find a helpful Stickee for the next zone in the current zone you're in.";
			break;
		}
		// The note shown comes from Language.Manager by key, upper-cased, so its text depends on
		// the current language.
		randomnote.text = Language.Manager.Localize("RandomNote_"+randomize).ToUpper();
	}
	
	//--------------------Bool Functions -----------//
	public bool CanBuy(int itemamount)
	{
		// Allows a purchase that leaves exactly zero: 100 koinz and a price of 100 gives 0 and
		// true, a price of 101 gives -1 and false.
		int remainKoinz = totalkoinz - itemamount;
		if(remainKoinz < 0)
		{
			return false;
		}
		return true;
	}
	
	//--------------- Saving,Buying and Getting datas---------------//
	
	public void MyKoinz(int itemamount)
	{
		// Subtracts the price and adds it to the running spent total, which is saved and reported
		// before the balance itself is saved.
		int itemprice = totalkoinz - itemamount;
		totalkoinzspent += itemamount;
		SavedKoinzSpent(totalkoinzspent);
		// Clamp raises a negative result to 0: 10 koinz minus 15 gives -5 and a stored balance of
		// 0, while totalkoinzspent still grows by the full 15.
		totalkoinz = Mathf.Clamp(itemprice, 0, itemprice);
		PlayerPrefs.SetInt("totalkoinz",totalkoinz);
	}
	
	/// <summary>
	/// Writes only PlayerPrefs; totalkoinz in memory is left for the caller to update.
	/// </summary>
	public void SavedKoinz(int koinzamount)
	{
		
		PlayerPrefs.SetInt("totalkoinz",koinzamount);
		
	}
	
	/// <summary>
	/// Saves the running spent total and passes it, with the system language name, to
	/// FlurryList.KoinzSpent.
	/// </summary>
	public void SavedKoinzSpent(int koinzamount)
	{
		PlayerPrefs.SetInt("totalkoinzspent",koinzamount);

		FlurryList.KoinzSpent(Application.systemLanguage.ToString(),koinzamount);
	}
	
	/// <summary>
	/// type 1 writes slot "pwr1" and any other value writes "pwr2"; the pwr1 and pwr2 fields are
	/// not changed here.
	/// </summary>
	public void SavedPwrUpBag(string pwrup,int type)
	{
		if(type == 1)
		{
			PlayerPrefs.SetString("pwr1",pwrup);
		}
		else
		{
			PlayerPrefs.SetString("pwr2",pwrup);
		}
		
	}
	
	/// <summary>
	/// Each value is read from its key, or when the key is missing the default is written first and
	/// read back, so afterwards every key here exists.
	/// </summary>
	private void SetGameValues()
	{
		if(PlayerPrefs.HasKey("totalkoinz")){
			totalkoinz = PlayerPrefs.GetInt("totalkoinz");
		}else{
			PlayerPrefs.SetInt("totalkoinz",0);
			totalkoinz = PlayerPrefs.GetInt("totalkoinz");
		}
		
		if(PlayerPrefs.HasKey("totalpoints")){
			totalpoints = PlayerPrefs.GetInt("totalpoints");
		}else{
			PlayerPrefs.SetInt("totalpoints",0);
			totalpoints = PlayerPrefs.GetInt("totalpoints");
		}
		
		if(PlayerPrefs.HasKey("totalkoinzspent")){
			totalkoinzspent = PlayerPrefs.GetInt("totalkoinzspent");
		}else{
			PlayerPrefs.SetInt("totalkoinzspent",0);
			totalkoinzspent = PlayerPrefs.GetInt("totalkoinzspent");
		}
		
		if(PlayerPrefs.HasKey("pwr1")){
			pwr1 = PlayerPrefs.GetString("pwr1");
		}else{
			PlayerPrefs.SetString("pwr1","none");
			pwr1 = PlayerPrefs.GetString("pwr1");
		}
		
		if(PlayerPrefs.HasKey("pwr2")){
			pwr2 = PlayerPrefs.GetString("pwr2");
		}else{
			PlayerPrefs.SetString("pwr2","none");
			pwr2 = PlayerPrefs.GetString("pwr2");
		}
		
		//UseItems
		if(PlayerPrefs.HasKey("airtank")){
			airtank = PlayerPrefs.GetInt("airtank");
		}else{
			PlayerPrefs.SetInt("airtank",0);
			airtank = PlayerPrefs.GetInt("airtank");
		}
		
		if(PlayerPrefs.HasKey("antihazard")){
			antihazard = PlayerPrefs.GetInt("antihazard");
		}else{
			PlayerPrefs.SetInt("antihazard",0);
			antihazard = PlayerPrefs.GetInt("antihazard");
		}
		
		if(PlayerPrefs.HasKey("ghostmode")){
			ghostmode = PlayerPrefs.GetInt("ghostmode");
		}else{
			PlayerPrefs.SetInt("ghostmode",0);
			ghostmode = PlayerPrefs.GetInt("ghostmode");
		}
		
		if(PlayerPrefs.HasKey("forcefield")){
			forcefield = PlayerPrefs.GetInt("forcefield");
		}else{
			PlayerPrefs.SetInt("forcefield",0);
			forcefield = PlayerPrefs.GetInt("forcefield");
		}
		
		if(PlayerPrefs.HasKey("magnet")){
			magnet = PlayerPrefs.GetInt("magnet");
		}else{
			PlayerPrefs.SetInt("magnet",0);
			magnet = PlayerPrefs.GetInt("magnet");
		}
		
		// This key is "supercharger" while the field is supercharge; use this key anywhere the
		// field is saved.
		if(PlayerPrefs.HasKey("supercharger")){
			supercharge = PlayerPrefs.GetInt("supercharger");
		}else{
			PlayerPrefs.SetInt("supercharger",0);
			supercharge = PlayerPrefs.GetInt("supercharger");
		}
		
		if(PlayerPrefs.HasKey("lockablezone")){
			// Flags are stored as ints and only the value 1 counts as true; any other number reads
			// as false.
			Boughtlockable = PlayerPrefs.GetInt("lockablezone")==1 ? true:false;
		}else{
			PlayerPrefs.SetInt("lockablezone",0);
			Boughtlockable = PlayerPrefs.GetInt("lockablezone")==1 ? true:false;
		}
		
		if(PlayerPrefs.HasKey("istutorialbuy")){
			istutorialbuy = PlayerPrefs.GetInt("istutorialbuy")==1 ? true:false;
		}else{
			PlayerPrefs.SetInt("istutorialbuy",0);
			istutorialbuy = PlayerPrefs.GetInt("istutorialbuy")==1 ? true:false;
		}
		
		
		if(PlayerPrefs.HasKey("finishfirst3zone")){
			FinishFirst3Zone = PlayerPrefs.GetInt("finishfirst3zone")==1 ? true:false;
		}else{
			PlayerPrefs.SetInt("finishfirst3zone",0);
			FinishFirst3Zone = PlayerPrefs.GetInt("finishfirst3zone")==1 ? true:false;
		}
		
		if(PlayerPrefs.HasKey("firstcrate"))
		{
			firstCrate = PlayerPrefs.GetInt("firstcrate");
		}
		else
		{
			PlayerPrefs.SetInt("firstcrate",0);
			firstCrate = PlayerPrefs.GetInt("firstcrate");
		}

		if(PlayerPrefs.HasKey("firstcoin"))
		{
			firstCoin = PlayerPrefs.GetInt("firstcoin");
		}
		else
		{
			PlayerPrefs.SetInt("firstcoin",0);
			firstCoin = PlayerPrefs.GetInt("firstcoin");
		}
	}
	
	// RESET ALL DATA
	public void ResetAllValues()
	{
		// Each key is zeroed only if it already exists, so a field whose key was never written
		// keeps its value in memory. After SetGameValues has run, all its keys exist.
		if(PlayerPrefs.HasKey("totalkoinz")){
			PlayerPrefs.SetInt("totalkoinz",0);
			totalkoinz = PlayerPrefs.GetInt("totalkoinz");
		}
		
		if(PlayerPrefs.HasKey("totalpoints")){
			PlayerPrefs.SetInt("totalpoints",0);
			totalpoints = PlayerPrefs.GetInt("totalpoints");
		}
		
		if(PlayerPrefs.HasKey("totalkoinzspent")){
			PlayerPrefs.SetInt("totalkoinzspent",0);
			totalkoinzspent = PlayerPrefs.GetInt("totalkoinzspent");
		}
		
		if(PlayerPrefs.HasKey("pwr1")){
			PlayerPrefs.SetString("pwr1","none");
			pwr1 = PlayerPrefs.GetString("pwr1");
		}
		
		if(PlayerPrefs.HasKey("pwr2")){
			PlayerPrefs.SetString("pwr2","none");
			pwr2 = PlayerPrefs.GetString("pwr2");
		}
		
		//UseItems
		if(PlayerPrefs.HasKey("airtank"))
		{
			PlayerPrefs.SetInt("airtank",0);
			airtank = PlayerPrefs.GetInt("airtank");
		}		
		// Unlike the other items, antihazard is written to 0 whether or not its key exists.
		if(PlayerPrefs.HasKey("antihazard"))
		{
			PlayerPrefs.SetInt("antihazard",0);
			antihazard = PlayerPrefs.GetInt("antihazard");
		}
		else
		{
			PlayerPrefs.SetInt("antihazard",0);
			antihazard = PlayerPrefs.GetInt("antihazard");
		}
		
		if(PlayerPrefs.HasKey("ghostmode")){
			PlayerPrefs.SetInt("ghostmode",0);
			ghostmode = PlayerPrefs.GetInt("ghostmode");
		}
		
		if(PlayerPrefs.HasKey("forcefield")){
			PlayerPrefs.SetInt("forcefield",0);
			forcefield = PlayerPrefs.GetInt("forcefield");
		}
		
		if(PlayerPrefs.HasKey("magnet")){
			PlayerPrefs.SetInt("magnet",0);
			magnet = PlayerPrefs.GetInt("magnet");
		}
		
		if(PlayerPrefs.HasKey("supercharger")){
			PlayerPrefs.SetInt("supercharger",0);
			supercharge = PlayerPrefs.GetInt("supercharger");
		}
		
		if(PlayerPrefs.HasKey("lockablezone")){
			PlayerPrefs.SetInt("lockablezone",0);
			Boughtlockable = PlayerPrefs.GetInt("lockablezone")==1 ? true:false;
		}
		
		
		if(PlayerPrefs.HasKey("finishfirst3zone")){
			PlayerPrefs.SetInt("finishfirst3zone",0);
			FinishFirst3Zone = PlayerPrefs.GetInt("finishfirst3zone")==1 ? true:false;
		}
		
		if(PlayerPrefs.HasKey("firstcrate")){
			PlayerPrefs.SetInt("firstcrate",0);
			firstCrate = PlayerPrefs.GetInt("firstcrate");
		}
		
		
		if(PlayerPrefs.HasKey("firstcoin")){
			PlayerPrefs.SetInt("firstcoin",0);
			firstCoin = PlayerPrefs.GetInt("firstcoin");
		}
		
		if(PlayerPrefs.HasKey("isseenvideo")){
			PlayerPrefs.SetInt("isseenvideo",0);
			isSeenVideo = PlayerPrefs.GetInt("isseenvideo")==1 ? true:false;
		}
		
		if(PlayerPrefs.HasKey("istutorialbuy")){
			PlayerPrefs.SetInt("istutorialbuy",0);
			istutorialbuy = PlayerPrefs.GetInt("istutorialbuy")==1 ? true:false;
		}
		
		// Level and stickeez progress are reset by their own managers after the values here are
		// cleared.
		Level.Manager.ResetLevelValues();
		Stickeez.Manager.ResetStikeezValue();
		
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) 
		{
		}
	}
}
