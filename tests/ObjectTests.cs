/*
 * Drives moving, breaking and hazardous level objects through timed sequences. Most checks open
 * Beach level 2 through Lvl, or through InPlay when the player must be landed and draggable. Each
 * then adds one prop with Scenes.Make, sets its public fields, and advances time with Host.Run or
 * one-frame F steps while reading positions, angles, animation names and flags. Player contact is
 * sent by hand: Land delivers OnCollisionEnter to both sides, and trigger props get the player's
 * Hit collider.
 */
using UnityEngine;
using Xunit;

public class ObjectTests
{
	/// <summary>
	/// One frame at 60 frames per second, the step used by every single-frame advance here.
	/// </summary>
	const float F = 1f / 60f;

	/// <summary>
	/// Opens Beach level 2 and runs one frame, so the level exists but nothing has been tapped or
	/// landed yet.
	/// </summary>
	static playerController Lvl()
	{
		Scenes.StartGame();
		Scenes.OpenLevel("Beach", "2");
		Host.Frame(F);
		return GameObject.FindWithTag("Player").GetComponent<playerController>();
	}

	// The player in play, landed on the ground and ready to be dragged, the camera come to it.
	static playerController InPlay()
	{
		playerController p = Lvl();
		Scenes.Tap("SetSkipPanel");
		Scenes.Tap("CloseTutorial", "close");
		Scenes.Land("Cube");
		Host.Run(3f);
		return p;
	}

	// The player lands on top of g: both sides get the contact, as Unity's physics would send it.
	static void Land(playerController p, GameObject g)
	{
		// Only the player's side carries a contact point, at g's position with an upward normal,
		// which reads as landing on top; g's side gets the collider alone.
		p.SendMessage("OnCollisionEnter", new Collision(g.GetComponent<Collider>(), new[] { new ContactPoint(g.transform.position, Vector3.up) }));
		g.SendMessage("OnCollisionEnter", new Collision(p.GetComponent<Collider>()));
	}

	[Fact]
	public void BreakablePlatform_BreaksFadesAndGoes()
	{
		playerController p = InPlay();
		GameObject b = Scenes.Make("Breakable", null, typeof(Animation), typeof(BoxCollider), typeof(BreakablePlatform));
		// A renderer two levels down, under a part child, lets the fade be measured on a piece's
		// material alpha.
		Renderer piece = Scenes.Make("piece", Scenes.Make("part", b), typeof(Renderer)).GetComponent<Renderer>();
		b.transform.position = p.transform.position + Vector3.right;
		Host.Frame(F);
		Assert.Equal("idle", b.GetComponent<Animation>().playing);
		// The drag at once switches the animation from idle to break and disables the box
		// collider. At 0.12 s the piece's alpha is between 0.2 and 0.5 and the platform is still
		// active; by 0.47 s it is inactive.
		Scenes.Drag(0f, 100f);
		Assert.Equal("break", b.GetComponent<Animation>().playing);
		Assert.False(b.GetComponent<BoxCollider>().enabled);
		Host.Run(0.12f);
		Assert.InRange(piece.material.color.a, 0.2f, 0.5f);
		Assert.True(b.activeSelf);
		Host.Run(0.35f);
		Assert.False(b.activeSelf);
	}

	[Fact]
	public void BreakablePlatform_AngleGhostWallSupercharger()
	{
		playerController p = InPlay();
		GameObject b = Scenes.Make("Breakable", null, typeof(Animation), typeof(BoxCollider), typeof(BreakablePlatform));
		BoxCollider box = b.GetComponent<BoxCollider>();
		b.transform.position = p.transform.position + Vector3.right;
		Host.Run(0.1f);
		// Ghost mode turns the box into a trigger within a frame, and it is solid again once ghost
		// mode is off.
		p.isGhostMode = true;
		Host.Frame(F);
		Assert.True(box.isTrigger);
		// Neither a drag while isOnBreakableWall nor a frame with BreakableEnable false breaks the
		// platform. The supercharger FX with isSupercharger set does break it, and using it clears
		// isSupercharger.
		p.isGhostMode = false; p.isOnBreakableWall = true;
		Scenes.Drag(0f, 100f);
		Assert.False(box.isTrigger);
		Assert.Equal("idle", b.GetComponent<Animation>().playing);
		p.isOnBreakableWall = false; p.BreakableEnable = false;
		Host.Frame(F);
		Assert.Equal("idle", b.GetComponent<Animation>().playing);
		p.SetFX("supercharger"); p.isSupercharger = true;
		Host.Frame(F);
		Assert.Equal("break", b.GetComponent<Animation>().playing);
		Assert.False(p.isSupercharger);
	}

	[Fact]
	public void Collapsing_FramesThenFallsWithPlayer()
	{
		playerController p = Lvl();
		GameObject g = Scenes.Make("Collapsing", null, typeof(Rigidbody), typeof(Renderer), typeof(BoxCollider), typeof(Collapsing));
		Collapsing c = g.GetComponent<Collapsing>();
		// Scenes.Fill supplies breakingtexture, here with four entries, so the current texture can
		// be compared by identity.
		Scenes.Fill(c, "breakingtexture 4");
		Host.Frame(F);
		// Landing parents the player to the platform. The texture is the second entry by 0.45 s
		// and the fourth by 1.05 s, with the body still kinematic. By 1.35 s the collider is off,
		// gravity is on and the player is unparented with its own gravity back; the platform is
		// inactive by 1.75 s.
		Land(p, g);
		Assert.Same(g.transform, p.transform.parent);
		Host.Run(0.45f);
		Assert.Same(c.breakingtexture[1], g.renderer.material.mainTexture);
		Host.Run(0.6f);
		Assert.Same(c.breakingtexture[3], g.renderer.material.mainTexture);
		Assert.True(g.rigidbody.isKinematic);
		Host.Run(0.3f);
		Assert.False(g.GetComponent<BoxCollider>().enabled);
		Assert.True(g.rigidbody.useGravity);
		Assert.Null(p.transform.parent);
		Assert.True(p.rigidbody.useGravity);
		Assert.True(g.activeSelf);
		Host.Run(0.4f);
		Assert.False(g.activeSelf);
	}

	[Fact]
	public void Collapsing3d_ClipsThenReleasesPlayer()
	{
		playerController p = Lvl();
		GameObject g = Scenes.Make("Collapsing", null, typeof(Rigidbody), typeof(Animation), typeof(BoxCollider), typeof(Collapsing3d));
		Animation a = g.GetComponent<Animation>();
		Host.Frame(F);
		Assert.Equal("base", a.playing);
		// Landing sets isCollapse. The clips run base, first by 0.75 s, second by 1.05 s and third
		// by 1.65 s with the player still parented. By 1.85 s the player is released, isCollapse
		// is cleared and the platform is gone.
		Land(p, g);
		Assert.True(p.isCollapse);
		Host.Run(0.75f);
		Assert.Equal("first", a.playing);
		Host.Run(0.3f);
		Assert.Equal("second", a.playing);
		Host.Run(0.6f);
		Assert.Equal("third", a.playing);
		Assert.Same(g.transform, p.transform.parent);
		Host.Run(0.2f);
		Assert.Null(p.transform.parent);
		Assert.False(p.isCollapse);
		Assert.False(g.activeSelf);
	}

	[Fact]
	public void TrapDoor_TurnsHalfEveryInterval()
	{
		Host.Reset();
		TrapDoor d = Scenes.Make("TrapDoor", null, typeof(TrapDoor)).GetComponent<TrapDoor>();
		// With interval 1, the door holds 0 through the first second and is mid-turn at 1.45 s. It
		// reaches 180 by 1.75 s, is turning past 180 at 2.75 s and is back at 0 by 3.25 s.
		d.isTest = true; d.interval = 1f; d.offset = 10f;
		Host.Run(1f);
		Assert.Equal(0f, d.transform.localEulerAngles.z, 3);
		Host.Run(0.45f);
		Assert.InRange(d.transform.localEulerAngles.z, 20f, 170f);
		Host.Run(0.3f);
		Assert.Equal(180f, d.transform.localEulerAngles.z, 3);
		Host.Run(1f);
		Assert.InRange(d.transform.localEulerAngles.z, 190f, 350f);
		Host.Run(0.5f);
		Assert.Equal(0f, d.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void TrapDoor_VerticalLetsGoAndPauses()
	{
		playerController p = InPlay();
		TrapDoor d = Scenes.Make("TrapDoor", null, typeof(TrapDoor)).GetComponent<TrapDoor>();
		// A vertical door reaches 90 by 1.75 s. A pressed player with onRotating set is let go,
		// with isDragged false once the door reaches 270 a second later. SetPauseGame then holds
		// the door still for two seconds.
		d.isVertical = true; d.interval = 1f; d.offset = 10f;
		Host.Run(1.75f);
		Assert.Equal(90f, d.transform.localEulerAngles.z, 3);
		Host.Press(p.gameObject);
		p.onRotating = true;
		Host.Run(1f);
		Assert.Equal(270f, d.transform.localEulerAngles.z, 3);
		Assert.False(p.isDragged);
		Game.Manager.SetPauseGame();
		Host.Run(2f);
		Assert.Equal(270f, d.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void SpringPlatform_LaunchesPlayerAwayFromDir()
	{
		playerController p = Lvl();
		GameObject g = Scenes.Make("Spring", null, typeof(BoxCollider), typeof(SpringPlatform));
		SpringPlatform s = g.GetComponent<SpringPlatform>();
		s.particleInstantiate = Scenes.Make("Sparks", null, typeof(ParticleSystem));
		Scenes.Make("Sub", s.particleInstantiate, typeof(ParticleSystem));
		// dirObj sits 2 units along the spring's local y. With the spring turned 90 degrees about
		// z, that points along -x, matching the (-17, 0, 0) launch velocity.
		s.dirObj = Scenes.Make("Dir", g);
		s.dirObj.transform.localPosition = new Vector3(0f, 2f, 0f);
		g.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
		Host.Run(0.4f);
		// The spawned Sparks clone is parented to the spring at local (0, 0, -3).
		Transform sparks = g.transform.FindChild("Sparks(Clone)");
		Assert.Equal(new Vector3(0f, 0f, -3f), sparks.localPosition);
		Land(p, g);
		// Vector3 == compares approximately, unlike Assert.Equal, so small float error in the
		// velocity is tolerated.
		Assert.True(new Vector3(-17f, 0f, 0f) == p.rigidbody.velocity);
		Assert.False(p.rigidbody.useGravity);
		// The player also takes the spring's 90-degree z rotation and flies without gravity, and
		// the Sub particle system under the sparks plays.
		Assert.Equal(90f, p.transform.localEulerAngles.z, 3);
		Assert.True(sparks.FindChild("Sub").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void TeleporterSystem_MovesPlayerToOut()
	{
		playerController p = Lvl();
		GameObject g = Scenes.Make("Teleporter", null, typeof(TeleporterSystem));
		TeleporterSystem t = g.GetComponent<TeleporterSystem>();
		Scenes.Fill(t);
		// With the teleporter at x 50 and OutObj 10 units to its right, the exit is at (60, 0, 0).
		// dirObj one unit up gives the (0, 7, 0) exit velocity.
		g.transform.position = new Vector3(50f, 0f, 0f);
		t.OutObj.transform.localPosition = new Vector3(10f, 0f, 0f);
		t.dirObj.transform.localPosition = new Vector3(0f, 1f, 0f);
		Collider hit = p.transform.FindChild("Hit").GetComponent<Collider>();
		Vector3 start = p.transform.position;
		Host.Frame(F);
		// An entry on the first frame does nothing; after 0.3 s the same entry teleports the
		// player and plays the particle system.
		g.SendMessage("OnTriggerEnter", hit);
		Assert.Equal(start, p.transform.position);
		Host.Run(0.3f);
		g.SendMessage("OnTriggerEnter", hit);
		Assert.Equal(new Vector3(60f, 0f, 0f), p.transform.position);
		Assert.True(new Vector3(0f, 7f, 0f) == p.rigidbody.velocity);
		Assert.True(t.particlesystem.isPlaying);
	}

	[Fact]
	public void MoveAround_GoesToAndBack()
	{
		Host.Reset();
		MoveAround m = Scenes.Make("Mover", null, typeof(MoveAround)).GetComponent<MoveAround>();
		m.To = Scenes.Make("To", null).transform;
		m.To.localPosition = new Vector3(4f, 0f, 0f);
		// With speed 2 and To at x 4, the mover is near x 2 after 1 s, facing rotationA 90. It
		// reaches x 4 at about 2 s, turns to rotationB 270 and is back near x 3 at 2.5 s.
		m.speed = 2f; m.rotationA = 90f; m.rotationB = 270f;
		Host.Run(1f);
		Assert.InRange(m.transform.localPosition.x, 1.9f, 2.1f);
		Assert.Equal(90f, m.transform.localEulerAngles.y, 3);
		Host.Run(1.5f);
		Assert.InRange(m.transform.localPosition.x, 2.9f, 3.1f);
		Assert.Equal(270f, m.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void Rotate360_TurnsWrapsAndPauses()
	{
		Lvl();
		rotate360 r = Scenes.Make("Rotating", null, typeof(rotate360)).GetComponent<rotate360>();
		// z holds 0 for the first 0.2 s, then rises. From 89, one frame takes it to 91, past
		// maxrotation 90, and the next frame wraps it to minrotation 10; SetPauseGame stops
		// further turning.
		r.offset = 2f; r.maxrotation = 90f; r.minrotation = 10f;
		Host.Run(0.2f);
		Assert.Equal(0f, r.transform.localEulerAngles.z, 3);
		Host.Run(0.2f);
		Assert.InRange(r.transform.localEulerAngles.z, 2f, 20f);
		r.transform.localEulerAngles = new Vector3(0f, 0f, 89f);
		Host.Frame(F);
		Assert.Equal(91f, r.transform.localEulerAngles.z, 3);
		Host.Frame(F);
		Assert.Equal(10f, r.transform.localEulerAngles.z, 3);
		Game.Manager.SetPauseGame();
		Host.Frame(F);
		Assert.Equal(10f, r.transform.localEulerAngles.z, 3);
	}

	[Fact]
	public void ToGiz_SlidesHidesAndReturns()
	{
		Host.Reset();
		ToGiz z = Scenes.Make("Giz", null, typeof(SphereCollider), typeof(ToGiz)).GetComponent<ToGiz>();
		z.go = Scenes.Make("GizTo", null);
		z.go.transform.localPosition = new Vector3(0f, 4f, 0f);
		z.childObj = Scenes.Make("Blade", z.gameObject);
		// With duration 1 and Style.Once, the object is partway at 0.5 s and at y 4 by 1.1 s with
		// the blade child hidden and the collider off. isReturn puts it back at the origin by 1.3
		// s. By 3.1 s the child and collider are back and it is moving out again.
		z.duration = 1f; z.isReturn = true; z.style = UITweener.Style.Once;
		Host.Run(0.5f);
		Assert.InRange(z.transform.localPosition.y, 1f, 3f);
		Host.Run(0.6f);
		Assert.Equal(4f, z.transform.localPosition.y);
		Assert.False(z.childObj.activeSelf);
		Assert.False(z.GetComponent<SphereCollider>().enabled);
		Host.Run(0.2f);
		Assert.Equal(Vector3.zero, z.transform.localPosition);
		Host.Run(1.8f);
		Assert.True(z.childObj.activeSelf);
		Assert.True(z.GetComponent<SphereCollider>().enabled);
		Assert.True(z.transform.localPosition.y > 0f);
	}

	[Fact]
	public void IceDrop_FallsWhileYettiAttacks()
	{
		playerController p = Lvl();
		// Player and yeti are 12 units apart vertically at x 100, within reach, so the yeti
		// attacks and sets isIceDrop.
		p.transform.position = new Vector3(100f, 0f, 0f);
		YettiAttack y = Scenes.Make("Yetti", null, typeof(Animation), typeof(YettiAttack)).GetComponent<YettiAttack>();
		y.transform.position = new Vector3(100f, -12f, 0f);
		y.layer = 1; y.animation = y.GetComponent<Animation>(); y.parentObj = y.gameObject;
		IceDrop d = Scenes.Make("IceDrop", null, typeof(IceDrop)).GetComponent<IceDrop>();
		Scenes.Fill(d);
		d.fromObj.transform.localPosition = new Vector3(0f, 5f, 0f);
		// The ice tween starts from fromObj's local y 5 and lasts 0.5 s. The ice is at 5 at 0.3 s,
		// between 1 and 4 at 0.9 s, and back at 5 at 1.15 s.
		TweenPosition tw = d.iceObj.AddComponent<TweenPosition>();
		tw.from = d.fromObj.transform.localPosition; tw.duration = 0.5f;
		Host.Run(0.3f);
		Assert.True(hud.Manager.isIceDrop);
		Assert.Equal("attack", y.animation.playing);
		Assert.Equal(5f, d.iceObj.transform.localPosition.y);
		Host.Run(0.6f);
		Assert.InRange(d.iceObj.transform.localPosition.y, 1f, 4f);
		Host.Run(0.25f);
		Assert.Equal(5f, d.iceObj.transform.localPosition.y);
		// At x 300 the player is out of reach: the flag clears, the yeti idles and the ice stays
		// at y 5.
		p.transform.position = new Vector3(300f, 0f, 0f);
		Host.Run(1f);
		Assert.False(hud.Manager.isIceDrop);
		Assert.Equal("idle", y.animation.playing);
		Assert.Equal(5f, d.iceObj.transform.localPosition.y);
	}

	[Fact]
	public void LavaSpawn_OnByTimeOrSplash()
	{
		playerController p = Lvl();
		Collider hit = p.transform.FindChild("Hit").GetComponent<Collider>();
		LavaSpawn a = Scenes.Make("LavaA", null, typeof(ParticleSystem), typeof(BoxCollider), typeof(LavaSpawn)).GetComponent<LavaSpawn>();
		LavaSpawn b = Scenes.Make("LavaB", null, typeof(ParticleSystem), typeof(BoxCollider), typeof(LavaSpawn)).GetComponent<LavaSpawn>();
		Scenes.Fill(a); Scenes.Fill(b);
		// a cycles by time with interval and duration 1. b has isTrigger set and starts only from
		// the LavaSplash that lists it.
		a.interval = 1f; a.duration = 1f; b.isTrigger = true;
		LavaSplash s = Scenes.Make("GolemSmasher", null, typeof(LavaSplash)).GetComponent<LavaSplash>();
		s.lavascript = new[] { b };
		Host.Frame(F);
		s.SendMessage("SplashLava");
		Assert.True(b.particlesystem.isPlaying);
		Assert.False(a.particlesystem.isPlaying);
		// At 0.6 s neither a's nor b's trigger stay kills the player; by 1.1 s a is playing and
		// its stay does kill.
		Host.Run(0.6f);
		b.SendMessage("OnTriggerStay", hit);
		a.SendMessage("OnTriggerStay", hit);
		Assert.False(p.isDead);
		Host.Run(0.5f);
		Assert.True(a.particlesystem.isPlaying);
		a.SendMessage("OnTriggerStay", hit);
		Assert.True(p.isDead);
	}

	[Fact]
	public void GolemSmash_WalksSmashesSplashesTurns()
	{
		playerController p = Lvl();
		GolemSmash g = Scenes.Make("Golem", null, typeof(Animation), typeof(GolemSmash)).GetComponent<GolemSmash>();
		g.animation = g.GetComponent<Animation>(); g.golemObj = g.gameObject;
		// Heading from x 50 towards To at x 60, the golem is near x 52 after 1 s, facing 90
		// degrees. It stops at about x 54.25, short of the smasher at x 55, and plays attack.
		g.speed = 0.5f; g.rotationA = 90f; g.rotationB = 270f;
		g.From = Scenes.Make("FromGolem", null, typeof(SphereCollider)).transform;
		g.To = Scenes.Make("ToGolem", null, typeof(SphereCollider)).transform;
		g.transform.position = g.From.position = new Vector3(50f, 0f, 0f);
		g.To.position = new Vector3(60f, 0f, 0f);
		LavaSpawn lava = Scenes.Make("Lava", null, typeof(ParticleSystem), typeof(BoxCollider), typeof(LavaSpawn)).GetComponent<LavaSpawn>();
		Scenes.Fill(lava);
		lava.isTrigger = true;
		lava.transform.position = new Vector3(80f, 0f, 0f);
		GameObject smasher = Scenes.Make("GolemSmasher", null, typeof(SphereCollider), typeof(LavaSplash));
		smasher.GetComponent<LavaSplash>().lavascript = new[] { lava };
		smasher.transform.position = new Vector3(55f, 0f, 0f);
		Collider hit = p.transform.FindChild("Hit").GetComponent<Collider>();
		Host.Run(1f);
		Assert.InRange(g.transform.position.x, 51.8f, 52.2f);
		Assert.Equal(90f, g.transform.localEulerAngles.y, 3);
		Host.Run(1.5f);
		Assert.Equal("attack", g.animation.playing);
		Assert.InRange(g.transform.position.x, 54.1f, 54.4f);
		// The lava at x 80 is not yet deadly at 2.5 s. A second later it kills, the golem's audio
		// plays and the golem has not moved.
		lava.SendMessage("OnTriggerStay", hit);
		Assert.False(p.isDead);
		Host.Run(1f);
		lava.SendMessage("OnTriggerStay", hit);
		Assert.True(p.isDead);
		Assert.True(g.GetComponent<AudioSource>().isPlaying);
		Assert.InRange(g.transform.position.x, 54.1f, 54.4f);
		Host.Run(1f);
		// The golem walks again by 4.5 s, and by 7 s it faces rotationB 270 between x 57 and 59.5.
		Assert.Equal("walk", g.animation.playing);
		Host.Run(2.5f);
		Assert.Equal(270f, g.transform.localEulerAngles.y, 3);
		Assert.InRange(g.transform.position.x, 57f, 59.5f);
	}

	[Fact]
	public void SandStorm_BlowsOnAndOff()
	{
		Host.Reset();
		SandStorm s = Scenes.Make("SandStorm", null, typeof(ParticleSystem), typeof(SandStorm)).GetComponent<SandStorm>();
		s.isTest = true;
		ParticleSystem ps = s.GetComponent<ParticleSystem>();
		// isTest timing: off at 0.5 s, on at 1.5 s, off at 2.5 s and on again at 3.5 s.
		Host.Run(0.5f);
		Assert.False(ps.isPlaying);
		Host.Run(1f);
		Assert.True(ps.isPlaying);
		Host.Run(1f);
		Assert.False(ps.isPlaying);
		Host.Run(1f);
		Assert.True(ps.isPlaying);
	}
}
