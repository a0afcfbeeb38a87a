// The host's part (what the Unity editor's scenes hold): each scene's objects, with the names, tags and
// inspector values that the game's scripts look up, and blank art.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Track t is built as scene LevelManager.FirstTrackScene + t, so LanromexArena is scene 3 and
	/// Harbor is scene 6. A level's track number selects its scene in the same way.
	/// </summary>
	public static readonly string[] TrackScenes = { "LanromexArena", "Sultanahmet", "Kadikoy", "Harbor" };
	// A track is laid out for the level's car: as wide as the circle it drives at mod 0 with an arrow held (Falcon, Siesta).
	public static readonly float[] TrackRadius = { 38f, 52f };

	/// <summary>
	/// Registers the scene builders under the same build indices that LevelManager loads: 0 for the
	/// loader, 1 for the main menu, 2 for level selection and 3 onward for tracks.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, "Loader", Loader);
		Engine.RegisterScene(1, "MainMenu", MainMenu);
		Engine.RegisterScene(2, "LevelSelection", LevelSelection);
		for (int t = 0; t < TrackScenes.Length; t++)
		{
			// The loop copies t because a C# for loop shares one variable across all iterations.
			// Without the copy, every track lambda would see t's final value of 4.
			int track = t;
			Engine.RegisterScene(LevelManager.FirstTrackScene + t, TrackScenes[t], () => Track(track));
		}
	}

	// ---------- helpers ----------
	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
	{
		// The tag is set when the object is made. Parenting resets the local position to zero, so
		// a caller that needs a position must set it after this returns.
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null) { go.transform.parent = parent.transform; go.transform.localPosition = Vector3.zero; }
		return go;
	}

	static T Add<T>(string name, Action<T> set = null) where T : Component, new() { return Add(Obj(name), set); }

	static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
	{
		// The set action runs right after the component is added. Fields that a script reads must
		// therefore be filled inside set, not later.
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	static Texture2D Tex(string name) { return new Texture2D(name); }
	static Texture2D[] Texs(params string[] names) { return names.Select(Tex).ToArray(); }
	/// <summary>
	/// Children are named prefix plus their index, for example Wheel0 to Wheel7, and all sit at the
	/// parent's origin.
	/// </summary>
	static GameObject[] Children(GameObject parent, string prefix, int count) { return Enumerable.Range(0, count).Select(i => Obj(prefix + i, parent)).ToArray(); }

	// A skin of count styles; names are "index=name", the others are called "style N".
	static GUISkin Skin(int count, params string[] names)
	{
		// For example, Skin(8, "7=loading") names styles 0 to 6 "style 0" to "style 6" and style 7
		// "loading". Each entry needs an '=' and an index below count, or parsing or indexing
		// throws.
		GUISkin skin = new GUISkin { customStyles = Enumerable.Range(0, count).Select(i => new GUIStyle("style " + i)).ToArray() };
		foreach (string[] n in names.Select(n => n.Split('=')))
			skin.customStyles[int.Parse(n[0])].name = n[1];
		return skin;
	}

	/// <summary>
	/// Each scene that fades builds its own FadeManager, using a texture named fade.
	/// </summary>
	static FadeInOutScript Fader() { return Add<FadeInOutScript>("FadeManager", f => f.fadeTexture = Tex("fade")); }

	// ---------- scene 0: the loader, and the LevelManager that outlives every scene ----------
	public static GameObject LevelManagerObject()
	{
		GameObject go = Obj("LevelManager");
		go.AddComponent<LevelManager>();
		// The saved cups of the first mode shown: one blank a level.
		Add<SaveLoadManager>(go, s => s.cupDataArray = Enumerable.Repeat(" ", 9).ToArray());
		go.AddComponent<FeederScript>();
		return go;
	}

	static void Loader()
	{
		// The loader skin has 8 styles, and only style 7 is named (loading).
		Add<SemiLoaderScript>("Loader", s => { s.emptyProgressBar = Tex("bar_empty"); s.fullProgressBar = Tex("bar_full"); s.guiSkin = Skin(8, "7=loading"); });
		LevelManagerObject();
	}

	// ---------- scene 1: the main menu and the garage ----------
	static GameObject GarageCar(string name, GameObject parent)
	{
		GameObject car = Obj(name, parent);
		Add<CarModeScript>(car, m => CarMods(m, car));
		return car;
	}

	/// <summary>
	/// Shared by garage cars and race cars. It adds four mod objects, Mod0 to Mod3, and eight
	/// wheels, Wheel0 to Wheel7. It also adds stop lights, which start switched off.
	/// </summary>
	static void CarMods(CarModeScript m, GameObject car)
	{
		m.carModObjects = Children(car, "Mod", 4);
		m.Wheels = Children(car, "Wheel", 8);
		m.stops = Obj("StopLights", car);
		m.stops.SetActive(false);
	}

	static void MainMenu()
	{
		Fader();
		GameObject garage = Obj("Garage");
		// Falcon comes first and Siesta second, so index (int)LevelData.LDCar in ChangeGarageCars
		// selects the matching garage car.
		ChangeGarageCars cars = Add<ChangeGarageCars>(garage, g => g.garageCars = new[] { GarageCar("GarageFalcon", garage), GarageCar("GarageSiesta", garage) });
		GameObject screen = Obj("MenuScreen");
		screen.AddComponent<Renderer>();
		MenuScreen menuScreen = Add<MenuScreen>(screen, m => { m.cGCars = cars; m.menuScreenImages = Texs("mode_tutorial", "mode_time_trial", "mode_vs_ai", "mode_survival"); });
		GameObject start = Obj("StartButton");
		Add<MenuStartButton>(start, b => b.pointB = new Vector3(0, 0, -0.2f));
		GameObject sound = Obj("MenuSound");
		GameObject music = Obj("MenuMusic", sound);
		// The emitter starts the menu music event in its own Start, because startEventOnAwake
		// defaults to true.
		FMOD_StudioEventEmitter emitter = Add<FMOD_StudioEventEmitter>(music, e => e.path = "event:/DFF/Menu");
		MenuSoundScript menuSound = Add<MenuSoundScript>(sound, s => { s.soundObject = music; s.emitter = emitter; });
		GameObject menu = Obj("MainMenu");
		MainMenu main = Add<MainMenu>(menu, m => { m.MenuSkin = Skin(3, "0=welcome", "1=login", "2=logout"); m.menuScreen = menuScreen; });
		// settings is assigned after MainMenu exists, because SettingsGUI keeps a reference back
		// to main. MainMenu.OnGUI reads settings.isSettingsOn, so settings must be set before the
		// first GUI pass.
		main.settings = Add<SettingsGUI>(menu, s =>
		{
			s.guiSkin = Skin(22, "0=back", "2=title", "14=heading", "19=link", "20=name", "21=fx");
			s._MainMenu = main;
			s.mSs = menuSound;
			s.LanguagesSelect = new bool[2];
			s.labelText = "SETTINGS";
			s.nameLabel = "PLAYER";
			s.soundMute = "SOUND";
			s.background = Tex("settings_background");
			s.tradeMarkImg = Tex("trademark");
		});
	}

	// ---------- scene 2: level selection ----------
	static void LevelSelection()
	{
		FadeInOutScript fader = Fader();
		// A newly built LevelManager object goes through Engine.Prefab, and LevelSelectionMenu
		// keeps the result as lManager.
		GameObject prefab = Engine.Prefab(LevelManagerObject());
		Add<LevelSelectionMenu>("LevelSelection", l =>
		{
			l.lManager = prefab;
			l.fMan = fader;
			l.background = Tex("levels_background");
			l.guiSkin = Skin(19, "0=menu", "2=title", "4=level", "5=target", "6=target_value", "7=track", "14=locked", "15=locked_level", "16=overlay_20", "17=overlay_21", "18=postable_level");
			// Eight mod images: Falcon mk0 to mk3, then Siesta mk0 to mk3, so there are four for
			// each car.
			l.modsTexture = Texs("falcon_mk0", "falcon_mk1", "falcon_mk2", "falcon_mk3", "siesta_mk0", "siesta_mk1", "siesta_mk2", "siesta_mk3");
			l.weather = Texs("day", "night");
			l.lapNo = Texs("laps_3", "laps_5", "laps_7");
			l.rotationType = Texs("cw", "ccw");
			l.cupImgs = Texs("cup_gold", "cup_silver", "cup_bronze");
			l.messages = new[] { "TIP: HOLD AN ARROW TO DRIFT", "TIP: PICK UP NOS ON THE TRACK", "TIP: BEAT THE TARGET TO UNLOCK THE NEXT LEVEL" };
			l.emptyProgressBar = Tex("bar_empty");
			l.fullProgressBar = Tex("bar_full");
			// The chained assignment gives all four fields one shared array instance, so a change
			// made through any one of them shows in all four.
			l.valModTexture = l.valTrackNames = l.valTargetTimeLabel = l.valTargetTime = new[] { new Vector2(5, 5) };
			l.ButtonScale = new Vector2(8, 9);
			l.buttonScale = new Vector2(5, 5);
			l.labelTextPos = new Vector2(2, 12);
			l.backButLast = 1.1f;
			// test and the three overlay fields all receive 10.
			l.test = l.overlayX = l.overlayY = l.overlayZ = 10;
		});
	}

	// ---------- scenes 3 and on: the tracks ----------
	public static Vector3 WayPoint(Rotation rotation, int index, int count)
	{
		// (int)LevelData.LDCar must be 0 or 1 to index TrackRadius.
		float radius = TrackRadius[(int)LevelData.LDCar], a = index * 2 * Mathf.PI / count, side = rotation == Rotation.cw ? 1 : -1;
		return new Vector3(side * radius * (1 - Mathf.Cos(a)), 0, radius * (float)Math.Sin(a));
	}

	static GameObject WayPoints(string name, Rotation rotation)
	{
		// The reach radius is 40% of the track radius. For Falcon that is 0.4 × 38 = 15.2.
		GameObject root = Obj(name);
		// The checkpoints are as wide as the road between them.
		root.AddComponent<WayPointManager>().reachRadius = 0.4f * TrackRadius[(int)LevelData.LDCar];
		// Eight children are made in order. WayPoint0 sits at the origin and is the child that
		// WayPointManager treats as index 0 when it counts a lap.
		for (int i = 0; i < 8; i++) Obj("WayPoint" + i, root).transform.position = WayPoint(rotation, i, 8);
		return root;
	}

	static GameObject RaceCar(string name, string tag, SelectionDataHolder.Car type, Vector3 position, bool ai)
	{
		GameObject car = Obj(name, null, tag);
		car.transform.position = position;
		// Freezing Y position and X/Z rotation keeps the car moving and turning only on the ground
		// plane.
		Add<Rigidbody>(car, b => { b.mass = 25; b.drag = 1; b.angularDrag = 6; b.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ; });
		Add<CarMain>(car, m =>
		{
			m.AICar = ai;
			// changeSlide follows ai, so it is true only for AI cars.
			m.changeSlide = ai;
			// Tire0 to Tire3 go to tireFR, tireFL, tireRR and tireRL. Tire4 to Tire7 go to the
			// four S fields in the same order.
			Transform[] t = Children(car, "Tire", 8).Select(g => g.transform).ToArray();
			m.tireFR = t[0]; m.tireFL = t[1]; m.tireRR = t[2]; m.tireRL = t[3];
			m.tireFRS = t[4]; m.tireFLS = t[5]; m.tireRRS = t[6]; m.tireRLS = t[7];
			m.tireFLDummy = Obj("TireFLDummy", car).transform;
			m.tireFRDummy = Obj("TireFRDummy", car).transform;
			m.targetDummy = Obj("TargetDummy", car).transform;
			m.targetDummy2 = Obj("TargetDummy2", car).transform;
			// The slave is a child of TargetDummy2, not of the car, so it follows that dummy.
			m.targetDummy2Slave = Obj("TargetDummy2Slave", m.targetDummy2.gameObject).transform;
			m.exhaust = Children(car, "Exhaust", 4);
			m.smokey = Obj("Smoke", car).AddComponent<ParticleSystem>();
		});
		Add<CarSoundScript>(car, s => s.isAiCar = ai);
		Add<CarDataCard>(car, c => c.racerType = type);
		car.AddComponent<BoostControl>();
		// AI cars get an AICarController that starts disabled. Player cars get
		// ThrottleAndSteerControl instead.
		if (ai) Add<AICarController>(car, a => a.enabled = false);
		else car.AddComponent<ThrottleAndSteerControl>();
		Add<CarModeScript>(car, m => CarMods(m, car));
		// The car's collider sits on a Body child with radius 1.5, not on the car object itself.
		Add<SphereCollider>(Obj("Body", car), c => c.radius = 1.5f);
		return car;
	}

	/// <summary>
	/// x is a viewport fraction from 0 at the left edge to 1 at the right, so 0.86 places the right
	/// arrow near the right edge. The texture is scaled to 12% of the screen and starts hidden.
	/// </summary>
	static GUITexture Arrow(string name, GameObject parent, float x)
	{
		GameObject go = Obj(name, parent);
		go.transform.position = new Vector3(x, 0.1f, 0);
		go.transform.localScale = new Vector3(0.12f, 0.12f, 1);
		return Add<GUITexture>(go, g => { g.texture = Tex(name); g.enabled = false; });
	}

	/// <summary>
	/// A power-up is a trigger sphere of radius 3 that starts inactive.
	/// </summary>
	static GameObject PowerUp(string name, GameObject parent, PowerUps.powerUpType type, Vector3 position)
	{
		GameObject node = Obj(name, parent);
		node.transform.position = position;
		Add<PowerUps>(node, p => p.boosterType = type);
		Add<SphereCollider>(node, c => { c.isTrigger = true; c.radius = 3; });
		node.SetActive(false);
		return node;
	}

	static void Track(int track)
	{
		bool survival = SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.survival;
		// Runs first, as the script execution order sets it.
		GeneralInitializer init = Obj("GeneralInitializer").AddComponent<GeneralInitializer>();
		// Both player cars start at the same spot, and GeneralInitializer.Awake keeps only index
		// LevelData.LDCar active. In vs_AI, AI cars 1, 2 and 3 follow, with car types 1, 0 and 1
		// at (-4, 0, -10), (0, 0, -12) and (4, 0, -10).
		init.playerCars = new[]
		{
			RaceCar("Falcon", "Player", SelectionDataHolder.Car.sahin, new Vector3(0, 0, -6), false),
			RaceCar("Siesta", "Player", SelectionDataHolder.Car.fiesta, new Vector3(0, 0, -6), false)
		};
		// The grid is within reach of the finish line, so every car is ranked from way point 1 alike.
		if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI)
			for (int i = 1; i <= 3; i++)
				RaceCar("AICar" + i, "Enemy", (SelectionDataHolder.Car)(i % 2), new Vector3(i == 2 ? 0 : 4 * (i - 2), 0, i == 2 ? -12 : -10), true);
		Obj("TargetDummy(Clone)");

		// GameManager is built before ControlManager and InGameGUI because both store it.
		GameManager gameManager = Obj("GameManager").AddComponent<GameManager>();
		GameObject controls = Obj("ControlManager");
		Add<ControlManager>(controls, c =>
		{
			c.gMan = gameManager;
			c.lArrow = Arrow("LeftArrow", controls, 0.02f);
			c.rArrow = Arrow("RightArrow", controls, 0.86f);
			c.steeringWheelBase = Arrow("SteeringWheelBase", controls, 0.4f);
			c.steeringWheelTop = Arrow("SteeringWheelTop", controls, 0.4f);
		});
		FadeInOutScript fader = Fader();
		RankingScript ranking = Obj("RankingManager").AddComponent<RankingScript>();
		// Survival adds SE_RankingManager alongside RankingManager. WayPointManager looks up both
		// by these exact names, so renaming either breaks that lookup.
		if (survival) Obj("SE_RankingManager").AddComponent<SE_RankingManager>();
		Obj("SoundManager").AddComponent<SoundManager>();
		GameObject ambience = Obj("Ambience");
		GameObject ambienceSound = Obj("AmbienceSound", ambience);
		Add<FMOD_StudioEventEmitter>(ambienceSound, e => e.path = "event:/DFF/Ambience");
		Add<InGameSoundControl>(ambience, s => s.sGmo = ambienceSound);

		GameObject boosts = Obj("BoostManager");
		Add<BoostManager>(boosts, b =>
		{
			b.BoostSummonRatio = 5;
			// NosNode1 sits at way point 2 and the second node at way point 5, both in the level's
			// direction. Survival turns the second node into a tire booster.
			b.boostNodes = new[]
			{
				PowerUp("NosNode1", boosts, PowerUps.powerUpType.nosBooster, WayPoint(LevelData.Rotation, 2, 8)),
				PowerUp(survival ? "TireNode" : "NosNode2", boosts, survival ? PowerUps.powerUpType.tireBooster : PowerUps.powerUpType.nosBooster, WayPoint(LevelData.Rotation, 5, 8))
			};
		});
		Add<AutoCameraPerspective>(Obj("Main Camera", null, "Camera"));
		Obj("PositionBoard").AddComponent<RacerPos>();
		// Both needles are driven the same way, because tachometer inherits speedometer unchanged.
		Obj("mph needle").AddComponent<speedometer>();
		Obj("rpm needle").AddComponent<tachometer>();
		Obj("LightRealTime").AddComponent<Light>();
		Obj("NightObjects");
		GameObject water = Obj("Water");
		water.AddComponent<Renderer>();
		Add<AnimatedUVs>(water, a => a.uvAnimationRate = new Vector2(0.1f, 0));

		// Both direction sets are built, and each is sized by the current car's radius.
		GameObject cw = WayPoints("WayPointsCW", Rotation.cw), ccw = WayPoints("WayPointsCCW", Rotation.ccw);
		Add<TrackVariationsManager>("TrackVariations", v =>
		{
			// wpMan starts as the cw set. The roots go into wpRootList in the order cw, then ccw.
			v.wpMan = cw.GetComponent<WayPointManager>();
			v.wpRootList.Add(new RotationChangeRoot { RotatableObjects = cw });
			v.wpRootList.Add(new RotationChangeRoot { RotatableObjects = ccw });
			// The Snow and Rain particle objects are both built switched off.
			v.pSystem = new[] { "Snow", "Rain" }.Select(n => { GameObject p = Obj(n); p.SetActive(false); return p.AddComponent<ParticleSystem>(); }).ToArray();
			v.rootList.Add(new MaterialChangeNode { changeMat = new Material(), textureArray = Texs("road", "road_snow") });
		});

		Add<FlagManager>("FlagManager", f => f.flag = Tex("flag"));
		GameObject gui = Obj("InGameGUI");
		Timer timer = gui.AddComponent<Timer>();
		Add<StartLights>(gui, s => { s.timer = timer; s.startLightTextures = Texs("lights_go", "lights_1", "lights_2", "lights_3", "lights_off"); });
		// Survival gets an InGameMenuGUI with no fields set. Every other mode gets an InGameGUI
		// wired to the ranking, game manager and timer.
		if (survival)
			gui.AddComponent<InGameMenuGUI>();
		else
			Add<InGameGUI>(gui, g =>
			{
				g.rScript = ranking;
				g.gMan = gameManager;
				g.tMan = timer;
				g.inGameSkin = Skin(8, "0=pause", "1=time", "2=label", "3=lap_time", "4=pause_menu", "5=exit", "7=pause_off");
				g.endGameSkin = Skin(14, "3=result", "8=end_button", "9=share", "13=unlock");
				g.bestTimeLabel = "BEST";
				g.lastTimeLabel = "LAST";
				g.lapLabel = "LAP";
				g.posLabel = "POS";
				g.backGround = Tex("pause_background");
				g.bestLastTimeBack = Tex("hud_times");
				g.currentTimeBack = Tex("hud_time");
				g.lapPosBack = Tex("hud_lap_pos");
				g.endBackImg = Tex("end_background");
				g.endBackUnlock = Tex("unlock_background");
				g.fbShareBut = Tex("share");
				g.cupsImg = Texs("cup_gold", "cup_silver", "cup_bronze", "cup_none");
				g.modsImg = Texs("falcon_mk1", "falcon_mk2", "falcon_mk3", "siesta_mk0", "siesta_mk1", "siesta_mk2", "siesta_mk3");
			});
		// The old pause menu stays in the scene switched off; InGameGUI draws the pause menu.
		Add<PauseMenuGUI>("PauseMenu", p => { p.guiSkin = Skin(19); p.enabled = false; });
	}
}
