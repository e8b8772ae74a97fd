/*
 * Checks the player controller through a full game start. Play opens Beach level 1, lets eight
 * seconds pass, dismisses the skip panel and tutorial, and returns the player's playerController.
 * Landings are faked by Land, which sends a Collision with one contact at (1, 0, 0) and a chosen
 * normal, or by Scenes.Land. Drags go through Scenes.Drag or Host.Press, MovePointer and Release.
 * Assertions read the player's flags, rigidbody, animations and timers and the hud and Level
 * managers' counters and labels, so results depend on the loaded level's contents.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// beforeLevel runs after StartGame but before the level opens, so changes it makes to loaded
	/// resources are in place when the level spawns the player.
	/// </summary>
	static playerController Play(System.Action beforeLevel = null)
	{
		Scenes.StartGame();
		if (beforeLevel != null) beforeLevel();
		Scenes.OpenLevel("Beach", "1");
		Host.Run(8f);
		Scenes.Tap("SetSkipPanel");
		Scenes.Tap("CloseTutorial", "close");
		return GameObject.FindWithTag("Player").GetComponent<playerController>();
	}

	static GameObject Land(playerController p, string name, Vector3 normal, string msg = "OnCollisionEnter")
	{
		// Reuses a level object of that name when one exists, otherwise creates a box; the name
		// decides how the player reacts.
		GameObject go = GameObject.Find(name) ?? Scenes.Make(name, null, typeof(BoxCollider));
		p.SendMessage(msg, new Collision(go.GetComponent<Collider>(), new[] { new ContactPoint(new Vector3(1f, 0f, 0f), normal) }));
		return go;
	}

	[Fact]
	public void Landing_SnapsSquashesThenReady()
	{
		playerController p = Play();
		// Landing moves the player from (1, 3, 2) onto the contact point (1, 0, 0) and turns
		// gravity off. A frame later the stretch amount is negative, a squash; by 0.2 s the player
		// is ready with the amount back at 0.
		p.transform.position = new Vector3(1f, 3f, 2f);
		Land(p, "Cube", Vector3.up);
		Assert.True(p.isGrounded);
		Assert.Equal(new Vector3(1f, 0f, 0f), p.transform.position);
		Assert.False(p.rigidbody.useGravity);
		Host.Frame(1f / 60f);
		Assert.False(p.isReady);
		Assert.True(p.ScootchObj.GetComponent<MegaStretch>().amount < 0f);
		Host.Run(0.2f);
		Assert.True(p.isReady);
		Assert.Equal(0f, p.ScootchObj.GetComponent<MegaStretch>().amount);
		Assert.Equal("idle", p.ScootchAnim.GetComponent<Animation>().playing);
	}

	[Fact]
	public void Surfaces_ByName()
	{
		playerController p = Play();
		GameObject moving = Land(p, "Moving", Vector3.up);
		Assert.Same(moving.transform, p.transform.parent);
		// Leaving carries no contact points.
		p.SendMessage("OnCollisionExit", new Collision(moving.GetComponent<Collider>()));
		// Leaving the moving surface unparents the player and clears isMoving.
		Assert.Null(p.transform.parent);
		Assert.False(p.isMoving);
		p.isGrounded = false; // airborne again, as after a launch
		Land(p, "Ice", Vector3.up);
		// A flat Ice contact slides without grounding and sets drag 0.2; the sloped normal (0.6,
		// 0.8, 0) sets slideDrag instead.
		Assert.True(p.isSliding && !p.isGrounded);
		Assert.Equal(0.2f, p.rigidbody.drag);
		Land(p, "Ice", new Vector3(0.6f, 0.8f, 0f));
		Assert.Equal(p.slideDrag, p.rigidbody.drag);
		Land(p, "WaterLava", Vector3.up);
		Assert.False(p.isGrounded);
		p.rigidbody.velocity = new Vector3(3f, -4f, 0f);
		// Bounce keeps the horizontal 3 and replaces the falling -4 with an upward 15.
		Land(p, "Bounce", Vector3.up);
		Assert.Equal(new Vector3(3f, 15f, 0f), p.rigidbody.velocity);
		Land(p, "Spring", Vector3.up);
		Assert.True(p.isSpring && !p.rigidbody.useGravity);
		p.isImmuneLava = true;
		// With isImmuneLava set, WaterLava grounds and parents the player like solid ground.
		GameObject lava = Land(p, "WaterLava", Vector3.up);
		Assert.True(p.isGrounded);
		Assert.Same(lava.transform, p.transform.parent);
	}

	[Fact]
	public void Breakable_LandsOnlyAfterALaunchAwayFromTheSurface()
	{
		playerController p = Play();
		Scenes.Land("Cube");
		Host.Run(0.3f);
		Scenes.Drag(0f, 100f);
		// The (0, 100) drag gives startAngle 180, sets the stretch's from to compressFrom, and
		// plays the trajectory sound rather than the wee sound. The right-facing Breakable contact
		// after it does not ground the player.
		Assert.Equal(180f, p.startAngle, 1);
		Assert.Equal(p.compressFrom, p.ScootchObj.GetComponent<MegaStretch>().from);
		Assert.True(p.trajectorysound.isPlaying && !p.weesound.isPlaying);
		Land(p, "Breakable", Vector3.right);
		Assert.False(p.isGrounded);
		Scenes.Land("Cube");
		Host.Run(0.3f);
		Scenes.Drag(0f, -100f);
		// After the opposite (0, -100) drag, the same contact grounds the player on a breakable
		// wall.
		Land(p, "Breakable", Vector3.right);
		Assert.True(p.isGrounded && p.isOnBreakableWall);
	}

	[Fact]
	public void Launch_DragAimsPreviewsAndFlings()
	{
		playerController p = Play();
		Scenes.Land("Cube");
		Host.Run(0.3f);
		MegaStretch stretch = p.ScootchObj.GetComponent<MegaStretch>();
		Transform wall = Scenes.Make("Wall", null, typeof(BoxCollider)).transform;
		wall.position = new Vector3(3f, 0f, 0f);
		// The wall spans x 2.5 to 3.5, so a last preview point left of 2.5 shows the prediction
		// line stopping at the wall.
		wall.localScale = new Vector3(1f, 10f, 1f);
		// Pulled back down and left: aimed up and right, away from the ground.
		Host.Press(p.gameObject);
		// Ten frames of (-15, -15) pointer moves pull 150 down and 150 left in total.
		for (int i = 0; i < 10; i++)
		{
			Host.MovePointer(-15f, -15f);
			Host.Frame(1f / 60f);
		}
		Assert.True(p.isDragged && p.isHold && Game.Manager.isHold);
		Assert.True(p.dir.x > 0f && p.dir.y > 0f);
		Assert.InRange(p.startAngle, 30f, 60f);
		Assert.Equal(2.5f, stretch.amount);
		Assert.InRange(p.predictionLine.positionCount, 5, 30);
		Assert.True(p.predictionLine.GetPosition(p.predictionLine.positionCount - 1).x < 2.5f);
		Assert.Equal("steady", p.ScootchAnim.GetComponent<Animation>().playing);
		// Holding 2.1 s longer switches steady to stretch and leaves the camera at CameraMax.
		Host.Run(2.1f);
		Assert.Equal("stretch", p.ScootchAnim.GetComponent<Animation>().playing);
		Assert.Equal(p.CameraMax, Camera.main.orthographicSize);
		Host.Release();
		Host.Frame(1f / 60f);
		Assert.False(p.isDragged || p.isGrounded || p.isReady);
		// The launch velocity is exactly dir times compressforce. The stretch resets, gravity
		// returns and the move label counts 1 of 5.
		Assert.Equal(p.dir * p.compressforce, p.rigidbody.velocity);
		Assert.True(p.rigidbody.useGravity && p.weesound.isPlaying);
		Assert.Equal(0f, stretch.amount);
		Assert.Equal("1/5", hud.Manager.movelabel.text);
	}

	[Fact]
	public void Launch_OnlyAReadyPlayerInPlayAndOnlyWhenPulled()
	{
		playerController p = Play();
		Scenes.Drag(0f, -100f);
		// A drag before landing and a drag while paused both leave isHold false; the second
		// SetPause tap resumes play.
		Assert.False(p.isHold);
		Scenes.Land("Cube");
		Scenes.Tap("SetPause");
		Scenes.Drag(0f, -100f);
		Assert.False(p.isHold);
		Scenes.Tap("SetPause");
		// Held still while the camera still comes to the player.
		Scenes.Drag(0f, 0f);
		// A zero-length drag keeps the player ready but not holding, gives no velocity and counts
		// no move.
		Assert.True(p.isReady && !p.isHold && !Game.Manager.isHold);
		Assert.Equal(Vector3.zero, p.rigidbody.velocity);
		Assert.Equal("0/5", hud.Manager.movelabel.text);
	}

	[Fact]
	public void Launch_CompressesAStickeeWithoutAStretchMesh()
	{
		Play(() =>
		{
			foreach (string series in new[] { "Series1", "Series2" })
			{
				// Both series' player prefabs lose ScootchObj and meshAnim before the level spawns
				// the player from them.
				playerController prefab = ((GameObject)Resources.Load("Stikeez/" + series + "/" + Scenes.PlayerPrefab)).GetComponent<playerController>();
				prefab.ScootchObj = null;
				prefab.meshAnim = new GameObject[0];
			}
		});
		Scenes.Land("Cube");
		Host.Run(0.3f);
		// Pushed into the ground, past the full squeeze.
		Scenes.Drag(0f, 300f);
		// The move is still counted, so the launch completes without a stretch mesh.
		Assert.Equal("1/5", hud.Manager.movelabel.text);
	}

	[Fact]
	public void Death_GhostFailedPanelAndRespawn()
	{
		playerController p = Play();
		Land(p, "Cube", Vector3.up);
		Host.Run(1f);
		// PlayerDead sent to ScootchAnim ends the game, swaps in DeathTexture, plays death, hides
		// the normal trail and places the ghost at z -8.
		p.ScootchAnim.SendMessage("PlayerDead");
		Material m = p.ScootchObj.GetComponent<SkinnedMeshRenderer>().sharedMaterial;
		Assert.True(p.isDead && Game.Manager.isGameOver);
		Assert.Same(p.DeathTexture, m.mainTexture);
		Assert.Equal("death", p.ScootchAnim.GetComponent<Animation>().playing);
		Assert.False(p.normaltrail.activeSelf);
		Assert.Equal(-8f, p.playerghost.transform.position.z);
		float y = p.transform.position.y, gy = p.playerghost.transform.position.y;
		// The body holds still for 0.45 s, is about 2 up at 0.7 s and about 8 down at 1.2 s,
		// within 0.4, while the ghost rises. The failed panel shows CONTINUE? by 3.2 s.
		Host.Run(0.45f);
		Assert.Equal(y, p.transform.position.y);
		Host.Run(0.25f);
		Assert.Equal(y + 2f, p.transform.position.y, 0.4f);
		Host.Run(0.5f);
		Assert.Equal(y - 8f, p.transform.position.y, 0.4f);
		Assert.True(p.playerghost.transform.position.y > gy);
		Assert.False(hud.Manager.gameoverPanel[1].activeSelf);
		Host.Run(2f);
		Assert.True(hud.Manager.gameoverPanel[1].activeSelf);
		Assert.Equal("CONTINUE?", hud.Manager.levelfailedlabel.text);
		// RestartValue clears isDead, restores gravity and puts BaseTexture back on the same
		// shared material.
		p.RestartValue();
		Assert.False(p.isDead);
		Assert.True(p.rigidbody.useGravity);
		Assert.Same(p.BaseTexture, m.mainTexture);
	}

	[Fact]
	public void PowerUps_TimersExpireAndFX()
	{
		playerController p = Play();
		Land(p, "Cube", Vector3.up);
		// The magnet, forcefield and antihazard outlast 11 s but not 11.5 s, leaving
		// chargeForcefieldholder at 2. The air tank ends between 11.5 and 13 s, and ghost mode
		// with its hud sprite ends by 20.5 s.
		p.isGhostMode = p.isAirTank = p.isMagnet = p.isForcefield = p.isAntihazard = true;
		foreach (string fx in new[] { "airtank", "goomagnet", "forcefield", "antihazard" }) p.SetFX(fx);
		GameObject air = p.ScootchAnim.transform.FindChild("prefabairtank(Clone)").gameObject;
		GameObject magnet = p.ScootchAnim.transform.FindChild("prefabmagnet(Clone)").gameObject;
		// The air tank FX is a clone under ScootchAnim, placed 0.2 up.
		Assert.Equal(0.2f, air.transform.localPosition.y);
		Host.Run(11f);
		Assert.True(p.isMagnet && p.isForcefield && p.isAntihazard && magnet.activeSelf);
		Host.Run(0.5f);
		Assert.False(p.isMagnet || p.isForcefield || p.isAntihazard || magnet.activeSelf);
		Assert.Equal(2, p.chargeForcefieldholder);
		Assert.True(p.isAirTank && air.activeSelf);
		Host.Run(1.5f);
		Assert.False(p.isAirTank || air.activeSelf);
		Assert.True(p.isGhostMode);
		Host.Run(7.5f);
		Assert.False(p.isGhostMode || hud.Manager.ghostmodeuisprite.gameObject.activeSelf);
	}

	[Fact]
	public void Charges_ForcefieldHardShellSupercharger()
	{
		playerController p = Play();
		Land(p, "Cube", Vector3.up);
		p.SetFX("forcefield");
		p.SetFX("supercharger");
		// Three forcefield runs of 11.5 s leave the charge at 2, then 1, then 3.
		for (int i = 0; i < 3; i++)
		{
			p.isForcefield = true;
			Host.Run(11.5f);
			Assert.Equal(i == 2 ? 3 : 2 - i, p.chargeForcefieldholder);
		}
		// The hard shell outlasts 6 s and ends by 6.5 s, dropping the charge from 2 to 1 and
		// clearing activatehardshell. Without a new activation, the charge stays at 1.
		p.isHardSkin1 = p.activatehardshell = true;
		Host.Run(6f);
		Assert.Equal(2, p.chargehardshell1holder);
		Host.Run(0.5f);
		Assert.Equal(1, p.chargehardshell1holder);
		Assert.False(p.activatehardshell);
		Host.Run(7f);
		Assert.Equal(1, p.chargehardshell1holder);
		p.isSupercharger = true;
		// pwrupSupercharger clears isSupercharger and hides the charger FX clone.
		p.pwrupSupercharger();
		Assert.False(p.isSupercharger || p.ScootchAnim.transform.FindChild("prefabcharger(Clone)").gameObject.activeSelf);
	}

	[Fact]
	public void IdleSleepWebAndTrails()
	{
		playerController p = Play();
		// A SpiderBlock landing sets webcount to 2, which is about 1 after a second and 0 by 19 s.
		// The landing also turns the normal trail off.
		Land(p, "SpiderBlock", Vector3.up);
		Assert.Equal(2f, p.webcount);
		Host.Run(1f);
		Assert.Equal(1f, p.webcount, 0.05f);
		Assert.False(p.normaltrail.activeSelf);
		// SetUnderWater switches between the water and normal trails; OffAllTrail hides both even
		// while under water.
		p.SetUnderWater(true);
		Assert.True(p.watertrail.activeSelf && !p.normaltrail.activeSelf);
		p.SetUnderWater(false);
		Assert.True(!p.watertrail.activeSelf && p.normaltrail.activeSelf);
		Host.Run(18f);
		Assert.Equal(0f, p.webcount);
		// Sleep starts between 19 and 20.2 s after landing: Zzz shows, ZzzTexture is on the mesh
		// and fullsleep plays.
		Assert.False(p.ZzzObj.activeSelf);
		Host.Run(1.2f);
		Assert.True(p.ZzzObj.activeSelf);
		Assert.Same(p.ZzzTexture, p.ScootchObj.GetComponent<SkinnedMeshRenderer>().sharedMaterial.mainTexture);
		Assert.Equal("fullsleep", p.ScootchAnim.GetComponent<Animation>().playing);
		p.SetUnderWater(true);
		p.OffAllTrail();
		Assert.False(p.watertrail.activeSelf || p.normaltrail.activeSelf);
	}

	[Fact]
	public void PlayerHit_WaterThenSpikeKills()
	{
		playerController p = Play();
		Scenes.Touch("Goo");
		// One goo touch sets the counter to 1/3 and turns off that goo's collider.
		Assert.Equal("1/3", hud.Manager.goolabel.text);
		Assert.False(GameObject.Find("Goo").collider.enabled);
		Scenes.Touch("Water");
		Assert.True(p.isUnderWater && p.watertrail.activeSelf);
		// Leaving the water through OnTriggerExit on ScootchAnim clears isUnderWater and the water
		// trail.
		p.ScootchAnim.SendMessage("OnTriggerExit", GameObject.Find("Water").collider);
		Assert.False(p.isUnderWater || p.watertrail.activeSelf);
		Scenes.Touch("Spike1");
		// A spike kills, grounds the player and leaves transform.up exactly world up.
		Assert.True(p.isDead && p.isGrounded && Game.Manager.isGameOver);
		Assert.Equal(Vector3.up, p.transform.up);
	}

	[Fact]
	public void Hazards_ProtectionsInOrderAndImmunities()
	{
		playerController p = Play();
		// ScootchAnim receives the hits; the rock sits at x 50, away from the player.
		GameObject hit = p.ScootchAnim, rock = Scenes.Make("Rock", null, typeof(BoxCollider));
		rock.transform.position = new Vector3(50f, 0f, 0f);
		p.SetFX("antihazard");
		p.isGhostMode = p.isAntihazard = p.isForcefield = p.isHardSkin1 = true;
		// Protections apply in order. Ghost mode lets the rock through untouched, then antihazard
		// is used up and the rock deactivated. Next the forcefield absorbs the hit without the
		// hard shell, and with the forcefield gone the hard shell activates.
		hit.SendMessage("OnTriggerStay", rock.collider);
		Assert.True(rock.activeSelf && p.isAntihazard);
		p.isGhostMode = false;
		hit.SendMessage("OnTriggerStay", rock.collider);
		Assert.False(rock.activeSelf || p.isAntihazard);
		hit.SendMessage("OnTriggerStay", rock.collider);
		Assert.False(p.activatehardshell);
		p.isForcefield = false;
		hit.SendMessage("OnTriggerStay", rock.collider);
		Assert.True(p.activatehardshell);
		p.isHardSkin1 = false;
		p.isAntihazard = p.isImmuneCats = p.isImmuneSnakes = true;
		// With antihazard and both immunities set, lava, cat and snake hits and a WaterLava touch
		// under isSpecialGhost do not kill, but a cat hit after isImmuneCats is cleared does.
		foreach (string m in new[] { "LavaPlayerDead", "PlayerHitCat", "PlayerHitSnake" }) hit.SendMessage(m);
		p.isSpecialGhost = true;
		Scenes.Make("WaterLava", null, typeof(BoxCollider));
		Scenes.Touch("WaterLava");
		Assert.False(p.isDead);
		p.isImmuneCats = false;
		hit.SendMessage("PlayerHitCat");
		Assert.True(p.isDead);
	}

	[Fact]
	public void HitObstacles_CoinAndCratePay()
	{
		playerController p = Play();
		// The coin touch removes the Koinz object and pays 50 points and 10 koinz, sets firstcoin
		// and opens the tutorial panel. The crate then adds 65 points and 10 koinz and shows the
		// koins sprite.
		Scenes.Touch("Koinz");
		Level.player lp = Level.Manager.Player;
		Assert.False(GameObject.Find("Koinz"));
		Assert.Equal(50, lp.earnpoints);
		Assert.Equal(10, lp.earnkoinz);
		Assert.Equal(1, PlayerPrefs.GetInt("firstcoin"));
		Assert.True(hud.Manager.tutorialPanel.activeSelf);
		Scenes.Tap("CloseTutorial", "close");
		Scenes.Touch("Crate");
		Host.Run(1f);
		Assert.Equal(115, lp.earnpoints);
		Assert.Equal(20, lp.earnkoinz);
		Assert.Equal("koins", hud.Manager.powerUpSprite.spriteName);
		Assert.False(GameObject.Find("Crate"));
		GameObject goo = GameObject.Find("Goo");
		// With isMagnet on, after the player moves 3 up, the goo and player end within 0.2 of each
		// other within a second.
		p.isMagnet = true;
		p.transform.position = goo.transform.position;
		Host.Frame(1f / 60f);
		p.transform.position += new Vector3(0f, 3f, 0f);
		Host.Run(1f);
		Assert.True(Vector3.Distance(p.transform.position, goo.transform.position) < 0.2f);
	}

	[Fact]
	public void HazardTypes_ProtectionsWhirlpoolAndRearm()
	{
		playerController p = Play();
		// Creates a hitObstacles of type t at the player's hit point and lets one frame pass for
		// the contact. It then deactivates the obstacle so it acts only once.
		hitObstacles H(hitObstacles.TypeList t)
		{
			hitObstacles h = Scenes.Make("h", null, typeof(hitObstacles)).GetComponent<hitObstacles>();
			h.type = t;
			h.transform.position = p.ScootchAnim.transform.position;
			h.animation = h.gameObject.AddComponent<Animation>();
			h.animationname = "bite";
			Host.Frame(1f / 60f);
			h.gameObject.SetActive(false);
			return h;
		}
		p.isGhostMode = true;
		// Ghost mode passes the coconut, the hard shell takes icycle and venus, the forcefield
		// takes enemy, golem and shark, and isSpecialTraps takes the cat.
		H(hitObstacles.TypeList.coconut);
		p.isGhostMode = false;
		p.isHardSkin1 = true;
		H(hitObstacles.TypeList.icycle);
		Assert.True(p.activatehardshell);
		p.activatehardshell = false;
		H(hitObstacles.TypeList.venus);
		Assert.True(p.activatehardshell);
		p.isHardSkin1 = false;
		p.isForcefield = true;
		foreach (hitObstacles.TypeList t in new[] { hitObstacles.TypeList.enemy, hitObstacles.TypeList.golem, hitObstacles.TypeList.shark }) H(t);
		p.isForcefield = false;
		p.isSpecialTraps = true;
		H(hitObstacles.TypeList.cat);
		p.isSpecialTraps = false;
		p.isImmuneSnakes = true;
		hitObstacles s = H(hitObstacles.TypeList.snake);
		// Stopped and re-enabled, the snake plays bite again on its next frame, yet with
		// isImmuneSnakes the player lives.
		s.animation.Stop();
		s.gameObject.SetActive(true);
		Host.Frame(1f / 60f);
		Assert.Equal("bite", s.animation.playing);
		s.gameObject.SetActive(false);
		Assert.False(p.isDead);
		p.isForcefield = true;
		// Counting PlayerDead on ScootchAnim shows the whirlpool death arrives once.
		Deaths deaths = p.ScootchAnim.AddComponent<Deaths>();
		hitObstacles w = H(hitObstacles.TypeList.whirlpool);
		w.gameObject.SetActive(true);
		Assert.True(p.isWhirlpool);
		// The whirlpool pulls the player from 0.3 off back to its centre in a frame. Even with the
		// forcefield on, it kills between 0.9 and 1.1 s and moves the player to z 100.
		p.transform.position += new Vector3(0.3f, 0f, 0f);
		Host.Frame(1f / 60f);
		Assert.Equal(w.transform.position, p.transform.position);
		Host.Run(0.9f);
		Assert.False(p.isDead);
		Host.Run(0.2f);
		Assert.True(p.isDead);
		Assert.Equal(100f, p.transform.position.z);
		Host.Run(1f);
		Assert.Equal(1, deaths.count);
	}

	// Counts the kill messages that reach the player's Hit.
	class Deaths : MonoBehaviour
	{
		public int count;
		void PlayerDead() { count++; }
	}

	[Fact]
	public void Crates_TypesAndStickeeUnlock()
	{
		playerController p = Play();
		Level.player lp = Level.Manager.Player;
		GameObject C(hitObstacles.TypeList t, string item)
		{
			// Creates a crate at the player's hit point, with Scenes.Fill supplying the
			// CrateController fields, sets its type and item, and runs two frames for the hit.
			GameObject g = Scenes.Make("c", null, typeof(CrateController), typeof(hitObstacles));
			Scenes.Fill(g.GetComponent<CrateController>());
			g.GetComponent<hitObstacles>().type = t;
			g.GetComponent<hitObstacles>().crateitem = item;
			g.transform.position = p.ScootchAnim.transform.position;
			Host.Run(2f / 60f);
			return g;
		}
		C(hitObstacles.TypeList.cratepwrup, "forcefield");
		// Points add up to 30 after the power-up crate, 45 after the empty one (+15), 2060 after
		// the first Stickee unlock (+2015) and 2075 after the repeat (+15).
		Assert.Equal(30, lp.earnpoints);
		Assert.True(p.isForcefield && hud.Manager.forcefielduisprite.gameObject.activeSelf);
		Assert.Equal("PWR-forcefield", hud.Manager.powerUpSprite.spriteName);
		GameObject none = C(hitObstacles.TypeList.cratenone, "");
		Assert.Equal(45, lp.earnpoints);
		Assert.Equal("destroy", none.GetComponent<CrateController>().animation.playing);
		Host.Run(0.7f);
		Assert.False(none.activeSelf);
		Stickeez.SeriesOneProperties s = Stickeez.Manager.Series1[2];
		Assert.True(s.islock);
		// The first default3 crate unlocks Series1[2], stores 1 under its name plus _islock, names
		// it in the extra label and sets firstcrate.
		C(hitObstacles.TypeList.crateStikee, "default3");
		Assert.False(s.islock);
		Assert.Equal(1, PlayerPrefs.GetInt(s.name + "_islock"));
		Assert.Equal(2060, lp.earnpoints);
		Assert.Contains(s.RealName, hud.Manager.extralabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("firstcrate"));
		// Clearing the sprite name lets the check below tell whether the repeat crate set a PWR-
		// sprite.
		hud.Manager.powerUpSprite.spriteName = "";
		C(hitObstacles.TypeList.crateStikee, "default3");
		Assert.Equal(2075, lp.earnpoints);
		// Here == binds before ^, so exactly one of the two holds: earnkoinz is 10, or a PWR-
		// sprite was set.
		Assert.True(lp.earnkoinz == 10 ^ hud.Manager.powerUpSprite.spriteName.StartsWith("PWR-"));
		// A magnet crate turns on isMagnet and activates its FX clone.
		C(hitObstacles.TypeList.cratepwrup, "magnet");
		Assert.True(p.isMagnet && p.ScootchAnim.transform.FindChild("prefabmagnet(Clone)").gameObject.activeSelf);
	}
}
