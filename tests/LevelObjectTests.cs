/*
 * Exercises level props one at a time against simulated time. Most checks create a GameObject with
 * Scenes.Make, set its fields, then advance the clock with Host.Run or single 1/60 s Host.Frame
 * steps. They then read animation names, positions or flags. Contact is faked with
 * SendMessage("OnTriggerEnter") or Scenes.Touch. Checks that need the player, the hud or the game
 * manager go through Level, which opens a Beach level first; the others start from Host.Reset.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests
{
	/// <summary>
	/// Creates a bare sphere-collider object tagged Player at the given position, enough for props
	/// that look for or compare against the Player tag.
	/// </summary>
	static GameObject Player(Vector3 at)
	{
		GameObject p = Scenes.Make("Player", null, typeof(SphereCollider));
		p.tag = "Player";
		p.transform.position = at;
		return p;
	}

	/// <summary>
	/// Starts the game, opens Beach level 2 and runs one second so the level's objects exist, then
	/// returns the object tagged Player from that level.
	/// </summary>
	static GameObject Level(System.Action build = null)
	{
		Scenes.StartGame();
		// Registered before OpenLevel, the builder is already in place when the level loads; with
		// no builder the level loads unchanged.
		if (build != null) Host.RegisterScene(3, build);
		Scenes.OpenLevel("Beach", "2");
		Host.Run(1f);
		return GameObject.FindWithTag("Player");
	}

	[Fact]
	public void CatWalk_WalksJumpsAndRisesToItsHeight()
	{
		Host.Reset();
		GameObject cat = Scenes.Make("Cat", null, typeof(Rigidbody), typeof(Animation), typeof(CatWalk));
		CatWalk walk = cat.GetComponent<CatWalk>();
		walk.isTest = true;
		walk.animation = cat.animation;
		Host.Run(1f);
		// Timeline: walking with gravity off through the first second, jumping from y 0 by 1.7 s,
		// between 2.2 and 2.6 high by 2.7 s, then landing with gravity back on by 3.7 s.
		Assert.Equal("walk", cat.animation.playing);
		Assert.False(cat.rigidbody.useGravity);
		Host.Run(0.7f);
		Assert.Equal("jump", cat.animation.playing);
		Assert.Equal(0f, cat.transform.position.y);
		Host.Run(1f);
		Assert.InRange(cat.transform.position.y, 2.2f, 2.6f);
		Host.Run(1f);
		Assert.Equal("landing", cat.animation.playing);
		Assert.True(cat.rigidbody.useGravity);
		// Put 0.05 above the ground, the cat needs only one frame to snap to zero and restart the
		// walk.
		cat.transform.position = new Vector3(0f, 0.05f, 0f);
		Host.Frame(1f / 60f);
		Assert.Equal(Vector3.zero, cat.transform.position);
		Assert.Equal("walk", cat.animation.playing);
	}

	[Fact]
	public void ActivateMe_TweensOnceThePlayerComesNear()
	{
		Host.Reset();
		GameObject door = Scenes.Make("Door", null, typeof(TweenPosition), typeof(ActivateMe));
		TweenPosition tween = door.GetComponent<TweenPosition>();
		tween.to = new Vector3(0f, 4f, 0f);
		GameObject player = Player(new Vector3(8f, 0f, 0f));
		// At 8 units the player is out of reach, so a second passes with the tween still disabled
		// and the door unmoved.
		Host.Run(1f);
		Assert.False(tween.enabled);
		Assert.Equal(Vector3.zero, door.transform.position);
		// A single frame at 4 units starts the tween. Sending the player 50 units away afterwards
		// does not stop it, and by 1.5 s the door is at its target.
		player.transform.position = new Vector3(4f, 0f, 0f);
		Host.Frame(1f / 60f);
		player.transform.position = new Vector3(50f, 0f, 0f);
		Host.Run(1.5f);
		Assert.Equal(new Vector3(0f, 4f, 0f), door.transform.position);
	}

	[Fact]
	public void RespawnPoint_MovesStartHereOnThePlayersContact()
	{
		Host.Reset();
		GameObject start = Scenes.Make("Start", null);
		GameObject point = Scenes.Make("Checkpoint", null, typeof(BoxCollider), typeof(RespawnPoint));
		point.transform.position = new Vector3(7f, 2f, 0f);
		Host.Frame(1f / 60f);
		// A rock entering changes nothing, so Start stays at the origin; only the Player-tagged
		// collider moves Start onto the checkpoint's position.
		point.SendMessage("OnTriggerEnter", Scenes.Make("Rock", null, typeof(SphereCollider)).collider);
		Assert.Equal(Vector3.zero, start.transform.position);
		point.SendMessage("OnTriggerEnter", Player(Vector3.zero).collider);
		Assert.Equal(point.transform.position, start.transform.position);
	}

	[Fact]
	public void DestroyObjectOnTrigger_DestroysWhateverEnters()
	{
		Host.Reset();
		GameObject killer = Scenes.Make("Killzone", null, typeof(BoxCollider), typeof(DestroyObjectOnTrigger));
		GameObject rock = Scenes.Make("Rock", null, typeof(SphereCollider));
		Host.Frame(1f / 60f);
		killer.SendMessage("OnTriggerEnter", rock.collider);
		// The destruction shows a frame later. The asserts use Unity's bool conversion, which is
		// false for a destroyed object, and the killzone itself survives.
		Host.Frame(1f / 60f);
		Assert.False(rock);
		Assert.True(killer);
	}

	[Fact]
	public void RenamePlatform_NamesItselfAfterItsKind()
	{
		Host.Reset();
		GameObject go = new GameObject("Platform");
		// Because the component is added while the object is inactive, plantformName is already
		// Ice when activation renames the object.
		go.SetActive(false);
		go.AddComponent<RenamePlatform>().plantformName = RenamePlatform.PlatformList.Ice;
		go.SetActive(true);
		Assert.Equal("Ice", go.name);
		go.name = "Platform";
		// After a manual reset, one frame is enough to restore the name Ice.
		Host.Frame(1f / 60f);
		Assert.Equal("Ice", go.name);
	}

	[Fact]
	public void soundsystem_KeepsEverySourceAtTheSoundVolume()
	{
		Host.Reset();
		// soundVolume is global, so the old value is saved here and restored in the finally block
		// to keep other tests unaffected.
		float volume = NGUITools.soundVolume;
		try
		{
			NGUITools.soundVolume = 0.4f;
			// Two AudioSource components show that every source on the object follows the volume,
			// both on the first frame and after the volume changes.
			GameObject go = Scenes.Make("Music", null, typeof(AudioSource), typeof(AudioSource), typeof(soundsystem));
			Host.Frame(1f / 60f);
			Assert.All(go.GetComponents<AudioSource>(), a => Assert.Equal(0.4f, a.volume));
			NGUITools.soundVolume = 0.7f;
			Host.Frame(1f / 60f);
			Assert.All(go.GetComponents<AudioSource>(), a => Assert.Equal(0.7f, a.volume));
		}
		finally { NGUITools.soundVolume = volume; }
	}

	[Fact]
	public void FloatingObject_DrawsItsAreaWhenSelected()
	{
		Host.Reset();
		GameObject go = Scenes.Make("Float", null, typeof(FloatingObject));
		go.transform.position = new Vector3(1f, 2f, 3f);
		go.GetComponent<FloatingObject>().floatingArea = new Vector3(4f, 5f, 6f);
		// The message is sent directly. The wire cube is expected at the object's position, sized
		// by floatingArea.
		go.SendMessage("OnDrawGizmosSelected");
		Assert.Equal(new Vector3(1f, 2f, 3f), Gizmos.lastWireCubeCenter);
		Assert.Equal(new Vector3(4f, 5f, 6f), Gizmos.lastWireCubeSize);
	}

	[Fact]
	public void SmoothFollow2D_CameraFollowsThePlayerWhileEnabled()
	{
		Host.Reset();
		GameObject cam = Scenes.Make("Main Camera", null, typeof(Camera), typeof(SmoothFollow2D));
		cam.transform.position = new Vector3(0f, 0f, -10f);
		GameObject player = Player(new Vector3(4f, 3f, 0f));
		// After 0.1 s the camera has moved part of the way, x between 0.1 and 3.5, rather than
		// jumping. Three seconds later it matches the player's x 4 and y 3 to two decimals, with z
		// still -10.
		Host.Run(0.1f);
		Assert.InRange(cam.transform.position.x, 0.1f, 3.5f);
		Host.Run(3f);
		Assert.Equal(4f, cam.transform.position.x, 2);
		Assert.Equal(3f, cam.transform.position.y, 2);
		Assert.Equal(-10f, cam.transform.position.z);
		// With the component disabled, the camera stays at x 4 even though the player moves to x
		// 20.
		cam.GetComponent<SmoothFollow2D>().enabled = false;
		player.transform.position = new Vector3(20f, 0f, 0f);
		Host.Run(1f);
		Assert.Equal(4f, cam.transform.position.x, 2);
	}

	[Fact]
	public void YettiAttack_AttacksWhileThePlayerIsInReach()
	{
		GameObject player = Level();
		GameObject yeti = Scenes.Make("Yetti", null, typeof(Animation), typeof(YettiAttack));
		YettiAttack attack = yeti.GetComponent<YettiAttack>();
		attack.animation = yeti.animation;
		// The player goes on layer 8 and the yeti's mask is 1 << 8, that is 256, so the yeti only
		// finds that layer.
		player.layer = 8;
		attack.layer = 1 << 8;
		attack.parentObj = yeti;
		// Twelve units below the player is within reach: one frame starts the attack and sets the
		// hud's isIceDrop. At 100 units down it goes back to idle and clears the flag.
		yeti.transform.position = player.transform.position + new Vector3(0f, -12f, 0f);
		Host.Frame(1f / 60f);
		Assert.Equal("attack", yeti.animation.playing);
		Assert.True(hud.Manager.isIceDrop);
		yeti.transform.position = new Vector3(0f, -100f, 0f);
		Host.Frame(1f / 60f);
		Assert.Equal("idle", yeti.animation.playing);
		Assert.False(hud.Manager.isIceDrop);
		// Paused, though not over: the yeti stays still.
		Game.Manager.PauseGame = true;
		yeti.transform.position = player.transform.position + new Vector3(0f, -12f, 0f);
		Host.Frame(1f / 60f);
		Assert.Equal("idle", yeti.animation.playing);
		Assert.False(hud.Manager.isIceDrop);
	}

	[Fact]
	public void YettiAttack_SwingsSidewaysOnlyWithinTheBandAndFacing()
	{
		Host.Reset();
		GameObject yeti = Scenes.Make("Yetti", null, typeof(Animation), typeof(YettiAttack));
		YettiAttack attack = yeti.GetComponent<YettiAttack>();
		attack.isTest = true;
		attack.animation = yeti.animation;
		attack.layer = 1;
		attack.sphersize = 0.5f;
		attack.parentObj = yeti;
		GameObject player = Player(Vector3.zero);
		string[] seen = new string[4];
		// Four cases with sphersize 0.5: straight above at y 4 gives a plain attack, and x -0.5 at
		// y 2 gives a left swing. x 0.5 turned 180 degrees about y gives the plain attack again,
		// and x 0.5 unturned gives a right swing.
		Vector3[] at = { new Vector3(0f, 4f, 0f), new Vector3(-0.5f, 2f, 0f), new Vector3(0.5f, 2f, 0f), new Vector3(0.5f, 2f, 0f) };
		for (int i = 0; i < 4; i++)
		{
			player.transform.position = at[i];
			player.transform.rotation = Quaternion.Euler(0f, i == 2 ? 180f : 0f, 0f);
			Host.Frame(1f / 60f);
			seen[i] = yeti.animation.playing;
		}
		Assert.Equal(new[] { "attack", "leftattack", "attack", "rightattack" }, seen);
	}

	[Fact]
	public void Hitter_KillsThePlayerUnlessTrapProof()
	{
		GameObject player = Level();
		// Contact is made with the player's Hit child collider.
		Collider hit = player.transform.FindChild("Hit").collider;
		GameObject hitter = Scenes.Make("Hitter", null, typeof(BoxCollider), typeof(Hitter));
		Host.Frame(1f / 60f);
		// isSpecialTraps makes the hit harmless. With it off, the game is over at once, but isDead
		// only turns true between 0.2 and 0.4 s later.
		hud.Manager.playerscript.isSpecialTraps = true;
		hitter.SendMessage("OnTriggerEnter", hit);
		Assert.False(Game.Manager.isGameOver);
		hud.Manager.playerscript.isSpecialTraps = false;
		hitter.SendMessage("OnTriggerEnter", hit);
		Assert.True(Game.Manager.isGameOver);
		Host.Run(0.2f);
		Assert.False(hud.Manager.playerscript.isDead);
		Host.Run(0.2f);
		Assert.True(hud.Manager.playerscript.isDead);
	}

	[Fact]
	public void CrateController_BrokenCratePlaysDestroyThenHides()
	{
		Level();
		GameObject crate = GameObject.Find("Crate");
		// The touch starts the destroy animation. The crate stays active through 0.6 s and is
		// hidden by 0.8 s.
		Scenes.Touch("Crate");
		Assert.Equal("destroy", crate.GetComponent<CrateController>().animation.playing);
		Host.Run(0.6f);
		Assert.True(crate.activeSelf);
		Host.Run(0.2f);
		Assert.False(crate.activeSelf);
	}

	[Fact]
	public void gooorientation_CollectedGooBurstsThenHides()
	{
		Level();
		GameObject goo = GameObject.Find("Goo");
		gooorientation g = goo.GetComponent<gooorientation>();
		// Collecting the goo at once plays its first particle system, hides its first child object
		// and turns off its collider. The goo object itself is hidden between 1.0 and 1.2 s.
		Scenes.Touch("Goo");
		Assert.True(g.ps[0].isPlaying);
		Assert.False(g.go[0].activeSelf);
		Assert.False(goo.collider.enabled);
		Host.Run(1f);
		Assert.True(goo.activeSelf);
		Host.Run(0.2f);
		Assert.False(goo.activeSelf);
	}

	[Fact]
	public void capsulecorp_ConfettiOnReachingTheCapsule()
	{
		Level();
		// The capsule's go field holds the confetti object, which stays inactive until the player
		// touches the capsule.
		GameObject confetti = GameObject.Find("Capsule").GetComponent<capsulecorp>().go;
		Assert.False(confetti.activeSelf);
		Scenes.Touch("Capsule");
		Assert.True(confetti.activeSelf);
	}

	[Fact]
	public void countgoo_MaxGooIsTheGooChildren()
	{
		// The builder builds level 2 with "3" and adds one more Goo under GooGroup. The total of 4
		// must then agree in the hud's numberofgoo, the player's maxgoo and the "0/4" label.
		Level(() =>
		{
			Scenes.BuildLevel(2, "3");
			Scenes.Make("Goo", GameObject.Find("GooGroup"));
		});
		Assert.Equal(4, hud.Manager.numberofgoo);
		Assert.Equal(4, global::Level.Manager.Player.maxgoo);
		Assert.Equal("0/4", hud.Manager.goolabel.text);
	}
}
