// The host's scenes and prefabs, built in code from the game's real classes as the Unity scenes would hold them.
// Art, sound and UI widgets are blank placeholder objects. The tests build their scenes with these builders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	public const string PlayerPrefab = "moody";
	public static readonly string[] HudButtons = {
		"SetPause", "BackMenu", "RestartGame", "SetSkipPanel", "ContinueGame", "NextLevel", "BuyLockables", "GoToShop",
		"SetPowerupPanel", "SetPowerup", "UsePwrUp", "SetPowerupInGame", "SetConfirmPanel", "BuyPowerupNow", "BuyPremium",
		"SetPremiumPanel", "SetFBShare", "StickeezFound", "EndScreenPanel", "SetZone3Panel", "backTutotialButton",
		"nextTutorilaButton", "CloseTutorial", "SetGameOverPanel", "SetContinuesubPanel", "SetMenusubPanel", "SetRetrysubPanel",
		"SetWarningPanel", "SetExtraPanel" };

	// A fresh world: the game scene (0), the menu (1, no scripts of this project), the level scenes and the prefabs.
	// Each level scene's next level is the next row of the zone table, "finish" after the last.
	public static void Setup()
	{
		Host.Reset();
		Host.RegisterScene(0, () => BuildGame());
		Host.RegisterScene(1, () => { });
		int[] levels = ZoneTable().SelectMany(zone => zone.level).Select(row => row.sceneNum).ToArray();
		for (int i = 0; i < levels.Length; i++)
		{
			int scene = levels[i];
			string next = i + 1 < levels.Length ? levels[i + 1].ToString() : "finish";
			Host.RegisterScene(scene, () => BuildLevel(scene, next));
		}
		Host.RegisterPrefab("Stikeez/Series1/" + PlayerPrefab, BuildPlayerPrefab());
		Host.RegisterPrefab("Stikeez/Series2/" + PlayerPrefab, BuildPlayerPrefab());
		GameObject font = new GameObject("English");
		font.AddComponent<UIFont>();
		Host.RegisterPrefab("Fonts/English", font);
		Host.RegisterPrefab("System/LanguageManager", LanguageManager(false));
	}

	// Starts the game as the player does: scene 0, then the frames of start-up until the menu (scene 1) shows.
	public static void StartGame()
	{
		Setup();
		Application.LoadLevel(0);
		for (int i = 0; i < 1200 && Application.loadedLevel != 1; i++) Host.Frame(1f / 60f);
		// The menu's start, as the level's hud.Start does: the transition that closes the loading screen.
		Game.Manager.StartCoroutine(Game.Manager.SetTransition(1));
		Host.Run(2f);
	}

	// What the menu does to open a level: the player's row from the level table, then the load through the transition.
	public static void OpenLevel(string zone, string levelName)
	{
		foreach (Level.Levels z in Level.Manager.properties.zones)
			foreach (Level.contents row in z.level)
				if (z.zoneName == zone && row.levelName == levelName)
				{
					Level.player p = Level.Manager.Player;
					p.Zone = zone; p.levelName = row.levelName; p.Scenenum = row.sceneNum; p.title = row.title;
					p.scanDuration = row.scanDuration; p.isTutorials = row.isTutorials; p.isReadTutorials = row.isReadTutorials;
					p.highscore = row.highscore; p.besttime = row.besttime; p.maxgoo = row.maxgoo; p.maxmoves = row.maxmoves;
					p.mintimer = row.mintimer; p.chapter = row.chapter; p.pageLimit = row.pageLimit;
					p.content = new List<string>(row.content);
					Game.Manager.LoadScene(row.sceneNum, 0.8f);
					Game.Manager.StartCoroutine(Game.Manager.SetTransition(0));
				}
		for (int i = 0; i < 600 && !hud.Manager; i++) Host.Frame(1f / 60f);
	}

	public static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// Fills every unset inspector reference of c with a fresh placeholder named after the field, as a child of c's
	// object. sizes gives the arrays' lengths ("field n, field n"); skip names fields left unset.
	public static void Fill(Component c, string sizes = "", string skip = "")
	{
		Dictionary<string, int> lengths = new Dictionary<string, int>();
		foreach (string entry in sizes.Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = entry.Trim().Split(' ');
			lengths[parts[0]] = int.Parse(parts[1]);
		}
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsDefined(typeof(HideInInspector), false) || Array.IndexOf(skip.Split(' '), f.Name) >= 0) continue;
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (!typeof(Object).IsAssignableFrom(type)) continue;
			if (!f.FieldType.IsArray) { if (!(Object)f.GetValue(c)) f.SetValue(c, Placeholder(type, f.Name, c.gameObject)); continue; }
			if (f.GetValue(c) != null && ((Array)f.GetValue(c)).Length > 0) continue;
			int length;
			Array array = Array.CreateInstance(type, lengths.TryGetValue(f.Name, out length) ? length : 1);
			for (int i = 0; i < array.Length; i++) array.SetValue(Placeholder(type, f.Name + i, c.gameObject), i);
			f.SetValue(c, array);
		}
	}

	static Object Placeholder(Type type, string name, GameObject parent)
	{
		if (type == typeof(GameObject)) return Make(name, parent);
		if (typeof(Component).IsAssignableFrom(type)) return Make(name, parent, type).GetComponent(type);
		Object asset = type == typeof(Material) ? new Material(Shader.Find("Diffuse")) : (Object)Activator.CreateInstance(type, true);
		asset.name = name;
		return asset;
	}

	static Level.contents Row(string name, int scene, bool tutorial = false)
	{
		Level.contents row = new Level.contents();
		row.levelName = name; row.sceneNum = scene; row.scanDuration = 2f; row.maxgoo = 3; row.maxmoves = 5; row.mintimer = 30f;
		row.isTutorials = tutorial; row.chapter = tutorial ? 1 : -1; row.pageLimit = tutorial ? 2 : -1; row.content = new string[0];
		return row;
	}

	public static Level.Levels[] ZoneTable()
	{
		Level.Levels beach = new Level.Levels(), sea = new Level.Levels(), desert = new Level.Levels();
		beach.zoneName = "Beach"; beach.level = new[] { Row("1", 2, true), Row("2", 3, true), Row("3", 4) };
		sea.zoneName = "Sea"; sea.level = new[] { Row("1", 5, true) };
		desert.zoneName = "Desert"; desert.level = new[] { Row("1", 6) };
		return new[] { beach, sea, desert };
	}

	static GameObject LanguageManager(bool active)
	{
		GameObject go = new GameObject("LanguageManager");
		go.SetActive(false);
		go.AddComponent<Localization>();
		go.AddComponent<Language>();
		go.SetActive(active);
		return go;
	}

	// The persistent scene: Game, Level, Stickeez, IAP and FacebookSocial on one object that Game keeps, and the
	// LanguageManager, which keeps itself.
	public static Game BuildGame()
	{
		LanguageManager(true);
		GameObject root = new GameObject("Game");
		root.SetActive(false);
		Level level = root.AddComponent<Level>();
		level.properties = new Level.Zones();
		level.properties.zones = ZoneTable();
		level.Player = new Level.player();
		Stickeez stickeez = root.AddComponent<Stickeez>();
		stickeez.Series1 = new Stickeez.SeriesOneProperties[24];
		stickeez.Series2 = new Stickeez.SeriesTwoProperties[24];
		for (int i = 0; i < 24; i++)
		{
			stickeez.Series1[i] = new Stickeez.SeriesOneProperties();
			stickeez.Series1[i].name = (Stickeez.CharListSeries1)i;
			stickeez.Series1[i].RealName = stickeez.Series1[i].name.ToString();
			stickeez.Series2[i] = new Stickeez.SeriesTwoProperties();
			stickeez.Series2[i].name = (Stickeez.CharListSeries2)i;
			stickeez.Series2[i].RealName = stickeez.Series2[i].name.ToString();
		}
		stickeez.Series1[0].isUsed = true;
		stickeez.Series1[0].playerprefabname = PlayerPrefab;
		stickeez.Series2[0].isUsed = true;
		stickeez.Series2[0].playerprefabname = PlayerPrefab;
		root.AddComponent<IAP>();
		root.AddComponent<FacebookSocial>();
		Game game = root.AddComponent<Game>();
		game.SeriesType = "series1";
		game.amountcontinue = 50;
		game.priceairtank = 60; game.priceantihazard = 100; game.priceforcefield = 80;
		game.priceghostmode = 120; game.pricemagnet = 20; game.pricesupercharge = 100;
		game.loadingfxvalue = new[] { new Vector3(1f, 1f, 1f), new Vector3(2f, 2f, 1f) };
		Fill(game, "loadingfxmat 2, DeathSound 3");
		game.fadeColor.enabled = false;
		foreach (Component c in new Component[] { game.randomnote, game.preloaderBar, game.preloaderText })
			c.transform.parent = game.loadingScreen.transform;
		root.SetActive(true);
		return game;
	}

	// The player prefab: root tagged "Player", its "Hit" child, the ScootchObj mesh, the Zzz object, trails and ghost.
	public static GameObject BuildPlayerPrefab()
	{
		GameObject root = new GameObject(PlayerPrefab);
		root.SetActive(false);
		root.tag = "Player";
		root.AddComponent<SphereCollider>();
		root.AddComponent<Rigidbody>();
		playerController player = root.AddComponent<playerController>();
		GameObject hit = Make("Hit", root, typeof(SphereCollider), typeof(Animation), typeof(playerHit));
		hit.GetComponent<SphereCollider>().isTrigger = true;
		hit.GetComponent<playerHit>().parentObj = root;
		player.ScootchAnim = hit;
		player.ScootchObj = Make("ScootchObj", root, typeof(MegaStretch), typeof(MegaBend), typeof(SkinnedMeshRenderer));
		player.ScootchObj.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		player.layermask = 1;
		Fill(player, "meshAnim 1");
		return root;
	}

	static GameObject Panel(string name, GameObject parent, float y)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = new Vector3(0f, y, 0f);
		return go;
	}

	// A level scene: camera, hud with its widgets and buttons, start and scan points, and a few level objects. Its
	// RestartGame button carries its scene number and NextLevel the next level's, as the scene's inspector holds them.
	public static hud BuildLevel(int scene, string next)
	{
		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(SmoothFollow2D), typeof(CameraController));
		camera.tag = "MainCamera";
		camera.GetComponent<SmoothFollow2D>().enabled = false;

		GameObject goo = Make("GooGroup", null, typeof(countgoo));
		for (int i = 0; i < 3; i++)
		{
			GameObject g = Make("Goo", goo, typeof(SphereCollider), typeof(gooorientation), typeof(hitObstacles));
			g.transform.localPosition = new Vector3(3f + 2f * i, 1f, 0f);
			g.GetComponent<hitObstacles>().type = hitObstacles.TypeList.goo;
			Fill(g.GetComponent<gooorientation>());
			Fill(g.GetComponent<hitObstacles>(), "", "EffectObj");
		}
		LevelObject("Koinz", new Vector3(-3f, 1f, 0f), hitObstacles.TypeList.koinz);
		Fill(LevelObject("Crate", new Vector3(-6f, 1f, 0f), hitObstacles.TypeList.cratekoinz).AddComponent<CrateController>());
		Make("Water", null, typeof(BoxCollider)).transform.localPosition = new Vector3(0f, -20f, 0f);
		LevelObject("Spike1", new Vector3(12f, -5f, 0f), hitObstacles.TypeList.enemy);
		GameObject capsule = Make("Capsule", null, typeof(SphereCollider), typeof(capsulecorp));
		capsule.transform.localPosition = new Vector3(20f, 5f, 0f);
		capsule.GetComponent<capsulecorp>().go = Make("Confetti", capsule);
		capsule.GetComponent<capsulecorp>().go.SetActive(false);

		GameObject hudObj = new GameObject("hud");
		hudObj.SetActive(false);
		hud h = hudObj.AddComponent<hud>();
		h.warningPanel = Panel("warningPanel", hudObj, 1000f);
		h.extrapanel = Panel("extrapanel", hudObj, 3000f);
		h.confirmPanel = Panel("confirmPanel", hudObj, 3000f);
		h.premiumPanel = Panel("premiumPanel", hudObj, 3000f);
		h.EndScreenObj = Panel("EndScreenObj", hudObj, 4000f);
		h.ZoneScreenObj = Panel("ZoneScreenObj", hudObj, 4000f);
		h.poweruppanel = Panel("poweruppanel", hudObj, -500f);
		h.startingpoint = Make("Start", null);
		Transform ground = Make("Cube", null, typeof(BoxCollider)).transform;
		ground.localPosition = new Vector3(0f, -1f, 0f);
		ground.localScale = new Vector3(8f, 1f, 1f);
		h.FromToObj = new[] { Make("ScanFrom", null), Make("ScanTo", null) };
		h.FromToObj[0].transform.localPosition = new Vector3(10f, 20f, -10f);
		h.FromToObj[1].transform.localPosition = new Vector3(0f, 0f, -10f);
		h.StarsObj = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			h.StarsObj[i] = Make("Star" + i, hudObj, typeof(UISprite)).GetComponent<UISprite>();
			Make("Shine", h.StarsObj[i].gameObject, typeof(UISprite));
		}
		GameObject powerUp = Make("PowerUp", hudObj, typeof(Animation));
		h.powerUpSprite = Make("powerUpSprite", powerUp, typeof(UISprite)).GetComponent<UISprite>();
		Fill(h, "pausePanel 2, gameoverPanel 2, SwipeAnimation 2, HandCursors 3, premiumamount 4, powerupcountlabel 6, pwrupspritepanel 6, spritepremium 4", "target targetHit confirmButtonEvent");
		foreach (string handler in HudButtons)
		{
			ButtonEvent button = Make(handler, hudObj, typeof(ButtonEvent)).GetComponent<ButtonEvent>();
			button.target = hudObj;
			button.functionName = handler;
			if (handler == "BuyPowerupNow") h.confirmButtonEvent = button;
			if (handler == "SetWarningPanel" || handler == "SetExtraPanel") button.param = "none";
			if (handler == "RestartGame") button.param = scene.ToString();
			if (handler == "NextLevel") button.param = next;
		}
		h.oxygenPanel.transform.localPosition = new Vector3(0f, -100f, 0f);
		foreach (GameObject panel in h.pausePanel.Concat(h.gameoverPanel).Concat(new[] { h.tutorialPanel, h.PanelBG, h.loadingPanel }))
			panel.SetActive(false);

		hudObj.SetActive(true);
		return h;
	}

	static GameObject LevelObject(string name, Vector3 position, hitObstacles.TypeList type)
	{
		GameObject go = Make(name, null, typeof(SphereCollider), typeof(hitObstacles));
		go.transform.localPosition = position;
		hitObstacles obstacle = go.GetComponent<hitObstacles>();
		obstacle.type = type;
		obstacle.sphersize = 0.5f;
		Fill(obstacle, "", "EffectObj");
		return go;
	}

	// Taps the hud button of that name, as NGUI sends OnClick to a tapped button.
	// The param, when given, is what the button carries; else it keeps its own. False if there is no such button.
	public static bool Tap(string name, string param = null)
	{
		GameObject button = GameObject.Find(name);
		if (!button || !button.GetComponent<ButtonEvent>()) return false;
		if (param != null) button.GetComponent<ButtonEvent>().param = param;
		button.SendMessage("OnClick");
		Host.Frame(1f / 60f);
		return true;
	}

	// Moves the player's Hit onto the object and sends the trigger contact, as Unity's physics would. False if there is
	// no such object with a collider.
	public static bool Touch(string name)
	{
		GameObject target = GameObject.Find(name);
		if (!target || !target.GetComponent<Collider>()) return false;
		GameObject player = GameObject.FindWithTag("Player");
		GameObject hit = player.transform.FindChild("Hit").gameObject;
		player.transform.position += target.transform.position - hit.transform.position;
		Collider other = target.GetComponent<Collider>();
		hit.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		hit.SendMessage("OnTriggerStay", other, SendMessageOptions.DontRequireReceiver);
		Host.Frame(1f / 60f);
		return true;
	}

	// Puts the player on the surface, on its top under the player, and sends the landing contacts as Unity's physics
	// would: OnCollisionEnter to the player with the contact and the surface's normal, and the player's collider to
	// the surface. False if there is no such object with a collider.
	public static bool Land(string name)
	{
		GameObject surface = GameObject.Find(name);
		if (!surface || !surface.GetComponent<Collider>()) return false;
		GameObject player = GameObject.FindWithTag("Player");
		BoxCollider box = surface.GetComponent<BoxCollider>();
		Vector3 normal = surface.transform.up;
		Vector3 top = surface.transform.position + normal * (box ? box.size.y * surface.transform.lossyScale.y / 2f : 0f);
		Vector3 point = player.transform.position - normal * Vector3.Dot(player.transform.position - top, normal);
		player.transform.position = point + normal * player.GetComponent<SphereCollider>().radius;
		player.SendMessage("OnCollisionEnter", new Collision(surface.collider, new[] { new ContactPoint(point, normal) }), SendMessageOptions.DontRequireReceiver);
		surface.SendMessage("OnCollisionEnter", new Collision(player.collider, new[] { new ContactPoint(point, -normal) }), SendMessageOptions.DontRequireReceiver);
		Host.Frame(1f / 60f);
		return true;
	}

	// Presses on the player, moves the pointer dx, dy screen pixels over a few frames and lets go, as Unity would.
	public static void Drag(float dx, float dy)
	{
		Host.Press(GameObject.FindWithTag("Player"));
		Host.Frame(1f / 60f);
		for (int i = 0; i < 10; i++)
		{
			Host.MovePointer(dx / 10f, dy / 10f);
			Host.Frame(1f / 60f);
		}
		Host.Release();
		Host.Frame(1f / 60f);
	}
}
