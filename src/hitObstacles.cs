/*
 * Each frame, this component checks an overlap sphere for a collider named "Hit" and applies the
 * outcome picked by the inspector-set type. Hazards kill, trap or knock back the player unless a
 * protection flag absorbs the hit. Crates and koinz add points, koinz, power-ups or Stickee
 * unlocks, and goo is pulled toward the player while a magnet is active. Update calls HitMe, which
 * dispatches to AnimationAttack, WhirlpoolAttack or ForCrate, and ForCrate reaches SetPwrup,
 * SetStikee and SetEarnKoinz. Nearly all state lives on the shared Game, hud, Level and Stickeez
 * managers and in PlayerPrefs. Start must run before any crate is hit, because it caches the crate
 * controller and the audio source that ForCrate uses.
 */
using System.Collections;
using UnityEngine;

public class hitObstacles : MonoBehaviour
{
	/// <summary>
	/// Picked per instance. The four crate values share one branch in HitMe and one set-up path in
	/// Start; every other value is handled by its own branch or group of branches.
	/// </summary>
	public enum TypeList
	{
		enemy = 0,
		cratepwrup = 1,
		crateStikee = 2,
		cratekoinz = 3,
		cratenone = 4,
		koinz = 5,
		coconut = 6,
		shark = 7,
		whirlpool = 8,
		venus = 9,
		snake = 10,
		cat = 11,
		icycle = 12,
		golem = 13,
		goo = 14
	}

	/// <summary>
	/// Radius, in world units, of the sphere tested every frame around this object's position; only
	/// colliders inside it can trigger a hit.
	/// </summary>
	public float sphersize = 0.05f;

	/// <summary>
	/// Set once a hit has been handled. For crates and koinz it stays set, so each one pays out
	/// once. For hazards the final step of HitMe clears it again while the player is alive.
	/// </summary>
	private bool isDead;

	private playerHit playerscript;

	public TypeList type;

	public Animation animation;

	public string animationname;

	private CrateController cratecontroller;

	private TweenPosition tweenposition;

	/// <summary>
	/// Name passed to SetPwrup, SetStikee and hud.Manager.GetPowerUp. For a Stickee crate, a name
	/// that matches no case in SetStikee gives a random reward.
	/// </summary>
	public string crateitem = string.Empty;

	public GameObject EffectObj;

	private GameObject ParticleObj;

	private ParticleSystem particlesystem;

	private AudioSource selfaudio;

	/// <summary>
	/// Used both for loose koinz and as a bonus in a koinz crate, so breaking a koinz crate adds 15
	/// + 50 = 65 to earnpoints.
	/// </summary>
	private int pointskoins = 50;

	private int pointsbreakcrates = 15;

	/// <summary>
	/// Added only when SetStikee actually unlocks a Stickee, so a Stickee crate that unlocks one
	/// yields 15 + 2000 = 2015 points.
	/// </summary>
	private int pointshiddenickee = 2000;

	private int pointsminhiddengoo = 5;

	private int pointsmaxhiddengoo = 10;

	private int pointspowerup = 15;

	private int pointsgoocollection = 1;

	/// <summary>
	/// CheckDialogueTrigger uses chapter and pageLimit only when both differ from -1.
	/// </summary>
	public int chapter = -1;

	/// <summary>
	/// Set when goo touches the player during a magnet; this class never clears it, so from then on
	/// LateUpdate keeps moving the goo toward hitobj.
	/// </summary>
	private bool isgoomagent;

	private GameObject hitobj;

	public int pageLimit = -1;

	private void Start()
	{
		isDead = false;
		// Crate set-up only. The audio source is added to the main camera's object rather than to
		// this object, and it is given the manager's crate sound.
		if (type == TypeList.cratekoinz || type == TypeList.cratepwrup || type == TypeList.crateStikee || type == TypeList.cratenone)
		{
			cratecontroller = GetComponent<CrateController>();
			selfaudio = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
			selfaudio.clip = Game.Manager.crateSound;
		}
		if (EffectObj)
		{
			// The effect is spawned once, at the object's starting x and y with z fixed at -2, and
			// it is not parented, so the burst in HitMe plays where the object started.
			Vector3 position = gameObject.transform.position;
			position.z = -2f;
			ParticleObj = Object.Instantiate(EffectObj, position, Quaternion.identity) as GameObject;
			particlesystem = ParticleObj.GetComponent<ParticleSystem>();
		}
	}

	private void Update()
	{
		HitMe();
	}

	private void LateUpdate()
	{
		// Runs after all Update calls, so the goo chases the Hit object's position for this frame.
		// The velocity restarts at zero on every call, so each frame covers only part of the gap,
		// with a smoothing time of 0.09 s.
		if (isgoomagent)
		{
			Vector3 currentVelocity = Vector3.zero;
			transform.position = Vector3.SmoothDamp(transform.position, hitobj.transform.position, ref currentVelocity, 0.09f);
		}
	}

	private void HitMe()
	{
		// Game over skips everything, including the re-arm step at the end.
		if (Game.Manager.isGameOver)
		{
			return;
		}
		if (!isDead)
		{
			// Goo is tested only while a target exists, no scan is running and either magnet flag
			// is on; otherwise the physics query is skipped for this frame.
			if (type == TypeList.goo)
			{
				if (hud.Manager.target == null)
				{
					return;
				}
				if (hud.Manager.isScanning)
				{
					return;
				}
				if (!hud.Manager.playerscript.isMagnet && !hud.Manager.playerscript.isSpecialMagnet)
				{
					return;
				}
			}
			// The sphere can also return this object's own collider and others; the name check
			// below filters them out.
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, sphersize);
			for (int i = 0; i < hitColliders.Length; i++)
			{
				if (hitColliders[i].transform.name == "Hit")
				{
					// This returns rather than moving to the next collider, so a missing target
					// also skips the re-arm step at the end of HitMe.
					if (hud.Manager.target == null)
					{
						return;
					}
					if (type == TypeList.goo)
					{
						if (!hud.Manager.isScanning && (hud.Manager.playerscript.isMagnet || hud.Manager.playerscript.isSpecialMagnet))
						{
							hitobj = hitColliders[i].gameObject;
							isgoomagent = true;
						}
						return;
					}
					// Protections are checked in order. Ghost mode or forcefield ignores the hit.
					// A charged hard skin sets activatehardshell and absorbs it. Special ghost
					// ignores it. Only then is the player killed.
					if (type == TypeList.coconut || type == TypeList.icycle)
					{
						if (hud.Manager.playerscript.isGhostMode || hud.Manager.playerscript.isForcefield)
						{
							return;
						}
						// Either hard-skin level counts only while its charge holder is above 0; a
						// hard skin with 0 charge does not protect.
						if ((hud.Manager.playerscript.isHardSkin1 && hud.Manager.playerscript.chargehardshell1holder > 0) || (hud.Manager.playerscript.isHardSkin2 && hud.Manager.playerscript.chargehardshell2holder > 0))
						{
							hud.Manager.playerscript.activatehardshell = true;
							return;
						}
						if (hud.Manager.playerscript.isSpecialGhost)
						{
							return;
						}
						hitColliders[i].SendMessage("PlayerDead");
						isDead = true;
					}
					// Enemies and golems ignore ghost mode and hard skin; only the forcefield or
					// special traps flag blocks the kill.
					if (type == TypeList.enemy || type == TypeList.golem)
					{
						if (hud.Manager.playerscript.isForcefield || hud.Manager.playerscript.isSpecialTraps)
						{
							return;
						}
						hitColliders[i].SendMessage("PlayerDead");
						isDead = true;
					}
					// Whirlpools run no protection checks, so the catch happens even with the
					// forcefield up.
					if (type == TypeList.whirlpool)
					{
						WhirlpoolAttack(hitColliders[i]);
						isDead = true;
					}
					// These animated attackers are stopped by the forcefield, a charged hard skin
					// (which also sets activatehardshell) or special traps, checked in that order.
					if (type == TypeList.shark || type == TypeList.venus || type == TypeList.snake || type == TypeList.cat)
					{
						if (hud.Manager.playerscript.isForcefield)
						{
							return;
						}
						if ((hud.Manager.playerscript.isHardSkin1 && hud.Manager.playerscript.chargehardshell1holder > 0) || (hud.Manager.playerscript.isHardSkin2 && hud.Manager.playerscript.chargehardshell2holder > 0))
						{
							hud.Manager.playerscript.activatehardshell = true;
							return;
						}
						if (hud.Manager.playerscript.isSpecialTraps)
						{
							return;
						}
						AnimationAttack(hitColliders[i].gameObject);
						isDead = true;
					}
					// Break points are added here, before ForCrate adds any bonus for the crate's
					// content.
					if (type == TypeList.cratekoinz || type == TypeList.cratepwrup || type == TypeList.crateStikee || type == TypeList.cratenone)
					{
						Level.Manager.Player.earnpoints += pointsbreakcrates;
						ForCrate();
						isDead = true;
					}
					if (type == TypeList.koinz)
					{
						Level.Manager.Player.earnpoints += pointskoins;
						SetEarnKoinz();
						hud.Manager.koinzsound.Play();
						isDead = true;
						// Deactivating the object stops Update, so the coin cannot be collected
						// twice even apart from isDead.
						gameObject.SetActive(false);
						CheckDialogueTrigger("koinz");
					}
					// Reached by every hit branch that did not return early, so blocked hits play
					// no effect. particlesystem exists only if EffectObj was already set when
					// Start ran.
					if (EffectObj)
					{
						particlesystem.Play();
					}
				}
			}
		}
		// Re-arms hazards after a hit when the player survived, so the same hazard can hit again
		// on later frames. Crates and koinz are excluded and stay spent.
		if (hud.Manager.target != null && !hud.Manager.playerscript.isDead && isDead && !(type == TypeList.cratekoinz || type == TypeList.cratepwrup || type == TypeList.crateStikee || type == TypeList.cratenone || type == TypeList.koinz))
		{
			isDead = false;
		}
	}

	/// <summary>
	/// The string parameter hides the enum field of the same name inside this method. A first coin
	/// sets the tutorial prefix and stores firstcoin in PlayerPrefs, so it fires once across
	/// sessions. A crate before the first crate is recorded does nothing. Any other call, including
	/// a later coin, applies chapter and pageLimit when both are set.
	/// </summary>
	private void CheckDialogueTrigger(string type)
	{
		if (type == "koinz" && Game.Manager.firstCoin == 0)
		{
			hud.Manager.levelPrefix = "first_time_koinz";
			hud.Manager.PlayTutorial("hitme", 1, 1);
			Game.Manager.firstCoin = 1;
			PlayerPrefs.SetInt("firstcoin", 1);
			Game.Manager.isfirstcoin = true;
		}
		else
		{
			if (type == "crate" && Game.Manager.firstCrate == 0)
			{
				return;
			}
			if (chapter != -1 && pageLimit != -1)
			{
				Level.Manager.Player.chapter = chapter;
				Level.Manager.Player.pageLimit = pageLimit;
				hud.Manager.CloseTutorial("open");
			}
		}
	}

	/// <summary>
	/// The attack clip crossfades over 0.2 s when an Animation is assigned. Snake and cat send
	/// their own messages to the player; shark and venus send PlayerDead.
	/// </summary>
	private void AnimationAttack(GameObject go)
	{
		if (animation)
		{
			animation.CrossFade(animationname, 0.2f);
		}
		if (type == TypeList.snake)
		{
			go.SendMessage("PlayerHitSnake");
		}
		else if (type == TypeList.cat)
		{
			go.SendMessage("PlayerHitCat");
		}
		else
		{
			go.SendMessage("PlayerDead");
		}
	}

	/// <summary>
	/// The player's parent is snapped to the whirlpool's centre, and any position tween on the
	/// whirlpool is stopped so it stays put while the player is held there. Only the first catch
	/// starts the delayed kill; later frames just hold the player.
	/// </summary>
	private void WhirlpoolAttack(Collider hitCollider)
	{
		// Read before WhirlpoolEffect is sent, so it reflects the player's state before this
		// catch.
		bool isCaught = hud.Manager.playerscript.isWhirlpool;
		hitCollider.SendMessage("WhirlpoolEffect");
		// Moves the parent of the Hit object, not the collider itself, onto the whirlpool's
		// position.
		hitCollider.gameObject.transform.parent.gameObject.transform.position = gameObject.transform.position;
		if (type == TypeList.whirlpool)
		{
			tweenposition = GetComponent<TweenPosition>();
		}
		if (tweenposition != null)
		{
			tweenposition.enabled = false;
		}
		if (!isCaught)
		{
			StartCoroutine(delayDeath(hitCollider));
		}
	}

	/// <summary>
	/// After one second the player is killed. Its parent is then moved to z = 100 with x and y
	/// unchanged.
	/// </summary>
	private IEnumerator delayDeath(Collider hitCollider)
	{
		yield return new WaitForSeconds(1f);
		hitCollider.SendMessage("PlayerDead");
		Vector3 newpos = hitCollider.gameObject.transform.parent.gameObject.transform.position;
		newpos.z = 100f;
		hitCollider.gameObject.transform.parent.gameObject.transform.position = newpos;
	}

	private void ForCrate()
	{
		// Starts the clip only if it is not already playing, so crates broken in quick succession
		// do not restart it.
		if (!selfaudio.isPlaying)
		{
			selfaudio.Play();
		}
		// A koinz crate adds bonus points, zone koinz and a pickup notice, then runs the crate
		// dialogue check.
		if (type == TypeList.cratekoinz)
		{
			Level.Manager.Player.earnpoints += pointskoins;
			SetEarnKoinz();
			hud.Manager.GetPowerUp(crateitem, "koinz");
			CheckDialogueTrigger("crate");
		}
		if (type == TypeList.cratepwrup)
		{
			Level.Manager.Player.earnpoints += pointspowerup;
			SetPwrup(crateitem);
			hud.Manager.GetPowerUp(crateitem, "pwrup");
			CheckDialogueTrigger("crate");
		}
		// A Stickee crate adds no bonus here; SetStikee awards either the unlock points or a
		// random reward.
		if (type == TypeList.crateStikee)
		{
			SetStikee(crateitem);
		}
		// Every crate type, including cratenone, runs the crate animation; for cratenone this is
		// the only effect beside the sound and the break points.
		cratecontroller.SetAnimation();
	}

	/// <summary>
	/// A name matching no case sets no flag and no indicator, but it is still passed to SetFX. The
	/// indicator key for ghostmode is "ghost".
	/// </summary>
	private void SetPwrup(string pwrupname)
	{
		switch (pwrupname)
		{
		case "airtank":
			hud.Manager.playerscript.isAirTank = true;
			hud.Manager.RefreshIndicatorGrid("airtank", isOn: true);
			break;
		case "antihazard":
			hud.Manager.playerscript.isAntihazard = true;
			hud.Manager.RefreshIndicatorGrid("antihazard", isOn: true);
			break;
		case "forcefield":
			hud.Manager.playerscript.isForcefield = true;
			hud.Manager.RefreshIndicatorGrid("forcefield", isOn: true);
			break;
		case "ghostmode":
			hud.Manager.playerscript.isGhostMode = true;
			hud.Manager.RefreshIndicatorGrid("ghost", isOn: true);
			break;
		case "magnet":
			hud.Manager.playerscript.isMagnet = true;
			hud.Manager.RefreshIndicatorGrid("magnet", isOn: true);
			break;
		case "supercharger":
			hud.Manager.playerscript.isSupercharger = true;
			hud.Manager.RefreshIndicatorGrid("supercharger", isOn: true);
			break;
		}
		hud.Manager.playerscript.SetFX(pwrupname);
	}

	/// <summary>
	/// isNothingUnlocked stays true when nothing new is unlocked. That happens if the Stickee is already
	/// unlocked or the name is unknown, and then a random reward is given instead. The slot index
	/// is fixed per name and used the same way in both series.
	/// </summary>
	private void SetStikee(string stikeetype)
	{
		bool isNothingUnlocked = true;
		string stickeeName = string.Empty;
		switch (stikeetype)
		{
		case "waterlevel1":
			// Any SeriesType other than "series1" uses Series2 at the same slot index.
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[3].islock)
				{
					Stickeez.Manager.Series1[3].islock = false;
					isNothingUnlocked = false;
					// Unlock state is persisted under the Stickee's name plus "_islock", with the
					// value 1.
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[3].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[3].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[3].islock)
			{
				Stickeez.Manager.Series2[3].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[3].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[3].RealName;
			}
			// The prefix is set only on a real unlock; the unlock message below builds its
			// localization key from it.
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "waterlevel1";
			}
			break;
		case "waterlevel2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[4].islock)
				{
					Stickeez.Manager.Series1[4].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[4].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[4].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[4].islock)
			{
				Stickeez.Manager.Series2[4].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[4].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[4].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "waterlevel2";
			}
			break;
		case "forestlevel1":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[5].islock)
				{
					Stickeez.Manager.Series1[5].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[5].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[5].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[5].islock)
			{
				Stickeez.Manager.Series2[5].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[5].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[5].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "forestlevel1";
			}
			break;
		case "forestlevel2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[6].islock)
				{
					Stickeez.Manager.Series1[6].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[6].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[6].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[6].islock)
			{
				Stickeez.Manager.Series2[6].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[6].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[6].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "forestlevel2";
			}
			break;
		case "hardshell1":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[13].islock)
				{
					Stickeez.Manager.Series1[13].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[13].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[13].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[13].islock)
			{
				Stickeez.Manager.Series2[13].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[13].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[13].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "hardshell1";
			}
			break;
		case "hardshell2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[14].islock)
				{
					Stickeez.Manager.Series1[14].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[14].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[14].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[14].islock)
			{
				Stickeez.Manager.Series2[14].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[14].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[14].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "hardshell2";
			}
			break;
		case "sandlevel1":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[7].islock)
				{
					Stickeez.Manager.Series1[7].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[7].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[7].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[7].islock)
			{
				Stickeez.Manager.Series2[7].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[7].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[7].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "sandlevel1";
			}
			break;
		case "sandlevel2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[8].islock)
				{
					Stickeez.Manager.Series1[8].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[8].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[8].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[8].islock)
			{
				Stickeez.Manager.Series2[8].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[8].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[8].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "sandlevel2";
			}
			break;
		case "smashees1":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[15].islock)
				{
					Stickeez.Manager.Series1[15].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[15].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[15].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[15].islock)
			{
				Stickeez.Manager.Series2[15].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[15].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[15].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "smashees1";
			}
			break;
		case "smashees2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[16].islock)
				{
					Stickeez.Manager.Series1[16].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[16].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[16].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[16].islock)
			{
				Stickeez.Manager.Series2[16].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[16].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[16].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "smashees2";
			}
			break;
		case "flameez1":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[11].islock)
				{
					Stickeez.Manager.Series1[11].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[11].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[11].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[11].islock)
			{
				Stickeez.Manager.Series2[11].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[11].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[11].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "flameez1";
			}
			break;
		case "flameez2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[12].islock)
				{
					Stickeez.Manager.Series1[12].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[12].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[12].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[12].islock)
			{
				Stickeez.Manager.Series2[12].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[12].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[12].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "flameez2";
			}
			break;
		case "freezez1":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[9].islock)
				{
					Stickeez.Manager.Series1[9].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[9].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[9].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[9].islock)
			{
				Stickeez.Manager.Series2[9].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[9].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[9].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "freezez1";
			}
			break;
		case "freezez2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[10].islock)
				{
					Stickeez.Manager.Series1[10].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[10].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[10].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[10].islock)
			{
				Stickeez.Manager.Series2[10].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[10].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[10].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "freezez2";
			}
			break;
		case "vector1":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[17].islock)
				{
					Stickeez.Manager.Series1[17].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[17].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[17].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[17].islock)
			{
				Stickeez.Manager.Series2[17].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[17].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[17].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "vector1";
			}
			break;
		case "vector2":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[18].islock)
				{
					Stickeez.Manager.Series1[18].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[18].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[18].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[18].islock)
			{
				Stickeez.Manager.Series2[18].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[18].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[18].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "vector2";
			}
			break;
		// This slot also marks the first crate as found, both on the manager and in PlayerPrefs,
		// and it uses its own tutorial prefix.
		case "default3":
			if (Game.Manager.SeriesType == "series1")
			{
				if (Stickeez.Manager.Series1[2].islock)
				{
					Stickeez.Manager.Series1[2].islock = false;
					isNothingUnlocked = false;
					PlayerPrefs.SetInt(Stickeez.Manager.Series1[2].name + "_islock", 1);
					stickeeName = Stickeez.Manager.Series1[2].RealName;
				}
			}
			else if (Stickeez.Manager.Series2[2].islock)
			{
				Stickeez.Manager.Series2[2].islock = false;
				isNothingUnlocked = false;
				PlayerPrefs.SetInt(Stickeez.Manager.Series2[2].name + "_islock", 1);
				stickeeName = Stickeez.Manager.Series2[2].RealName;
			}
			if (!isNothingUnlocked)
			{
				hud.Manager.levelPrefix = "first_time_crate";
				Game.Manager.firstCrate = 1;
				PlayerPrefs.SetInt("firstcrate", 1);
			}
			break;
		}
		// Fallback reward. The crate dialogue check runs first. Random.Range(0, 2) returns 0 or 1,
		// and on 1 the player gets zone koinz and a notice, but no pointskoins bonus.
		if (isNothingUnlocked)
		{
			CheckDialogueTrigger("crate");
			int coinFlip = Random.Range(0, 2);
			if (coinFlip == 1)
			{
				SetEarnKoinz();
				hud.Manager.GetPowerUp("koins", "koinz");
				return;
			}
			// Random.Range with int arguments excludes the upper bound, so randomPwrup is 0 to 4.
			// Forcefield is picked for both 0 and 2.
			int randomPwrup = Random.Range(0, 5);
			string pwrupname = "airtank";
			switch (randomPwrup)
			{
			case 0:
				pwrupname = "forcefield";
				break;
			case 1:
				pwrupname = "antihazard";
				break;
			case 2:
				pwrupname = "forcefield";
				break;
			case 3:
				pwrupname = "supercharger";
				break;
			case 4:
				pwrupname = "magnet";
				break;
			case 5:
				pwrupname = "supercharger";
				break;
			}
			// The rolled power-up is granted through the same path a power-up crate uses.
			SetPwrup(pwrupname);
			hud.Manager.GetPowerUp(pwrupname, "pwrup");
		}
		else
		{
			// The panel text is three localized parts joined by newlines, wrapped in bracketed
			// colour tags that [-] closes; the first part is keyed by levelPrefix plus
			// "_chapter_1_page_1".
			Level.Manager.Player.earnpoints += pointshiddenickee;
			hud.Manager.SetExtraPanel(Language.Manager.Localize(hud.Manager.levelPrefix + "_chapter_1_page_1") + "\n[66ff00]" + Language.Manager.Localize("Stickee Unlocked.") + "\n[-][ff3300]" + stickeeName + "[-][66ff00] " + Language.Manager.Localize("is now usuable.") + "[-]");
		}
	}

	/// <summary>
	/// Koinz depend on the player's zone; a zone not listed keeps the default of 10. For example,
	/// Forest adds 20. The total goes into earnkoinz, which is kept apart from earnpoints.
	/// </summary>
	private void SetEarnKoinz()
	{
		int koinz = 10;
		switch (Level.Manager.Player.Zone)
		{
		case "Beach":
			koinz = 10;
			break;
		case "Sea":
			koinz = 15;
			break;
		case "Forest":
			koinz = 20;
			break;
		case "Desert":
			koinz = 25;
			break;
		case "Snow":
			koinz = 30;
			break;
		case "Volcano":
			koinz = 40;
			break;
		}
		Level.Manager.Player.earnkoinz += koinz;
	}
}
