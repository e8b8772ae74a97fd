/*
 * Runs a slingshot-style player body in a 2D side view. Dragging the pointer sets a clamped launch
 * vector, bends and stretches the visible mesh, and draws a predicted arc, and releasing the
 * pointer sets the rigidbody velocity. The collision callbacks pick what happens from the
 * collider's name: the body lands (snaps to the contact, aligns to the surface normal, drops
 * gravity), slides, springs or rebounds, and FixedUpdate then plays a short settle squash before
 * isReady allows the next drag. Update zooms the orthographic camera and counts down the sleep,
 * web and power-up timers; outside isTest it shares hold, pause and game-over state with
 * Game.Manager and hud.Manager. PlayerDead stops input, spawns a ghost once and starts the failure
 * sequence, and RestartValue puts flags, timers and charges back to their starting values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The code reads rigidbody, selfcollider and the physics callbacks with no null checks, so these
/// attributes keep both components present.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]

public class playerController : MonoBehaviour 
{
	
	/// <summary>
	/// Used for the prediction arc and for bounces; a drag launch puts its velocity in vel instead.
	/// </summary>
	[HideInInspector] public Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Screen-space pointer position in pixels taken at press; OnMouseDrag converts it to world
	/// space each frame.
	/// </summary>
	[HideInInspector] public Vector3 startPoint = Vector3.zero;
	[HideInInspector] public Vector3 pos;
	/// <summary>
	/// World-space launch vector from the current pointer back to the press point, clamped to 5.5
	/// units. On release it is multiplied by compressforce, so a 3-by-4 pull (length 5) at the
	/// default 4 gives a speed of 20.
	/// </summary>
	[HideInInspector] public Vector3 dir;
	[HideInInspector] public Vector3 vel;
	private Vector3 tempdir;
	private float pmagnitude;
	private float angle;
	/// <summary>
	/// Drag length from the previous OnMouseDrag call; PullMe and CompressMe set the stretch from
	/// it before updating it, so the mesh trails the pointer by one frame.
	/// </summary>
	private float mydir;
	/// <summary>
	/// Settle progress for BounceAnim; reaching 1 ends the squash and sets isReady.
	/// </summary>
	private float countBouncy;
	/// <summary>
	/// Seconds since death, which pick the pause, rise and fall phases in FixedUpdate.
	/// </summary>
	private float countdeadtimer;
	/// <summary>
	/// Rises while the pull is past 2.5 units and caps at 1; PullMe, CompressMe and ReturnToNormal
	/// reset it.
	/// </summary>
	private float vibratetimer;
	/// <summary>
	/// Degrees (0 to 180) between the surface normal the player sits on and the launch vector.
	/// Under 90 means a pull away from the surface.
	/// </summary>
	[HideInInspector] public float startAngle;
	/// <summary>
	/// Grows by a tenth of frame time while the player rests, so the sleep texture comes after
	/// about 20 seconds idle.
	/// </summary>
	[HideInInspector] public float sleepTimer;
	/// <summary>
	/// Seconds of web left after a SpiderBlock landing; it counts down only while grounded.
	/// </summary>
	[HideInInspector] public float webcount;
	
	//camera
	public float CameraMin = 4.5f;
	public float CameraMax = 6.5f;
	private Quaternion camerarotation;
	
	//hit
	public float orientationAngle = 90f;
	
	//move
	public float pullforce = 7f;
	/// <summary>
	/// Launch speed is dir times this for pull and compress aims alike.
	/// </summary>
	public float compressforce = 4f;
	/// <summary>
	/// Written to the stretch component's from before a pull; compressFrom takes its place before a
	/// compress.
	/// </summary>
	public float stretchFrom = -0.36f;
	public float compressFrom = -0.71f;
	
	//slide
	public float slideDrag = 5f;
	
	/// <summary>
	/// Collider name treated as ordinary ground in the collision callbacks.
	/// </summary>
	public string NormalBaseName = "Cube";
	/// <summary>
	/// While true, a Breakable hit at startAngle 90 or more, with the player not already on a
	/// breakable wall, doesn't land.
	/// </summary>
	public bool BreakableEnable = true;
	
	private MegaStretch stretchScript;
	private MegaBend bendScript;
	private playerHit phit;
	private CameraController cameracontroller;
	private SphereCollider selfcollider;
	[HideInInspector] public SphereCollider spherecollider;
	private SkinnedMeshRenderer meshrenderer;
	private Animation animScript;
	
	/// <summary>
	/// Set at the first PlayerDead; while it exists, later PlayerDead calls skip the ghost and
	/// game-over steps.
	/// </summary>
	[HideInInspector] public GameObject playerghost;
	public GameObject ghostObj; 
	/// <summary>
	/// Zone-specific trail made in ChangedBaseTrail and parented to the player at local origin.
	/// </summary>
	[HideInInspector] public GameObject normaltrail;
	public GameObject watertrail;
	public GameObject dusttrail;
	public GameObject seatrail;
	public GameObject snowtrail;
	public GameObject foresttrail;
	[HideInInspector] public GameObject volcanotrail;
	
	[HideInInspector] public SmoothFollow2D follow2D;
	
	public Texture BaseTexture, DeathTexture, ZzzTexture;
	public GameObject ZzzObj;
	public GameObject ScootchObj;
	public GameObject ScootchAnim;
	private bool isSleeping;
	/// <summary>
	/// When this has entries, SetPlayerObj swaps between them and ScootchObj; when empty, only the
	/// animation changes.
	/// </summary>
	public GameObject[] meshAnim;
	
	public bool isTest;
	
	// booleans
	[HideInInspector] public bool isInit;
	/// <summary>
	/// isBouncing, isSliding, isMoving, isCollapse and onRotating record the surface type, and the
	/// exit and stay callbacks read them.
	/// </summary>
	[HideInInspector] public bool isBouncing;
	[HideInInspector] public bool isDragged;
	/// <summary>
	/// Mirrored into Game.Manager.isHold outside test mode; it drives the hold zoom in Update.
	/// </summary>
	[HideInInspector] public bool isHold;
	/// <summary>
	/// Set when the player lands. Every OnCollisionEnter branch requires it to be false, so the
	/// first landing blocks later ones until a launch clears it.
	/// </summary>
	[HideInInspector] public bool isGrounded;
	[HideInInspector] public bool isPanning;
	/// <summary>
	/// Only true after the landing settle (or at once on non-immune ice); OnMouseDown rejects drags
	/// until then.
	/// </summary>
	[HideInInspector] public bool isReady;
	[HideInInspector] public bool isSliding;
	[HideInInspector] public bool isMoving;
	[HideInInspector] public bool isCollapse;
	[HideInInspector] public bool isUnderWater;
	[HideInInspector] public bool isOnBreakableWall;
	[HideInInspector] public bool isDead;
	[HideInInspector] public bool isSpring;
	[HideInInspector] public bool isZooming;
	[HideInInspector] public bool isZoomOut;
	[HideInInspector] public bool isWhirlpool;
	[HideInInspector] public bool onRotating;
	[HideInInspector] public bool onTouching;
	
	// prediction	
	[HideInInspector] public LineRenderer predictionLine;
	public bool enablePrediction = true;
	/// <summary>
	/// Layers the prediction raycasts stop on.
	/// </summary>
	public LayerMask layermask;
	
	/// <summary>
	/// Prediction line colour runs from c1 at the player to c2 at the far end.
	/// </summary>
	public Color c1 = Color.yellow;
	public Color c2 = Color.red;
	
	// sounds
	[HideInInspector] public AudioSource audiosource;
	[HideInInspector] public AudioSource stretchsound;
	[HideInInspector] public AudioSource trajectorysound;
	[HideInInspector] public AudioSource weesound;
	[HideInInspector] public AudioSource bouncesound;
	[HideInInspector] public AudioSource snowlandsound;
	[HideInInspector] public AudioSource[] deathsound;
	[HideInInspector] public AudioSource gameoversound;
	[HideInInspector] public AudioSource victorysound;
	
	// Stock Charges
	[HideInInspector] public int stockchargeSupercharge;
	[HideInInspector] public int stockcchargeAntihazard;
	[HideInInspector] public int stockchargeForcefield;
	
	// Powerup
	public bool isGhostMode;
	public bool isAirTank;
	public bool isMagnet;
	public bool isSupercharger;
	public bool isAntihazard;
	public bool isForcefield;
	
	// Powerup in hud
	[HideInInspector] public float timeghostmodeholder;
	[HideInInspector] public float timeairtankholder;
	[HideInInspector] public float timemagnetholder;
	[HideInInspector] public float timeforcefieldholder;
	[HideInInspector] public float timehardshellholder;
	[HideInInspector] public float timesuperchargerholder;
	[HideInInspector] public float timeantihazardholder;
	[HideInInspector] public int chargeSuperchargeholder;
	[HideInInspector] public int chargeAntihazardholder;
	[HideInInspector] public int chargeForcefieldholder;
	[HideInInspector] public int chargehardshell1holder;
	[HideInInspector] public int chargehardshell2holder;
	[HideInInspector] public int chargeVector1holder;
	[HideInInspector] public int chargeVector2holder;
	[HideInInspector] public bool activatehardshell;
	[HideInInspector] public bool activatesupercharge;
	
	/// <summary>
	/// Durations in units that Update takes away at 0.4 per second, so the air tank's 5 lasts 12.5
	/// seconds; ghost mode drains at 0.2, so its 4 lasts 20 seconds.
	/// </summary>
	private float timeairtank = 5f;
	private float timemagnet = 4.5f;
	private float timeforcefield = 4.5f;
	private float timehardshell = 2.5f;
	
	//powerup
	private float timeghostmode = 4f;
	private float timesupercharger = 4f;
	private float timeantihazard = 4.5f;
	
	// powerup charges
	private int chargeSupercharge = 1;
	private int chargeAntihazard = 1;
	private int chargeForcefield = 3;
	private int chargehardshell1 = 2;
	private int chargehardshell2 = 4;
	private int chargeVector1 = 1;
	private int chargeVector2 = 3;
		
	public bool isIncreaseUnderwater;
	public bool isImmuneUnderwater;
	public bool isImmuneSpiderWeb;
	public bool isImmuneSnakes;
	public bool isImmuneSnowstorm;
	public bool isImmuneSlide;
	public bool isImmuneSandstorm;
	public bool isImmuneCats;
	public bool isImmuneFlameburst;
	public bool isImmuneLava;
	// upgrades
	public bool isHardSkin1;
	public bool isHardSkin2;
	public bool isSmasher2;
	public bool islimitedvector1;
	public bool islimitedvector2;
	
	// special build
	public bool isSpecialTraps;
	public bool isSpecialGhost;
	public bool isSpecialTime;
	public bool isSpecialMagnet;
	public bool isSpecialVector;
		
	private GameObject fxforcefield;
	private GameObject fxhazard;
	private GameObject fxmagnet;
	private GameObject fxcharger;
	private GameObject fxairtank;
	
	private GameObject hitObj;
	
	void Start () 
	{		
		
		// Outside test mode, gives each sound its own AudioSource on the main camera so that
		// different clips can play together.
		if(!isTest){
			ChangedBaseTrail(Level.Manager.Player.Zone);
			audiosource = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			audiosource.clip = Game.Manager.PopSound;
				
			stretchsound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			stretchsound.clip = Game.Manager.StretchSound;
			stretchsound.volume = 0.4f;
			
			trajectorysound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			trajectorysound.clip = Game.Manager.trajectorySound;
			
			weesound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			weesound.clip = Game.Manager.WeeSound;
			
			bouncesound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			bouncesound.clip = Game.Manager.BounceSound;
			
			// Three death clips that SetDeathSound chooses between at random.
			deathsound = new AudioSource[3];
			deathsound[0] = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			deathsound[1] = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			deathsound[2] = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			deathsound[0].clip = Game.Manager.DeathSound[0];
			deathsound[1].clip = Game.Manager.DeathSound[1];
			deathsound[2].clip = Game.Manager.DeathSound[2];
			
			gameoversound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			gameoversound.clip = Game.Manager.GameOverSound;
			
			victorysound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			victorysound.clip = Game.Manager.VictorySound;
			
			snowlandsound = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			snowlandsound.clip = Game.Manager.snowlandingSound;
			
			Camera.main.gameObject.AddComponent("soundsystem");
		}else{
			// Test mode takes the forest trail directly and leaves Level.Manager alone.
			ChangedBaseTrail("Forest");
		}
		
		// The line has zero vertices, and so stays hidden, until a pull-side drag draws it.
		predictionLine = gameObject.AddComponent<LineRenderer>();
		predictionLine.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		predictionLine.SetColors(c1, c2);
		predictionLine.SetWidth(0.1f, 0.1f);
		predictionLine.SetVertexCount(0);
		
		// booleans
		isInit = true;
		isMoving = false;
		isDragged = false;
		isGrounded = false;
		isPanning = false;
		isReady = false;
		isSliding = false;
		isBouncing = false;
		isCollapse = false;
		isUnderWater = false;
		isDead = false;
		isHold = false;
		isOnBreakableWall = false;
		isSpring = false;
		isZooming = false;
		isZoomOut	= false;
		onTouching = false;
						
		camerarotation = Camera.main.transform.rotation;
		follow2D = Camera.main.GetComponent<SmoothFollow2D>();
		cameracontroller = Camera.main.GetComponent<CameraController>();
		if(ScootchObj != null) stretchScript = ScootchObj.GetComponent<MegaStretch>();
		if(ScootchObj != null) bendScript = ScootchObj.GetComponent<MegaBend>();
		// ScootchAnim has no null check, unlike ScootchObj, so animScript, phit and spherecollider
		// need it assigned.
		animScript = ScootchAnim.GetComponent<Animation>();
		phit = ScootchAnim.GetComponent<playerHit>();
		if(ScootchObj != null) meshrenderer = ScootchObj.GetComponent<SkinnedMeshRenderer>();
		spherecollider = ScootchAnim.GetComponent<SphereCollider>();
		selfcollider = GetComponent<SphereCollider>();
		
		// Shows the idle mesh and leaves Z rotation free so the airborne spin in Update can turn
		// the body.
		SetPlayerObj(true);
		FreezePlayerRotation(false);
		
		if(ScootchObj != null) stretchScript.from = stretchFrom;
		
		if(!isTest) Game.Manager.isHold = false;
		if(ScootchObj != null) stretchScript.amount = 0f;
		if(ScootchObj != null) bendScript.angle = 0f;
		
		countdeadtimer = 0f;
		vibratetimer = 0f;
		webcount = 0f;
		sleepTimer = 0f; 	
		
		// Loads the countdowns and charges from their configured values; RestartValue repeats this
		// list.
		timesuperchargerholder = timesupercharger;
		timeantihazardholder = timeantihazard;
		timeghostmodeholder = timeghostmode;
		timeairtankholder = timeairtank;
		timemagnetholder = timemagnet;
		timeforcefieldholder = timeforcefield;
		timehardshellholder = timehardshell;
		chargeSuperchargeholder = chargeSupercharge;
		chargeAntihazardholder = chargeAntihazard;
		chargeForcefieldholder = chargeForcefield;
		chargeVector1holder = chargeVector1;
		chargeVector2holder = chargeVector2;
		chargehardshell1holder = chargehardshell1;
		chargehardshell2holder = chargehardshell2;
		activatehardshell = false;
		activatesupercharge = false;
		
		ChangeTexture(BaseTexture);
		// OffEmitter hides the trail after 0.5 seconds; OnOffCollider turns on the ScootchAnim
		// sphere collider after 0.2 seconds.
		StartCoroutine(OffEmitter());
		StartCoroutine(OnOffCollider());
		
		if(!isTest) hud.Manager.SetPlayer(gameObject);
		// A child named Hit has to exist, because SetFX parents every power-up effect to it.
		hitObj = gameObject.transform.FindChild("Hit").gameObject;		
	}
	
	/// <summary>
	/// Puts the player back to its starting state for a retry. It reuses the audio sources and line
	/// made in Start, turns the root collider and gravity back on, and also clears isWhirlpool.
	/// SetUnderWater(false) at the end turns the normal trail on again until OffEmitter hides it.
	/// </summary>
	public void RestartValue(){
		
		selfcollider.enabled = true;
		gameObject.rigidbody.useGravity = true;
		
		isInit = true;
		isMoving = false;
		isDragged = false;
		isGrounded = false;
		isPanning = false;
		isReady = false;
		isSliding = false;
		isBouncing = false;
		isCollapse = false;
		isUnderWater = false;
		isDead = false;
		isHold = false;
		isOnBreakableWall = false;
		isSpring = false;
		isZooming = false;
		isZoomOut = false;
		isWhirlpool = false;
		onTouching = false;
		
		if(ScootchObj != null) stretchScript.from = stretchFrom;
		if(ScootchObj != null) stretchScript.amount = 0f;
		if(ScootchObj != null) bendScript.angle = 0f;
		countdeadtimer = 0f;
		vibratetimer = 0f;
		webcount = 0f;
		sleepTimer = 0f; 
		
		timesuperchargerholder = timesupercharger;
		timeantihazardholder = timeantihazard;
		timeghostmodeholder = timeghostmode;
		timeairtankholder = timeairtank;
		timemagnetholder = timemagnet;
		timeforcefieldholder = timeforcefield;
		timehardshellholder = timehardshell;
		chargeSuperchargeholder = chargeSupercharge;
		chargeAntihazardholder = chargeAntihazard;
		chargeForcefieldholder = chargeForcefield;
		chargeVector1holder = chargeVector1;
		chargeVector2holder = chargeVector2;
		chargehardshell1holder = chargehardshell1;
		chargehardshell2holder = chargehardshell2;
		activatehardshell = false;
		activatesupercharge = false;
		
		ChangeTexture(BaseTexture);
		StartCoroutine(OffEmitter());
		StartCoroutine(OnOffCollider());
		
		if(!isTest){
			Game.Manager.isHold = false;
			hud.Manager.SetPlayer(gameObject);
			hud.Manager.FocusPlayer();
		}
		SetUnderWater(false);
	}
	
	/// <summary>
	/// Any type other than "stop" plays a launch clip: the wee clip for stretch launches, the
	/// trajectory clip for compress launches. "stop" leaves every source as it is.
	/// </summary>
	public void StopFlightSound(string type, string nature){
		if(!isTest){
			if(type != "stop"){
				if(nature == "stretch"){
				    weesound.Play();
				}
				if(nature == "compress"){
				    trajectorysound.Play();
				}
			}
		}
		
	}
	
	private void SetPlatformSound(string type){
		if(type == "bounce"){
			if(!isTest){
			    bouncesound.Play();
			}
		}else if(type == "snow"){
			if(!isTest){
				snowlandsound.Play();
			}
		}
	}
	
	/// <summary>
	/// Random.Range with integer bounds excludes the maximum, so randomval is 0, 1 or 2, which fits
	/// the three-entry array; a clip that is still playing isn't restarted.
	/// </summary>
	private void SetDeathSound(){
		
		int randomval = Random.Range(0, 3);
		if(!isTest){
			if(!deathsound[randomval].isPlaying){
		        deathsound[randomval].Play();
			}
		}
	}
	
	public void StopBGMusic(){
		if(!isTest){
		    hud.Manager.audiosource.Stop();
		}
	}
	
	/// <summary>
	/// Any type other than "gameover" plays the victory clip.
	/// </summary>
	public void EndMusic(string type){
		if(type == "gameover"){
		    gameoversound.Play();
		}else{
			victorysound.Play();
		}
	}
		
	
	private void ChangedBaseTrail(string Zone){
		
		// Beach, Desert and Volcano share the dust trail.
		switch(Zone){
		case "Beach" :
			normaltrail = Instantiate (dusttrail, Vector3.zero, Quaternion.identity) as GameObject;
			break;
			
		case "Sea" :
			normaltrail = Instantiate (seatrail, Vector3.zero, Quaternion.identity) as GameObject;
			break;
			
		case "Forest" :
			normaltrail = Instantiate (foresttrail, Vector3.zero, Quaternion.identity) as GameObject;
			break;
			
		case "Desert" :
			normaltrail = Instantiate (dusttrail, Vector3.zero, Quaternion.identity) as GameObject;
			break;
			
		case "Snow" :
			normaltrail = Instantiate (snowtrail, Vector3.zero, Quaternion.identity) as GameObject;
			break;
			
		case "Volcano" :
			normaltrail = Instantiate (dusttrail, Vector3.zero, Quaternion.identity) as GameObject;
			break;
		}
		
		normaltrail.transform.parent = gameObject.transform;
		normaltrail.transform.localPosition = Vector3.zero;
	}

	void Update () 
	{	
		// This runs only while the game is neither over nor paused.
		if((!isGameOver("GameOver") && !isGameOver("Pause"))){
			// Short 0.2-unit rays go left, right, down and up. Because || stops at the first hit,
			// hit holds that direction's result. Touching a "Moving" object while grounded but not
			// flagged as moving clears isGrounded so the landing can run again.
			RaycastHit hit;
	    	if ((Physics.Raycast(transform.position, Vector3.left, out hit, 0.2f)) || (Physics.Raycast(transform.position, Vector3.right, out hit, 0.2f)) || (Physics.Raycast(transform.position, Vector3.down, out hit, 0.2f)) || (Physics.Raycast(transform.position, Vector3.up, out hit, 0.2f))) {
				if(hit.transform.name == "Moving" && !isMoving && isGrounded){
					isGrounded = false;
				}
	    	} 
		}
		
		// While the HUD scans, the rest of the frame is skipped, timers included, and panning is
		// flagged so the camera zooms back afterwards.
		if(!isTest){
			if(hud.Manager.isScanning){
		    	isPanning = true;
		    	return;
			}
			
			// Pausing during play cancels any stretch or bend in progress.
			if(Game.Manager.PauseGame && !Game.Manager.isGameOver){
				ReturnToNormal();
			}	
		}
		
		if(isDragged){
			
			// Holding a pull past 2.5 units raises vibratetimer by 0.5 per second, so after 2
			// seconds it caps at 1 and the mesh switches. Shorter pulls play the stretch sound
			// instead.
			if(Vector3.Magnitude(dir) > 2.5f){
				vibratetimer += Time.deltaTime * 0.5f;
				if(vibratetimer >= 1f){
					vibratetimer = 1f;
					SetPlayerObj(false);
				}else{
					if(animScript.enabled) animScript.CrossFade("steady", 0.01f);
				}
				
			}else{
				
				if(!isTest && !stretchsound.isPlaying){
					stretchsound.Play();
				}
				if(animScript.enabled) animScript.CrossFade("steady", 0.01f);
			}
			// The line is cleared every frame and redrawn only for pull-side aims (startAngle
			// under 90), so it disappears as soon as the aim crosses into a compress.
			if(enablePrediction){
				predictionLine.SetVertexCount(0);    
				bool gravityon = false;
				if(startAngle < 90f){
					velocity = dir * compressforce;
					gravityon = true;
					UpdatePredictionLine(gravityon);
				}
			}
			
		}
		// Each frame adds 0.3 plus the frame time; at 60 fps that is about 0.317, so going from
		// 4.5 to 6.5 takes about 7 frames before it snaps to CameraMax.
		if(isHold && !isZoomOut){
			if(Camera.main.orthographicSize < CameraMax){
				Camera.main.orthographicSize += Time.deltaTime + 0.3f;
			}else{
				Camera.main.orthographicSize = CameraMax;
			}
		}
		// Zooming out stops at Game.Manager.orthZoomMaxSize, or 9.8 in test mode; zooming in stops
		// at CameraMin. Either limit clears isZooming.
		if(isZoomOut){
			if(isZooming){
				if(!isTest){
					if(Camera.main.orthographicSize >= Game.Manager.orthZoomMaxSize){
						isZooming = false;
						Camera.main.orthographicSize = Game.Manager.orthZoomMaxSize;
					}else{
						Camera.main.orthographicSize += Time.deltaTime + 0.3f;
					}
				}else{
					if(Camera.main.orthographicSize >= 9.8f){
						isZooming = false;
						Camera.main.orthographicSize = 9.8f;
					}else{
						Camera.main.orthographicSize += Time.deltaTime + 0.3f;
					}
				}
			}
		}else{
			if(isZooming){
				if(Camera.main.orthographicSize <= CameraMin){
					isZooming = false;
					Camera.main.orthographicSize = CameraMin;
				}else{
					Camera.main.orthographicSize -= Time.deltaTime + 0.3f;
				}
			}
		}
		
		// After a scan or at level start, the camera shrinks back to CameraMin, faster on the
		// first pan. Reaching it ends both panning and the init state.
		if(!isDragged && isPanning && !isHold && !isZoomOut){
			if(isInit){
				Camera.main.orthographicSize -= Time.deltaTime + 0.3f;
			}else{
				Camera.main.orthographicSize -= Time.deltaTime + 0.2f;
			}
			
			if(Camera.main.orthographicSize <= CameraMin){
				Camera.main.orthographicSize = CameraMin;
				isPanning = false;
				isInit = false;
			}
			if(enablePrediction){
				predictionLine.SetVertexCount(0);
			}
		}
		
		if(!isDragged && !isGrounded && !isDead){
			// Near-horizontal launches (within 2 degrees of 0 or 180) skip the airborne spin; the
			// later blocks, including power-up timers, still run this frame.
			if(!((startAngle >= 0f && startAngle <= 2f) || (startAngle >= 178f && startAngle <= 180f))){
			    ReturnisTest();
				//animasi rotasi jika tidak sliding, dan tidak sedang pantulan spring
				if(!isSpring && !isSliding && !isBouncing && !isDead) transform.Rotate(Vector3.forward * 10f);
				
				if(enablePrediction){
					predictionLine.SetVertexCount(0);
				}
			}
		}
		
		if(isWhirlpool && !isDead){
			transform.Rotate(Vector3.forward * 20f);
		}

		if((!isGameOver("GameOver") && !isGameOver("Pause"))){
			// When sleepTimer reaches 2 it resets and the sleep texture sets isSleeping, which
			// stops the count until a later ChangeTexture clears it.
			if(!isDragged && isGrounded && !isSleeping && !isDead){
				sleepTimer += Time.deltaTime * 0.1f;
				if(sleepTimer >= 2f){
					sleepTimer = 0f;
					ChangeTexture(ZzzTexture);
				}
			}
		}
		
		
		
		if((!isGameOver("GameOver") && !isGameOver("Pause"))){
			if(isGrounded && !isDead){
			    if(webcount > 0f){
				    webcount -= Time.deltaTime;
				    if(webcount <= 0f){
						webcount = 0f;
				    }
				}
			}
		}
		
		if(!isTest){
			// Checking !isDead makes oxygen loss trigger PlayerDead once; PlayerDead runs before
			// isDead is set, so it plays the death sound.
			if(hud.Manager.NoOxygen == true && !isDead){
				PlayerDead();
				isDead = true;
			}
		}
		
		// At 0.2 per second the holder blinks on the HUD during its last 0.5 units (2.5 seconds).
		// On expiry the indicator turns off and the holder refills for the next pickup.
		if(isGhostMode && !isDead){
			ReturnisTest();
			timeghostmodeholder -= Time.deltaTime * 0.2f;
			if(timeghostmodeholder <= 0.5 && timeghostmodeholder > 0){
				if(!isTest) hud.Manager.SetBlinkingGhostmode(true);
			}
			if(timeghostmodeholder <= 0f){
				isGhostMode = false;
				if(!isTest) hud.Manager.RefreshIndicatorGrid("ghost", isGhostMode);
				if(!isTest) hud.Manager.SetBlinkingGhostmode(false);
				timeghostmodeholder = timeghostmode;
			}
		}
		
		// The air tank drains at 0.4 per second (5 units, 12.5 seconds), blinks for its last 1.25
		// seconds, then hides its effect.
		if(isAirTank && !isDead){
			ReturnisTest();
			timeairtankholder -= Time.deltaTime * 0.4f;
			if(timeairtankholder <= 0.5 && timeairtankholder > 0){
				if(!isTest) hud.Manager.SetBlinkingAirtank(true);
			}
			if(timeairtankholder <= 0f){
				isAirTank = false;
				if(!isTest) hud.Manager.RefreshIndicatorGrid("airtank", isAirTank);
				if(!isTest) hud.Manager.SetBlinkingAirtank(false);
				timeairtankholder = timeairtank;
				if(fxairtank){
					fxairtank.SetActive(false);
				}
			}
		}
		
		// The magnet lasts 4.5 / 0.4 = 11.25 seconds on the same blink-then-hide pattern.
		if(isMagnet && !isDead){
			ReturnisTest();
			timemagnetholder -= Time.deltaTime * 0.4f;
			if(timemagnetholder <= 0.5 && timemagnetholder > 0){
				if(!isTest) hud.Manager.SetBlinkingMagnet(true);
			}
			if(timemagnetholder <= 0f){
				isMagnet = false;
				if(!isTest) hud.Manager.RefreshIndicatorGrid("magnet", isMagnet);
				if(!isTest) hud.Manager.SetBlinkingMagnet(false);
				timemagnetholder = timemagnet;
				if(fxmagnet){
					fxmagnet.SetActive(false);
				}
			}
		}
		
		// Counts down only while charges remain and blinks only on the last charge. On expiry
		// pwrupForcefield uses a charge and clears isForcefield, so each charge needs a new
		// activation.
		if(isForcefield && !isDead){
			ReturnisTest();
			if(chargeForcefieldholder > 0){
				timeforcefieldholder -= Time.deltaTime * 0.4f;
				if(chargeForcefieldholder == 1){
				    if(timeforcefieldholder <=0.5 && timeforcefieldholder > 0){
					    if(!isTest) hud.Manager.SetBlinkingForcefield(true);
				    }
				}
				if(timeforcefieldholder <= 0f){
					pwrupForcefield();
					if(!isTest) hud.Manager.SetBlinkingForcefield(false);
					timeforcefieldholder = timeforcefield;
				}
			}
			
		}
		
		// Same pattern as the forcefield, with pwrupAntihazard using a charge on expiry.
		if(isAntihazard && !isDead){
			ReturnisTest();
			if(chargeAntihazardholder > 0){
			    timeantihazardholder -= Time.deltaTime * 0.4f;
				if(chargeAntihazardholder == 1){
				    if(timeantihazardholder <= 0.5 && timeantihazardholder > 0){
					    if(!isTest) hud.Manager.SetBlinkingAntihazard(true);
				    }
				}
				if(timeantihazardholder <= 0f){
					pwrupAntihazard();
					if(!isTest) hud.Manager.SetBlinkingAntihazard(false);
					timeantihazardholder = timeantihazard;
				}
			}
		}
		
		// Runs only after activatehardshell is set from outside. 2.5 units at 0.4 per second is
		// 6.25 seconds, after which abilitiesHardshell uses a charge and clears activatehardshell.
		// Both skins share timehardshellholder.
		if(isHardSkin1 && activatehardshell && !isDead && chargehardshell1holder > 0){
			ReturnisTest();
			if(chargehardshell1holder > 0){
			    timehardshellholder -= Time.deltaTime * 0.4f;
			    
			    if(timehardshellholder <= 0f){
				    timehardshellholder = timehardshell;
				    abilitiesHardshell(1);
			    }
			}
		}
		
		if(isHardSkin2 && activatehardshell && !isDead && chargehardshell2holder > 0){
			ReturnisTest();
			if(chargehardshell2holder > 0){
			    timehardshellholder -= Time.deltaTime * 0.4f;
			    if(timehardshellholder <= 0f){
				    timehardshellholder = timehardshell;
				    abilitiesHardshell(2);
			    }
			}
		}
	}
	
	void ReturnisTest(){
		if(!isTest){
			if(Game.Manager.isGameOver){
			    return;
			}		
			if(Game.Manager.PauseGame){
			    return;	
			}		
			if(hud.Manager.isScanning){
				return;
			}
			if(hud.Manager.isTutorial){
			    return;
			}
		}
	}
	
	/// <summary>
	/// Any vectornum other than 1 uses the second counter; both stop at zero.
	/// </summary>
	public void SetVectorLimited(int vectornum){
		if(vectornum == 1){
			chargeVector1holder -= 1;
			if(chargeVector1holder <= 0) chargeVector1holder = 0;
		}else{
			chargeVector2holder -= 1;
			if(chargeVector2holder <= 0) chargeVector2holder = 0;
		}
	}
	
	/// <summary>
	/// Each call uses a charge. When none remain, the power-up ends and its effect hides; only
	/// RestartValue refills the count.
	/// </summary>
	public void pwrupSupercharger(){
		if(isSupercharger && !isDead){
			chargeSuperchargeholder -= 1;
			if(chargeSuperchargeholder <= 0){
			    isSupercharger = false;	
			    if(!isTest) hud.Manager.RefreshIndicatorGrid("supercharger", isSupercharger);
			    fxcharger.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Each call ends the power-up at once and uses a charge. With the default of 1, the counter
	/// reaches 0 and refills on every use.
	/// </summary>
	public void pwrupAntihazard(){
		chargeAntihazardholder -= 1;
		isAntihazard = false;
		fxhazard.SetActive(false);
		if(!isTest) hud.Manager.RefreshIndicatorGrid("antihazard", isAntihazard);
		if(chargeAntihazardholder <= 0){
			//resetting the charge counter
			chargeAntihazardholder = chargeAntihazard;
		}
	}
	
	/// <summary>
	/// With the default of 3, counts go 3, 2, 1, then 0, which refills to 3.
	/// </summary>
	public void pwrupForcefield(){
		chargeForcefieldholder -= 1;
		isForcefield = false;
		fxforcefield.SetActive(false);
		if(!isTest) hud.Manager.RefreshIndicatorGrid("forcefield", isForcefield);
		if(chargeForcefieldholder <= 0){
			//resetting the charge counter
			chargeForcefieldholder = chargeForcefield;
		}
	}
	
	/// <summary>
	/// Clears activatehardshell whatever the skin, so the timer in Update stops until it is set
	/// again; any skinnum other than 1 uses the second counter.
	/// </summary>
	public void abilitiesHardshell(int skinnum){
		activatehardshell = false;
		if(skinnum == 1){
			if(isHardSkin1 && !isDead){
			    chargehardshell1holder -= 1;
				if(chargehardshell1holder <= 0)	chargehardshell1holder = 0;
			}
		}else{
			if(isHardSkin2 && !isDead){
				chargehardshell2holder -= 1;
				if(chargehardshell2holder <= 0)	chargehardshell2holder = 0;
			}
		}
	}
	
	/// <summary>
	/// Fills up to 180 points along the arc and raycasts from each point to the next within
	/// layermask. At the first hit the line is cut at that step, so the arc stops at the obstacle;
	/// step 0 is the player's own position.
	/// </summary>
	private void UpdatePredictionLine(bool isgravityon){
 		predictionLine.SetVertexCount (180);
		Vector3 previousPrediction = transform.position;
		for (int i = 0; i < 180; i++) {
			
			Vector3 gravity = Physics.gravity;
			Vector3 trajectoryPoint = GetTrajectoryPoint (transform.position, velocity, i, 1f, gravity);
			
			trajectoryPoint.z = 0;
			Vector3 predictionVector = trajectoryPoint - previousPrediction;
			predictionVector.z = 0;
			predictionVector.Normalize ();
			float predictionDistance = Vector3.Distance(trajectoryPoint, previousPrediction);
			RaycastHit hit;
			hit = new RaycastHit();
            if (Physics.Raycast (previousPrediction, predictionVector, out hit, predictionDistance, layermask)) {
				
            	predictionLine.SetPosition (i, hit.point);
                predictionLine.SetVertexCount (i);
                break;
            }
       		previousPrediction = trajectoryPoint;
            predictionLine.SetPosition (i, trajectoryPoint);
        }
	}
	
	/// <summary>
	/// Closed form for n physics steps in which gravity is added to velocity before velocity moves
	/// the position: p = p0 + n·v·dt + g·dt²·n(n+1)/2. With dt 0.02, step 50 (one second) gives p0
	/// + v + 0.51·g.
	/// </summary>
	private Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float timestep, float lob, Vector3 gravity){
	    float realTimestep = Time.fixedDeltaTime;

	    Vector3 stepVelocity = initialVelocity * realTimestep;
	    Vector3 stepGravity = gravity * realTimestep * realTimestep;

	    Vector3 result = startingPosition + timestep * stepVelocity + (timestep * timestep + timestep) * stepGravity / 2f;
	    return result;
	}
	
	/// <summary>
	/// Any type other than "GameOver" reads the pause flag; test mode always reports false.
	/// </summary>
	private bool isGameOver(string type){
		if(!isTest){
		    if(type == "GameOver"){
			   return Game.Manager.isGameOver;
		    }else{
		        return Game.Manager.PauseGame;
		    }
		}else{
			return false;
		}
	}
	
	void FixedUpdate () 
	{
		
		// During the landing settle, each physics step holds the body still with gravity off and
		// advances BounceAnim. Once BounceAnim sets isReady this stops.
		if(isGrounded && !isBouncing && !isReady && !isDead){
			gameObject.rigidbody.velocity = Vector3.zero;
			gameObject.rigidbody.useGravity = false;
			BounceAnim();
		}
		
		// Death motion: still for 0.5 seconds, rising at 10 units per second until 0.7 seconds
		// (about 2 units), then falling at 20 units per second. The follow camera is off, so the
		// body leaves the view; PlayerDead set transform.up to world up, so Translate moves
		// vertically.
		if(isDead){
			
			follow2D.enabled = false;
			
			countdeadtimer += Time.deltaTime;
			if(countdeadtimer < 0.5f){
				
				gameObject.rigidbody.velocity = Vector3.zero;
				gameObject.rigidbody.useGravity = false;
				
			}else if(countdeadtimer >= 0.5f && countdeadtimer < 0.7f){
				
				gameObject.rigidbody.velocity = Vector3.zero;
				gameObject.rigidbody.useGravity = false;
				transform.Translate((Vector3.up * (Time.deltaTime * 10f)));
				
			}else{
		        
				gameObject.rigidbody.useGravity = false;
				transform.Translate((-Vector3.up * (Time.deltaTime * 20f)));
			}
			
			if(!isTest) hud.Manager.SetOxygenPanel(false);
		}
	}
	
	/// <summary>
	/// Landing: stops motion, freezes all rotation, puts the body at the contact point on the z = 0
	/// plane, aligns it to the normal, and releases the hold.
	/// </summary>
	void SetPlayerProperties(ContactPoint contact){
		
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
		gameObject.rigidbody.drag = 0f;	
			
		FreezePlayerRotation(true);
		       
		Vector3 tempPos = contact.point;
		tempPos.z = 0;
		gameObject.transform.position = tempPos;
			
		PlayerOrientation(contact);
		StartCoroutine(OffEmitter());
			
		isHold = false;
		if(!isTest) Game.Manager.isHold = false;
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		// A spring doesn't land the player; it only clears drag and gravity and flags isSpring,
		// which stops the airborne spin.
		if(collisionInfo.collider.name == "Spring" && !isDragged && !isGrounded && !isDead){
			// Each branch loops over every contact, so when a landing branch has several contacts,
			// the last one sets the final position and orientation.
			foreach(ContactPoint contact in collisionInfo.contacts) {
				
				sleepTimer = 0f; 
				isGrounded = false;
			  	isSliding = false;
			  	isBouncing = false;
			  	isReady = false;
			  	isOnBreakableWall = false;
				isSpring = true;
				
				gameObject.rigidbody.useGravity = false;
				gameObject.rigidbody.drag = 0f;
				StopFlightSound("stop", "stretch");
			}
		}
		
		if(collisionInfo.collider.name == "SpiderBlock" && !isDragged && !isGrounded && !isDead){
			foreach(ContactPoint contact in collisionInfo.contacts) {
				
				sleepTimer = 0f; 
				isGrounded = true;
			  	isSliding = false;
			  	isBouncing = false;
			  	isReady = false;
			  	isOnBreakableWall = false;
			  	isSpring = false;
				isMoving = false;
				isCollapse = false;
				
				SetPlayerProperties(contact);
				gameObject.rigidbody.useGravity = false;
				gameObject.rigidbody.drag = 0f;
				// Web time is 2 seconds, and it runs down only while grounded.
				if(!isImmuneSpiderWeb){
					webcount = 2f;
				}
				StopFlightSound("stop", "stretch");
			}
		}
		
		
		// Lava is handled only when immune. The player then lands and is parented to it, so it
		// moves with that object.
		if(collisionInfo.collider.name == "WaterLava" && !isDragged && !isGrounded && !isDead && isImmuneLava){
			foreach(ContactPoint contact in collisionInfo.contacts) {
				
				sleepTimer = 0f; 
				isGrounded = true;
			  	isSliding = false;
			  	isBouncing = false;
			  	isReady = false;
			  	isOnBreakableWall = false;
			  	isSpring = false;
				isMoving = false;
				isCollapse = false;
				
				SetPlayerProperties(contact);
				
				gameObject.transform.parent = collisionInfo.collider.gameObject.transform;
				
				StopFlightSound("stop", "stretch");
				
			}
		}
		
		if(collisionInfo.collider.name == "Breakable" && !isDragged && !isGrounded && !isDead){
			foreach(ContactPoint contact in collisionInfo.contacts) {
				
				// The empty branch is the pass-through case described at BreakableEnable; every
				// other hit lands and marks the breakable wall.
				if(BreakableEnable && isOnBreakableWall == false && startAngle >= 90) {
				}else{
					
					sleepTimer = 0f; 
					isGrounded = true;
				  	isSliding = false;
				  	isBouncing = false;
				  	isReady = false;
				  	isOnBreakableWall = true;
					isSpring = false;
					
			        SetPlayerProperties(contact);
				}
				isSpring = false;
				StopFlightSound("stop", "stretch");
				
			}
		}
		
		
		// && binds tighter than ||, so isImmuneSlide applies only to Ice. Immune players land on
		// ice as ground, and the other names land without that condition.
		if(collisionInfo.collider.name == NormalBaseName || collisionInfo.collider.name == "Corner" || collisionInfo.collider.name == "Moving" || collisionInfo.collider.name == "Collapsing" || 
			collisionInfo.collider.name == "Rotating" || collisionInfo.collider.name == "Ice" && isImmuneSlide){
			if(!isDragged && !isGrounded && !isDead){
				foreach(ContactPoint contact in collisionInfo.contacts) {
					
					// In the Snow zone every ground landing except Collapsing plays the snow
					// sound.
					if(collisionInfo.collider.name != "Collapsing"){
						if(!isTest){
							if(Level.Manager.Player.Zone == "Snow") SetPlatformSound("snow");
						}
					}
					
					sleepTimer = 0f; 
					isGrounded = true;
				  	isSliding = false;
				  	isBouncing = false;
				  	isReady = false;
				  	isOnBreakableWall = false;
					isSpring = false;
					
					onRotating = false;
					isMoving = false;
					isCollapse = false;
					
					// Moving, Rotating and Collapsing surfaces parent the player so it rides them;
					// OnCollisionExit or a launch unparents it.
					if(collisionInfo.collider.name == "Moving" || collisionInfo.collider.name == "Collapsing" || collisionInfo.collider.name == "Rotating"){
						if(collisionInfo.collider.name == "Moving"){
							isMoving = true;
							follow2D.enabled = false;
						    follow2D.enabled = true;
						}else if(collisionInfo.collider.name == "Rotating"){
							onRotating = true;
						}else{
							isCollapse = true;
						}
						gameObject.transform.parent = collisionInfo.collider.gameObject.transform;
					}
					
					SetPlayerProperties(contact);
					StopFlightSound("stop", "stretch");
				}
			}
		}
		
		// Bounce pads have no contact loop; BounceProperties reads the first contact only.
		if(collisionInfo.collider.name == "Bounce" && !isDragged && !isGrounded && !isDead){
			
			BounceProperties(collisionInfo);
			
		}
		
		// Reached only without slide immunity, because the immune branch above already set
		// isGrounded. The player slides under gravity and isReady is set at once, so it can be
		// dragged mid-slide.
		if(collisionInfo.collider.name == "Ice" && !isDragged && !isGrounded && !isDead)
		{
			foreach(ContactPoint contact in collisionInfo.contacts) {
				
				sleepTimer = 0f; 
				isBouncing = false;
				isMoving = false;
				isCollapse = false;
				isOnBreakableWall = false;
			  	isSpring = false;
				onRotating = false;
				
			  	isSliding = true;
			    isReady = true;
				
			    gameObject.rigidbody.useGravity = true;
			    SetPlayerObj(true);
			    PlayerOrientation(contact);
				
				// The drag depends on the exact Z angle after aligning to the surface: 0.2 on flat
				// ice, slideDrag on any slope.
				if(gameObject.transform.eulerAngles.z == 0f){
			        gameObject.rigidbody.drag = 0.2f;
				}else{
					gameObject.rigidbody.drag = slideDrag;
				}
				
			    isHold = false;
				if(!isTest) Game.Manager.isHold = false;
				StartCoroutine(OffEmitter());
				
				StopFlightSound("stop", "stretch");
			}
		}
	}
	
	void OnCollisionExit(Collision collisionInfo){
		// Leaving ice only restores free fall when not slide-immune; immune players landed on it
		// as ground instead. An exit may carry no contact points, so none are read here.
		if(collisionInfo.gameObject.name == "Ice" && !isImmuneSlide && isSliding && !isDead){
			gameObject.rigidbody.drag = 0f;
			gameObject.rigidbody.useGravity = true;
			isSliding = false;
		}else if(collisionInfo.gameObject.name == "Moving" && isMoving && !isDead){
			// Leaving a moving platform restores gravity and drops the parent; the Bouncing and
			// Rotating exits only drop the parent and their flag.
			gameObject.rigidbody.useGravity = true;
			transform.parent = null;
			isMoving = false;
		}else if(collisionInfo.gameObject.name == "Bouncing" && isBouncing && !isDead){
			transform.parent = null;
			isBouncing = false;
		}else if(collisionInfo.gameObject.name == "Rotating" && (onRotating == true) && !isDead){
			transform.parent = null;
			onRotating = false;
		}
	}
	
	void OnCollisionStay(Collision collisionInfo){
		
		// Realigns to resting surfaces each physics step, but only before isReady is set, which
		// means only during the settle.
		if(collisionInfo.gameObject.name == NormalBaseName || collisionInfo.gameObject.name == "Corner" || collisionInfo.collider.name == "Moving" || 
			(collisionInfo.collider.name == "Collapsing" && isCollapse) || collisionInfo.collider.name == "SpiderBlock" || collisionInfo.collider.name == "Rotating" || collisionInfo.collider.name == "Ice" && isImmuneSlide){
			if(!isHold && !isDragged && !isReady  && !isDead){
				foreach(ContactPoint contact in collisionInfo.contacts) {
					PlayerOrientation(contact);
				}
			}
		}
		if(collisionInfo.collider.name == "WaterLava" && !isHold && !isDragged && !isReady && !isDead && isImmuneLava){
			foreach(ContactPoint contact in collisionInfo.contacts) {
				PlayerOrientation(contact);
			}
		}
		// Non-immune ice realigns on every step, whatever the hold or ready state, so the body
		// follows the slope while sliding.
		if((collisionInfo.collider.name == "Ice" && !isImmuneSlide) && !isDead){
			foreach(ContactPoint contact in collisionInfo.contacts) {
				PlayerOrientation(contact);
			}
		}
		if((collisionInfo.collider.name == "Bouncing" && !isBouncing)  && !isDead){
			foreach(ContactPoint contact in collisionInfo.contacts) {
				isBouncing = true;
				PlayerOrientation(contact);	
			}
		}
	}
	
	/// <summary>
	/// Reflects the incoming velocity about the contact normal, then adds 11 units per second along
	/// the normal (25 with isSmasher2). Falling at (0, -8) onto a flat pad gives (0, 8) + (0, 11) =
	/// (0, 19). dir is set to match, clamped to 5.5, as if aimed by a drag.
	/// </summary>
	void BounceProperties(Collision collisionInfo){
		ContactPoint contact = collisionInfo.contacts[0];
		
		sleepTimer = 0f; 
		isSliding = false;
		isMoving = false;
		isCollapse = false;
		isOnBreakableWall = false;
		isSpring = false;
		onRotating = false;
		
		
		SetPlayerObj(true);
        gameObject.rigidbody.useGravity = false;
		gameObject.rigidbody.drag = 0f;
        isHold = false;
		if(!isTest) Game.Manager.isHold = false;
		
        // new bouncing
		Vector3 refReflectVelocity = Vector3.Reflect(gameObject.rigidbody.velocity, contact.normal);	
		int startNumber = 11;
		if(isSmasher2){
			
		    startNumber = 25;
		}else{
			startNumber = 11;
		}
		
		velocity = refReflectVelocity + contact.normal * startNumber;
		gameObject.rigidbody.velocity = velocity;
		dir = Vector3.ClampMagnitude(-velocity, 5.5f);
		PlayerOrientation(contact);
		StopFlightSound("stop", "stretch");
		SetPlatformSound("bounce");
	}
	
	void OnParticleCollision(GameObject other) {
    }
	
	/// <summary>
	/// Turning up toward the normal can leave a Y rotation, which would turn the body out of the 2D
	/// plane; zeroing Y keeps it facing the camera.
	/// </summary>
	public void PlayerOrientation(ContactPoint contact){
		transform.up = contact.normal;
		
		if(transform.eulerAngles.y != 0f){
			Vector3 tempOrient = transform.eulerAngles;
			tempOrient.y = 0f;
			transform.eulerAngles = tempOrient;
		}
	}
	
	// Unity sends these while the pointer presses the player: pulling back aims the launch the other way, as a
	// slingshot. The pull is how far the pointer has moved on screen since the press, so a moving camera doesn't
	// aim it. Only a ready, living player in play can be dragged.
	void OnMouseDown(){
		if(!isReady || isDead) return;
		if(!isTest && (Game.Manager.PauseGame || Game.Manager.isGameOver || hud.Manager.isTutorial || hud.Manager.isScanning || Game.Manager.isSeen)) return;
		
		isDragged = true;
		isHold = true;
		if(!isTest) Game.Manager.isHold = true;
		dir = Vector3.zero;
		// Stored in pixels so OnMouseDrag can convert it again each frame.
		startPoint = Input.mousePosition;
	}
	
	void OnMouseDrag(){
		if(!isDragged) return;
		
		pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Press point minus current point, so dragging down-left aims up-right.
		dir = Camera.main.ScreenToWorldPoint(startPoint) - pos;
		dir.z = 0f;
		dir = Vector3.ClampMagnitude(dir, 5.5f);
		// Below 90 degrees from the surface normal the launch leaves the surface; at 90 or more it goes along or
		// into it.
		startAngle = Vector3.Angle(transform.up, dir);
		// Degrees between the body's right axis and the aim, 0 to 180; PullMe and CompressMe turn
		// it into a bend angle.
		orientationAngle = Vector3.Angle(transform.right, dir);
		if(startAngle < 90f){
			PullMe();
		}else{
			CompressMe();
		}
	}
	
	void OnMouseUp(){
		if(!isDragged) return;
		
		isDragged = false;
		// A release with no movement cancels without a launch. Otherwise clearing the parent lets
		// the player leave moving platforms, and unfreezing Z rotation allows the airborne spin.
		if(dir != Vector3.zero){
			vel = dir * compressforce;
			gameObject.rigidbody.useGravity = true;
			FreezePlayerRotation(false);
			transform.parent = null;
			isGrounded = false;
			isReady = false;
			isSliding = false;
			gameObject.rigidbody.velocity = vel;
			
			if(startAngle < 90f){
				StopFlightSound("launch", "stretch");
			}else{
				StopFlightSound("launch", "compress");
			}
			ReturnToNormal();
			if(!isTest) hud.Manager.CountMoves();
		}else{
			isHold = false;
			if(!isTest) Game.Manager.isHold = false;
		}
	}
	
	/// <summary>
	/// Stretch amount follows the previous frame's drag length, limited to 0 to 2.5. The bend is
	/// orientationAngle minus 90, so an aim at 60° bends -30 and at 120° bends 30.
	/// </summary>
	public void PullMe(){
		if(ScootchObj != null) stretchScript.from = stretchFrom;
		
		SetPlayerObj(false);
		if (Vector3.Magnitude(dir) > 2.5f) {
				
			mydir = 2.5f;
			if(ScootchObj != null) stretchScript.amount = 2.5f;
		} else {
			
			vibratetimer = 0f;
			if(ScootchObj != null){
			    stretchScript.amount = mydir;
				if(stretchScript.amount <= 0f){
					stretchScript.amount = 0f;
				}
			}
			mydir = Vector3.Magnitude (dir);
			
		}	    
		if(ScootchObj != null){
		    if(orientationAngle < 90f){
		        bendScript.angle = -(90f - orientationAngle); 
		    }else{
			    bendScript.angle = orientationAngle - 90f;
		    }
		    if(bendScript.angle >= 110f){
		        bendScript.angle = 110f;
		    }else if(bendScript.angle <= -110){
			    bendScript.angle = -110f;
		    }
		}
	}
	
	/// <summary>
	/// The same shape as PullMe with negative stretch amounts and the bend sign flipped, so 60°
	/// bends +30.
	/// </summary>
	public void CompressMe(){
		
		if(ScootchObj != null) stretchScript.from = compressFrom;

		vibratetimer = 0f;
		SetPlayerObj(false);
		
		if (Vector3.Magnitude(dir) > 2.5f) {
			mydir = 2.5f;
		    if(ScootchObj != null) stretchScript.amount = -2.5f;
					
		} else {
			
			if(ScootchObj != null){
			    // While the drag grows, the amount may go no lower than -2.5; while it shrinks, no
			    // higher than 0.
			    if(mydir < Vector3.Magnitude(dir)){
			        stretchScript.amount = -mydir;
					if(stretchScript.amount <= -2.5f){
					    stretchScript.amount = -2.5f;
				    }
				    
			    }else{
			    	stretchScript.amount = -mydir;
					if(stretchScript.amount >= 0f){
						stretchScript.amount = 0f;
					}
			    }
			}
			mydir = Vector3.Magnitude(dir);
			
		}	
		
		if(ScootchObj != null){
		    if(orientationAngle < 90f){
		        bendScript.angle = 90f - orientationAngle; 
		    }else{
			    bendScript.angle = -(orientationAngle - 90f);
		    }
		    if(bendScript.angle >= 110f){
		        bendScript.angle = 110f;
		    }else if(bendScript.angle <= -110){
			    bendScript.angle = -110f;
		    }
		}
		
	}
	
	/// <summary>
	/// An orientationAngle of 90 means no bend, matching the zeroed stretch and bend.
	/// </summary>
	public void ReturnToNormal(){
		orientationAngle = 90;
		mydir = 0;
		vibratetimer = 0f;
		
		if(ScootchObj != null){
		    if(stretchScript) stretchScript.amount = 0f;
		    if(bendScript) bendScript.angle = 0f;
		}
	}
	
	/// <summary>
	/// true shows the meshAnim objects and hides ScootchObj with the idle animation; false does the
	/// reverse with the stretch animation. Either way the base texture comes back, which ends
	/// sleep.
	/// </summary>
	public void SetPlayerObj(bool notInvi){
		if(meshAnim.Length > 0){
			for(int i=0; i<meshAnim.Length; i++){
				meshAnim[i].SetActiveRecursively(notInvi);
				
			}
		}
		
		if(notInvi){
			if(meshAnim.Length > 0) ScootchObj.SetActiveRecursively(false);
			if(animScript.enabled) animScript.CrossFade("idle", 0.2f);
		}else{
			if(meshAnim.Length > 0) ScootchObj.SetActiveRecursively(true);
			if(animScript.enabled) animScript.CrossFade("stretch", 0.2f);
		}
		
		ChangeTexture(BaseTexture);
	}
	
	public void BounceAnim(){
		// In FixedUpdate, deltaTime is the fixed step; at 0.02 each call adds 0.12, so the settle
		// ends on the 9th step (1.08), by which point the stretch has gone down to about -0.9.
		countBouncy += Time.deltaTime + 0.1f;
		if(ScootchObj != null) stretchScript.amount -= 0.1f;
		if(countBouncy >= 1f){
			countBouncy = 0f;
			if(ScootchObj != null) stretchScript.amount = 0f;
			isReady = true;
			SetPlayerObj(true);
		}
	}
	
	public void FreezePlayerRotation(bool isFreezeRot){
		// Z position is always frozen to keep the body in the plane; Z rotation is frozen only
		// while landed.
		if(!isFreezeRot){
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		}else{
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
		}
	}
	
	public void ChangeTexture(Texture pTexture){
		// sharedMaterial changes the material asset itself, so every renderer using it shows the
		// new texture.
		if(meshrenderer != null) meshrenderer.sharedMaterial.mainTexture = pTexture;
		
		// ZzzObj is hidden on every call and shown again only for the sleep texture, which is also
		// the only case that sets isSleeping.
		ZzzObj.SetActive(false);
		if(pTexture == ZzzTexture){
			if(animScript.enabled) animScript.CrossFade("fullsleep", 0.2f);
			ZzzObj.SetActive(true);
			isSleeping = true;
		}else{
			isSleeping = false;
		}
	}
	
	public void PlayerDead(){
		
		isDragged = false;
		isHold = false;
		ReturnToNormal();
		
		follow2D.enabled = false;
		gameObject.transform.parent = null;
		
		// The sound plays only when not already marked dead, so a second PlayerDead is silent here.
		if(!isDead){
		   SetDeathSound();
		}
		StopBGMusic();
		
		transform.up = Vector3.up;
		transform.parent = null;
		predictionLine.SetVertexCount(0);
		
		
		// With the parent just cleared, the local position is the world position. The camera moves
		// to the player's x and y at z -10, and the player to z -8.
		Vector3 temPPos = transform.localPosition;
		temPPos.z = -10f;
		Camera.main.gameObject.transform.position = temPPos;
		temPPos.z = -8f;
		
		transform.localPosition = temPPos;
		
		// The ghost rises 2.5 units over 8.2 seconds. The game-over steps below run only with the
		// first ghost, and the failure panel appears 2 seconds later.
		if(!playerghost){
			playerghost = Instantiate(ghostObj, transform.localPosition, Quaternion.identity) as GameObject;
			Vector3 temPPos2 = playerghost.transform.localPosition;
			temPPos2.z = -8f;
			playerghost.transform.localPosition = temPPos2;
			
			Vector3 temPPos3 = playerghost.transform.localPosition;
			temPPos3.y = temPPos3.y + 2.5f;	
					
			TweenPosition.Begin(playerghost, 8.2f, temPPos3);	
			if(animScript.enabled) animScript.CrossFade("death", 0.2f);
			isDead = true;
			ChangeTexture(DeathTexture);
			OffAllTrail();
			
			if(!isTest){
				hud.Manager.hidingsomeUI(false);
				Game.Manager.isGameOver = true;
				StartCoroutine(SetFailedPanel());
				FlurryList.TimesDiedInLevel(Level.Manager.Player.Zone, Level.Manager.Player.levelName);
			}
		}
	}
	
	IEnumerator SetFailedPanel(){
		yield return new WaitForSeconds(2f);
		hud.Manager.SetFailedPanel();
		EndMusic("gameover");
	}
	
	
	/// <summary>
	/// Hides the trail after 0.5 seconds unless the player is dead or underwater by then.
	/// </summary>
	IEnumerator OffEmitter(){
		yield return new WaitForSeconds(0.5f);
	    if(!isDead && !isUnderWater){
			if(normaltrail){
				normaltrail.SetActive(false);
			}
	    }
	}
	
	IEnumerator OnOffCollider(){
		yield return new WaitForSeconds(0.2f);
		spherecollider.enabled = true;
	}
	
	/// <summary>
	/// Ignored once dead. The water trail and normal trail alternate, and the oxygen panel follows
	/// the same flag.
	/// </summary>
	public void SetUnderWater(bool isShow){
		if(!isDead){
			
		    isUnderWater = isShow;
		
		    if(watertrail){
			    watertrail.SetActive(isShow);
		    }
			
		    if(isUnderWater){
				if(normaltrail){
					normaltrail.SetActive(false);
				}
		    }else{
				if(normaltrail){
					normaltrail.SetActive(true);
				}
		    }
		    hud.Manager.SetOxygenPanel(isShow);
		}
	}
	
	public void OffAllTrail(){
		if(normaltrail){
			normaltrail.SetActive(false);
		}
		
		if(watertrail){
			watertrail.SetActive(false);
		}
	}
	
	/// <summary>
	/// Turns the Breakable pass-through at OnCollisionEnter back on.
	/// </summary>
	void TurnBreakableOn(){
		BreakableEnable = true;
	}
	
	/// <summary>
	/// Each effect is made once from a HUD prefab, parented to the Hit child 0.2 units up, and
	/// later calls only reactivate it. "magnet" and "goomagnet" share one effect, and "ghostmode"
	/// has none.
	/// </summary>
	public void SetFX(string fxtype){
		switch(fxtype){
		case "airtank":
			if(!fxairtank){
				fxairtank = Instantiate(hud.Manager.prefabairtank, Vector3.zero, Quaternion.identity) as GameObject;
				fxairtank.transform.parent = hitObj.transform;
				Vector3 tempVec = Vector3.zero;
				tempVec.y = 0.2f;
			
				fxairtank.transform.localPosition = tempVec;
			}else{
				fxairtank.SetActive(true);
			}
			break;
			
		case "antihazard":
			if(!fxhazard){
				fxhazard = Instantiate(hud.Manager.prefabhazard, Vector3.zero, Quaternion.identity) as GameObject;
				fxhazard.transform.parent = hitObj.transform;
				Vector3 tempVec = Vector3.zero;
				tempVec.y = 0.2f;
			
				fxhazard.transform.localPosition = tempVec;
			}else{
				fxhazard.SetActive(true);
			}
		    break;
		
		case "forcefield":
			if(!fxforcefield){
				fxforcefield = Instantiate(hud.Manager.prefabforcefield, Vector3.zero, Quaternion.identity) as GameObject;
				fxforcefield.transform.parent = hitObj.transform;
				Vector3 tempVec = Vector3.zero;
				tempVec.y = 0.2f;
			
				fxforcefield.transform.localPosition = tempVec;
			}else{
				fxforcefield.SetActive(true);
			}
		    break;
		
		case "ghostmode":
		break;
		
		case "magnet":
		case "goomagnet":
			if(!fxmagnet){
				fxmagnet = Instantiate(hud.Manager.prefabmagnet, Vector3.zero, Quaternion.identity) as GameObject;
				fxmagnet.transform.parent = hitObj.transform;
				Vector3 tempVec = Vector3.zero;
				tempVec.y = 0.2f;
			
				fxmagnet.transform.localPosition = tempVec;
			}else{
				fxmagnet.SetActive(true);
			}
		    break;
		
		case "supercharger":
			if(!fxcharger){
				fxcharger = Instantiate(hud.Manager.prefabcharger, Vector3.zero, Quaternion.identity) as GameObject;
				fxcharger.transform.parent = hitObj.transform;
				Vector3 tempVec = Vector3.zero;
				tempVec.y = 0.2f;
			
				fxcharger.transform.localPosition = tempVec;
			}else{
				fxcharger.SetActive(true);
			}
		    break;
		}
		
	}
}
