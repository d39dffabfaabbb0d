/*
 * Builds the game's object trees in code and registers each builder with Engine under its scene
 * name. main_menu creates a GameManager root that holds the managers, the weapons, the HUD, the
 * results window and the options window, next to a MainMenu root and its mode-select window. Each
 * map scene gets a player with a camera, a floor, a backdrop wall and a ModeController object
 * carrying the components for the map's mode. ModeMapsList feeds both scene registration and
 * GameManager.modeMaps, so registered scene names and menu entries come from one list. The names
 * passed to the small helpers make up the paths that Host.Find and Host.Path use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes as its Unity scenes hold them: main_menu, and a map scene for every map
/// in modeMaps, laid out by the map's mode. Every inspector field the scripts read is filled.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// ModeWindow turns each entry into a ModePreview with a sprite named after the mode plus
	/// "_preview".
	/// </summary>
	static readonly Dictionary<GameMode, string> descriptions = new Dictionary<GameMode, string>
	{
		{ GameMode.classic, "Targets grow and shrink away. Each one that vanishes costs a life, and every level adds a target." },
		{ GameMode.fast_aim, "Targets keep appearing. The run ends when every target is up at once." },
		{ GameMode.lightning_gun, "Hold the beam on a target that swings and drifts." },
		{ GameMode.penta, "Targets fly out in waves, with a few shots for each wave." },
		{ GameMode.reflex, "A target flashes up at a random spot. Hit it before it hides." },
		{ GameMode.simple, "One target at a time slides back and forth." },
		{ GameMode.sniper, "Far targets move along their paths. Use the rifle and its scope." },
		{ GameMode.strafing, "A target strafes left and right in short bursts." },
	};

	/// <summary>
	/// Returns a new list on each call, so Register and main_menu each get their own ModeMaps
	/// objects.
	/// </summary>
	public static List<ModeMaps> ModeMapsList()
	{
		return new List<ModeMaps>
		{
			Maps(GameMode.classic, "CLASSIC", "simple_a_plant:A PLANT", "simple_b_plant:B PLANT", "simple_box_long:BOX LONG", "classic_hall:HALL"),
			Maps(GameMode.fast_aim, "FAST AIM", "fast_aim_hall:HALL"),
			Maps(GameMode.lightning_gun, "LIGHTNING GUN", "lightning_gun_hall:HALL"),
			Maps(GameMode.penta, "PENTA", "penta_a_plant:A PLANT", "penta_b_plant:B PLANT", "penta_box_long:BOX LONG"),
			Maps(GameMode.reflex, "REFLEX", "reflex_hall:HALL"),
			Maps(GameMode.simple, "SIMPLE", "simple_hall:HALL"),
			Maps(GameMode.sniper, "SNIPER", "sniper_hall:HALL"),
			Maps(GameMode.strafing, "STRAFING", "strafing_hall:HALL"),
		};
	}

	/// <summary>
	/// Each map entry is split at the colon into a scene name and a menu name at the same index:
	/// "penta_b_plant:B PLANT" loads penta_b_plant and shows "B PLANT". Every mode gets 10 points
	/// per hit and 5 per miss.
	/// </summary>
	static ModeMaps Maps(GameMode mode, string name, params string[] maps)
	{
		return new ModeMaps
		{
			mode = mode, modeName = name, pointsPerHit = 10, pointsPerMiss = 5,
			scene_names = maps.Select(m => m.Split(':')[0]).ToList(),
			menu_names = maps.Select(m => m.Split(':')[1]).ToList(),
		};
	}

	public static void Register()
	{
		Engine.RegisterScene("main_menu", MainMenuScene);
		foreach (ModeMaps maps in ModeMapsList())
			foreach (string scene in maps.scene_names)
			{
				// The lambda captures this local, so each map scene builds its own mode's layout;
				// penta_a_plant, for example, builds PentaKillMode.
				GameMode mode = maps.mode;
				// Only the builder is stored here; the scene's objects are made when the builder
				// runs.
				Engine.RegisterScene(scene, () => MapScene(mode));
			}
	}

	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		// Objects are created active and only then switched off, so an inactive child also hides
		// its own children in the hierarchy.
		if (!active) g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Puts the component on a fresh named child and returns the component; callers reach the
	/// object through its transform or gameObject.
	/// </summary>
	static T Add<T>(string name, Transform parent, bool active = true) where T : Component { return Obj(name, parent, active).AddComponent<T>(); }

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	static Slider Slide(string name, Transform parent, float min, float max)
	{
		Slider s = Add<Slider>(name, parent);
		s.maxValue = max;
		s.minValue = min;
		return s;
	}

	static InputField Field(string name, Transform parent)
	{
		InputField f = Add<InputField>(name, parent);
		// The field's text lives in a child named "Text", so its path ends in
		// ".../SensitivityInput/Text".
		f.textComponent = Label("Text", f.transform);
		return f;
	}

	static void MainMenuScene()
	{
		// The same five crosshair sprites are shared by the HUD and the options window.
		List<Sprite> crosshairs = new[] { "cross_1", "cross_2", "circle", "dot", "none" }.Select(n => new Sprite(n)).ToList();
		GameObject root = Obj("GameManager", null);
		GameManager gm = root.AddComponent<GameManager>();
		gm.modeMaps = ModeMapsList();
		gm.customParams = new float[1];
		// The Prefabs holder is inactive, so the effect objects under it stay hidden templates.
		Transform prefabs = Obj("Prefabs", root.transform, false).transform;
		gm.destroyedTargetPrefab = Obj("DestroyEffect", prefabs);
		gm.hittedTargetPrefab = Obj("HitEffect", prefabs);
		Add<OptionsManager>("OptionsManager", root.transform);
		Add<HighScoresManager>("HighScoresManager", root.transform);
		Add<CustomModeManager>("CustomModeManager", root.transform);
		AudioControl audio = Add<AudioControl>("AudioControl", root.transform);
		audio.music = Add<AudioSource>("Music", audio.transform);
		audio.sound = Add<AudioSource>("Sound", audio.transform);
		// AudioControl looks up clips by these names.
		audio.clips = new[] { "Track", "target_destroy", "metall_hit", "start_game", "empty_click", "snap_shot", "gun_shot" }.Select(n => new AudioClip(n)).ToArray();
		Add<GamepadInput>("GamepadInput", root.transform);
		Add<SaveLoadManager>("SaveLoadManager", root.transform);
		gm.weaponsManager = Weapons(root.transform);
		gm.gameUI = Hud(root.transform, crosshairs);
		// The results window sits under the HUD, so it shows only while GameUI is active, and its
		// labels share names such as Hits with the HUD.
		gm.resultWindow = Results(gm.gameUI.transform);
		gm.optionsWindow = Options(root.transform, crosshairs);
		// Gives the HUD the same options window object that GameManager holds.
		gm.gameUI.options = gm.optionsWindow.gameObject;

		// MainMenu is a separate root, not under GameManager.
		MainMenu menu = Add<MainMenu>("MainMenu", null);
		Label("Title", menu.transform, "AIM TRAINING");
		foreach (ModeMaps maps in gm.modeMaps.OrderBy(m => m.mode))
			Label("Mode" + (int)maps.mode, menu.transform, maps.modeName);
		Label("Options", menu.transform, "OPTIONS");
		Label("Exit", menu.transform, "EXIT");
		menu.modeSelect = ModeWindow();
	}

	static WeaponsManager Weapons(Transform parent)
	{
		WeaponsManager wm = Add<WeaponsManager>("WeaponsManager", parent);
		// All three weapons start inactive; wm.weapons holds them in the order rifle, lightning
		// gun, usual gun.
		SniperRifle rifle = Add<SniperRifle>("SniperRifle", wm.transform, false);
		rifle.fireRate = 1f;
		Add<MeshRenderer>("Model", rifle.transform);
		LightningGun lightning = Add<LightningGun>("LightningGun", wm.transform, false);
		lightning.laser = Add<LineRenderer>("Laser", lightning.transform);
		lightning.impact = Obj("Impact", lightning.transform);
		// The lightning gun's AudioSource sits on the gun's own object, not on a child.
		lightning.sound = lightning.gameObject.AddComponent<AudioSource>();
		Add<MeshRenderer>("Model", lightning.transform);
		UsualGun gun = Add<UsualGun>("UsualGun", wm.transform, false);
		gun.fireRate = 0.25f;
		gun.weaponRenderer = Add<MeshRenderer>("Model", gun.transform);
		gun.readyToFire = new Material("ready");
		gun.reloading = new Material("reloading");
		wm.weapons = new[] { rifle.gameObject, lightning.gameObject, gun.gameObject };
		return wm;
	}

	static GameUI Hud(Transform parent, List<Sprite> crosshairs)
	{
		GameUI ui = Add<GameUI>("GameUI", parent, false);
		ui.normalFov = 60f;
		ui.muzzleFov = 55f;
		// The sniper zoom fields of view, 2 and 4, are far narrower than the normal 60 and the 55
		// used for muzzle.
		ui.sniper1Fov = 2f;
		ui.sniper2Fov = 4f;
		ui.timer = Label("Timer", ui.transform);
		ui.positiveScore = Label("Hits", ui.transform);
		ui.negativeScore = Label("Misses", ui.transform);
		ui.message = Label("Message", ui.transform);
		ui.targeter = Add<Image>("Crosshair", ui.transform);
		ui.crosshairSprites = crosshairs;
		ui.sniperScope = Obj("SniperScope", ui.transform, false);
		ui.sniperScopeBlur = Add<Image>("Blur", ui.sniperScope.transform);
		ui.notBlurred = new Material("sharp");
		ui.blurred = new Material("blurred");
		ui.pauseMenu = Obj("PauseMenu", ui.transform, false);
		Label("Title", ui.pauseMenu.transform, "PAUSE");
		Label("Resume", ui.pauseMenu.transform, "RESUME");
		Label("Options", ui.pauseMenu.transform, "OPTIONS");
		Label("MainMenu", ui.pauseMenu.transform, "MAIN MENU");
		ui.uiCamera = Add<Camera>("UICamera", ui.transform);
		return ui;
	}

	static ResultWindow Results(Transform parent)
	{
		ResultWindow w = Add<ResultWindow>("ResultWindow", parent, false);
		w.mode = Label("Mode", w.transform);
		w.difficulty = Label("Difficulty", w.transform);
		w.totalShots = Label("Shots", w.transform);
		w.totalHits = Label("Hits", w.transform);
		w.totalMisses = Label("Misses", w.transform);
		w.accuracy = Label("Accuracy", w.transform);
		w.avgTimePerHit = Label("AverageTime", w.transform);
		w.totalScore = Label("Score", w.transform);
		w.bestScore = Label("BestScore", w.transform);
		return w;
	}

	static OptionsWindow Options(Transform parent, List<Sprite> crosshairs)
	{
		OptionsWindow w = Add<OptionsWindow>("OptionsWindow", parent, false);
		w.minCrosshairScale = 0f;
		w.maxCrosshairScale = 1f;

		// The assignment stores the section in the window and hands back its transform for the
		// children. Only this section starts active.
		Transform s = (w.sensitivitySection = Obj("Sensitivity", w.transform)).transform;
		w.game = Label("Game", s);
		w.sensitivitySlider = Slide("SensitivitySlider", s, 0.1f, 20f);
		w.sensitivityText = Field("SensitivityInput", s);
		w.mouseInvertionX = Add<Toggle>("InvertX", s);
		w.mouseInvertionY = Add<Toggle>("InvertY", s);
		w.enableGamepad = Add<Toggle>("EnableGamepad", s);
		Transform padRow = Obj("GamepadSensitivityRow", s).transform;
		w.gamepadSensSlider = Slide("GamepadSensSlider", padRow, 0.3f, 30f);
		w.gamepadSens = Field("GamepadSensInput", padRow);
		Transform fireRow = Obj("FireButtonRow", s).transform;
		// The fire button's caption is shared with SelectGamepadKey, which starts disabled.
		w.gamepadFireButton = Label("Text", Obj("FireButton", fireRow).transform);
		SelectGamepadKey select = fireRow.gameObject.AddComponent<SelectGamepadKey>();
		select.fireButtonText = w.gamepadFireButton;
		select.enabled = false;

		Transform c = (w.crosshairSection = Obj("Crosshair", w.transform, false)).transform;
		w.crosshairPreview = Add<Image>("Preview", c);
		// The scale slider takes its range, 0 to 1, from the window's own limits.
		w.crosshairScaleSlider = Slide("ScaleSlider", c, w.minCrosshairScale, w.maxCrosshairScale);
		w.crosshairScaleText = Field("ScaleInput", c);
		w.crosshairName = Label("Name", c);
		w.crosshairSprites = crosshairs;
		w.crosshairColorImage = Add<Image>("Color", c);

		Transform a = (w.audioSection = Obj("Audio", w.transform, false)).transform;
		w.soundSlider = Slide("SoundSlider", a, 0f, 1f);
		w.soundText = Field("SoundInput", a);
		w.musicSlider = Slide("MusicSlider", a, 0f, 1f);
		w.musicText = Field("MusicInput", a);
		w.lightningGunSound = Add<Toggle>("LightningGunSound", a);

		Transform v = (w.videoSection = Obj("Video", w.transform, false)).transform;
		w.aspectCaption = Label("Aspect", v);
		w.aspectSlider = Slide("AspectSlider", v, 0f, 2f);
		w.resolutionCaption = Label("Resolution", v);
		// The maximum is the number of 4:3 resolutions minus one, so each whole step picks one
		// entry; five entries would give 0 to 4.
		w.resolutionSlider = Slide("ResolutionSlider", v, 0f, ResolutionSets.mode4_3.Length - 1);
		w.modeToggle = Add<Toggle>("FullScreen", v);
		w.qualityCaption = Label("Quality", v);
		w.qualitySlider = Slide("QualitySlider", v, 0f, 2f);
		w.fovCaption = Label("Fov", v);
		w.fovSlider = Slide("FovSlider", v, 60f, 110f);
		w.verticalSync = Add<Toggle>("VerticalSync", v);
		w.fpsLimit = Slide("FpsLimitSlider", v, 30f, 300f);
		w.fpsLimitInput = Field("FpsLimitInput", v);

		Transform g = (w.gameSection = Obj("GameSettings", w.transform, false)).transform;
		w.weaponText = Label("WeaponCaption", g, "SHOW WEAPON MODEL");
		w.weaponToggle = Add<Toggle>("WeaponModel", g);
		w.destroyEffectToggle = Add<Toggle>("DestroyEffectToggle", g);
		w.wallsColorImage = Add<Image>("WallsColor", g);
		w.wallsColor2Image = Add<Image>("LinesColor", g);
		w.targetsColorImage = Add<Image>("TargetsColor", g);
		w.targetsColor2Image = Add<Image>("TargetsColor2", g);
		w.missColorImage = Add<Image>("MissColor", g);
		// The order is walls, lines, targets, second target colour, then miss.
		w.colors = new List<Image> { w.wallsColorImage, w.wallsColor2Image, w.targetsColorImage, w.targetsColor2Image, w.missColorImage };
		return w;
	}

	static ModeSelectWindow ModeWindow()
	{
		// A root of its own, inactive until a mode is picked.
		ModeSelectWindow w = Add<ModeSelectWindow>("ModeSelectWindow", null, false);
		Transform t = w.transform;
		w.modeWindowTitle = Label("Title", t);
		w.currentMap = Label("Map", t);
		Transform list = Obj("MapList", t).transform;
		// Four map rows, all inactive at first; no mode in ModeMapsList has more than four maps,
		// and classic has exactly four.
		w.mapItems = new Text[4];
		for (int i = 0; i < w.mapItems.Length; i++)
		{
			Transform row = Obj("Map" + i, list, false).transform;
			Add<Image>("Background", row);
			w.mapItems[i] = Label("Name", row);
		}
		w.currentDifficulty = Label("Difficulty", t);
		GameObject difficulties = Obj("DifficultyList", t, false);
		difficulties.AddComponent<HideList>();
		// Four difficulty labels sit under an inactive list carrying HideList.
		w.difficultyItems = Enumerable.Range(0, 4).Select(i => Label("Item" + i, difficulties.transform)).ToArray();
		w.description = Label("Description", t);
		w.preview = Add<Image>("Preview", t);
		w.modePreviews = descriptions.Select(d => new ModePreview { mode = d.Key, image = new Sprite(d.Key + "_preview"), description = d.Value }).ToArray();
		w.bestScore = Label("BestScore", t);
		w.dropdownSquare = new Sprite("dropdown_square");
		w.dropdownRounded = new Sprite("dropdown_rounded");
		w.dropdownOneSided = new Sprite("dropdown_one_sided");
		// Four parameter rows with 0 to 1 sliders; only Param0 starts active.
		w.customParUI = Enumerable.Range(0, 4).Select(i =>
		{
			// Only the time limit row shows until a mode preset shows more.
			Transform row = Obj("Param" + i, t, i == 0).transform;
			return new CustomParamUI { parent = row.gameObject, caption = Label("Caption", row), slider = Slide("Slider", row, 0f, 1f), inputField = Field("Input", row) };
		}).ToArray();
		return w;
	}

	static BoxCollider Wall(string name, Vector3 position, Vector3 size)
	{
		// Walls are root objects tagged Obstacle; the size sets the box collider's extent.
		BoxCollider wall = Add<BoxCollider>(name, null);
		wall.tag = "Obstacle";
		wall.transform.position = position;
		wall.size = size;
		return wall;
	}

	/// <summary>A target object: a sphere of radius 0.005 times its scale, as the modes scale targets in the hundreds.</summary>
	static GameObject TargetObj(string name, Transform parent, Vector3 position, float scale, bool active = true)
	{
		GameObject g = Obj(name, parent, active);
		g.tag = "Target";
		g.transform.position = position;
		g.transform.localScale = Vector3.one * scale;
		// The radius scales with the object: scale 1 gives 0.005, scale 200 gives 1 and scale 300
		// gives 1.5.
		g.AddComponent<SphereCollider>().radius = 0.005f;
		return g;
	}

	/// <summary>
	/// The player looks along +x at a backdrop wall behind the targets (along +z in sniper mode).
	/// </summary>
	static void MapScene(GameMode mode)
	{
		// The camera is a child tagged MainCamera, so Camera.main finds it and Host.Aim turns the
		// Player as its parent.
		GameObject player = Obj("Player", null);
		PlayerCameraLook look = player.AddComponent<PlayerCameraLook>();
		look.playerCamera = Add<Camera>("Camera", player.transform);
		look.playerCamera.tag = "MainCamera";
		look.sensitivity = new Vector2(2f, 2f);
		// Centred at y -0.1 and 0.2 thick, so the floor's top is at y 0.
		Wall("Floor", new Vector3(0f, -0.1f, 0f), new Vector3(80f, 0.2f, 80f));
		bool sniper = mode == GameMode.sniper;
		// Outside sniper mode the player stands at x -10 facing +x (yaw 90), 13 units from the
		// backdrop at x 3. The sniper stands at z -30 facing +z, 60 units from the backdrop at z
		// 30.
		player.transform.position = sniper ? new Vector3(0f, 4f, -30f) : new Vector3(-10f, 4.061f, -0.337f);
		player.transform.rotation = Quaternion.Euler(0f, sniper ? 0f : 90f, 0f);
		Transform backdrop = (sniper ? Wall("Backdrop", new Vector3(0f, 6f, 30f), new Vector3(60f, 20f, 0.2f)) : Wall("Backdrop", new Vector3(3f, 4f, 0f), new Vector3(0.2f, 14f, 34f))).transform;
		GameObject controller = Obj("ModeController", null);
		controller.tag = "ModeController";
		// An inactive miss mark, used as missPrefab by classic, fast aim and reflex.
		GameObject miss = Obj("MissMark", null, false);
		Transform c = controller.transform;

		switch (mode)
		{
		case GameMode.classic:
			ClassicTrainingMode classic = controller.AddComponent<ClassicTrainingMode>();
			classic.sizeX = 12f;
			classic.sizeY = 6f;
			classic.center = backdrop;
			classic.targetScaleRate = 2f;
			classic.missPrefab = miss;
			classic.lifes = 5;
			classic.startTargetsCount = 1;
			classic.finalTargetsCount = 5;
			classic.difficultyIncreaseTime = 15f;
			classic.player = player;
			classic.lifesText = Add<TextMesh>("Lifes", c);
			classic.levelText = Add<TextMesh>("Level", c);
			Transform pool = Obj("Targets", c).transform;
			// The pool sits at x 2.5, just in front of the backdrop, whose face is at x 2.9. Its
			// five inactive targets match finalTargetsCount.
			pool.position = new Vector3(2.5f, 4f, 0f);
			classic.targetsPool = Enumerable.Range(0, 5).Select(i => TargetObj("Target" + i, pool, pool.position, 1f, false).AddComponent<ScalingTarget>()).ToArray();
			foreach (ScalingTarget target in classic.targetsPool)
				target.targetMode = controller;
			break;
		case GameMode.fast_aim:
			FastAimMode fast = controller.AddComponent<FastAimMode>();
			fast.rate = 1f;
			fast.scaleRate = 0.3f;
			fast.player = player.transform;
			fast.missPrefab = miss;
			fast.centerPoint = backdrop;
			fast.planeSize = new Vector2(12f, 6f);
			// Six fast-aim targets start inactive at the backdrop's centre, with no parent.
			fast.targetsPool = Enumerable.Range(0, 6).Select(i => TargetObj("Target" + i, null, backdrop.position, 1f, false).AddComponent<ScalingTarget>()).ToArray();
			break;
		case GameMode.lightning_gun:
			LightningGunMode lightning = controller.AddComponent<LightningGunMode>();
			lightning.pointsPerSecond = 10f;
			lightning.xSpeed = 7f;
			lightning.ySpeed = 1.5f;
			lightning.yPosMin = 2f;
			lightning.yPosMax = 6.5f;
			lightning.playerCamera = look;
			// The target swings on a pivot at the player, 12 units in front of it.
			c.position = player.transform.position;
			lightning.target = Obj("TargetPivot", c).transform;
			// Scale 200 gives a collider radius of 1; the offset is set in the pivot's local
			// space, so turning the pivot swings the target around.
			TargetObj("Target", lightning.target, Vector3.zero, 200f).transform.localPosition = new Vector3(0f, 0f, -12f);
			break;
		case GameMode.penta:
			PentaKillMode penta = controller.AddComponent<PentaKillMode>();
			penta.minSpeed = 3f;
			penta.maxSpeed = 4.5f;
			penta.restartDistance = 12f;
			penta.restartDelay = 1f;
			penta.shotsPerLaunch = 7;
			penta.startPoint = Obj("StartPoint", c).transform;
			// The start point is at y 0.5, just above the floor, in front of the backdrop.
			penta.startPoint.position = new Vector3(2.5f, 0.5f, 0f);
			// They fly up from the start point, fanned out sideways.
			penta.targets = Enumerable.Range(0, 5).Select(i =>
			{
				GameObject target = TargetObj("Target" + i, c, penta.startPoint.position, 1f);
				// For i from 0 to 4 the x rotations are -30, -15, 0, 15 and 30 degrees.
				target.transform.rotation = Quaternion.Euler(-30f + 15f * i, 0f, 0f);
				MovingTarget moving = target.AddComponent<MovingTarget>();
				moving.axis = MovingAxis.y;
				return moving;
			}).ToArray();
			break;
		case GameMode.reflex:
			ReflexMode reflex = controller.AddComponent<ReflexMode>();
			reflex.centerPoint = backdrop;
			reflex.planeSize = new Vector2(12f, 6f);
			reflex.player = player.transform;
			reflex.missPrefab = miss;
			reflex.activeTime = 1f;
			reflex.notActiveTime = 1f;
			// A single inactive target that holds a reference back to its mode.
			ReflexTarget reflexTarget = TargetObj("Target", c, backdrop.position, 1f, false).AddComponent<ReflexTarget>();
			reflexTarget.mode = reflex;
			reflex.target = reflexTarget.gameObject;
			break;
		case GameMode.simple:
			SimpleMode simple = controller.AddComponent<SimpleMode>();
			// Two targets, Target0 at height 3 and Target1 at 5.5, each starting at z -3 with a
			// travel distance of 6 along z.
			simple.targets = new[] { 3f, 5.5f }.Select((y, i) =>
			{
				SimpleTarget target = TargetObj("Target" + i, null, new Vector3(2.5f, y, -3f), 1f, false).AddComponent<SimpleTarget>();
				target.moveAxis = MovingAxis.z;
				target.distance = 6f;
				return target;
			}).ToArray();
			break;
		case GameMode.sniper:
			SniperMode sniperMode = controller.AddComponent<SniperMode>();
			sniperMode.pauseBetweenTargets = 1f;
			sniperMode.targets = Enumerable.Range(0, 2).Select(i =>
			{
				// i=0 is at x -6 and i=1 at x 6, both at z 25, five units before the backdrop;
				// scale 300 gives them a radius of 1.5.
				Target target = TargetObj("Target" + i, null, new Vector3(-6f + 12f * i, 4f, 25f), 300f, false).AddComponent<Target>();
				target.sniperMode = sniperMode;
				// The first waypoint moves x from 0 to 4 at y 0; the second moves x back to 0
				// while y rises to 1.5.
				target.behaviours = new[] { new TargetBehaviour { name = "strafe", waypoints = new[] { Waypoint(0f, 4f, 0f, 0f), Waypoint(4f, 0f, 0f, 1.5f) } } };
				return target;
			}).ToArray();
			break;
		case GameMode.strafing:
			StrafingMode strafing = controller.AddComponent<StrafingMode>();
			strafing.xSpeed = 2f;
			strafing.playerCamera = look;
			// The target faces the controller, which stands at the player, and strafes sideways.
			c.position = player.transform.position;
			// The target shares the player's y and z, so it stands 12.5 units straight ahead along
			// +x.
			GameObject strafe = TargetObj("Target", null, new Vector3(2.5f, 4.061f, -0.337f), 1f);
			strafe.AddComponent<StrafingTarget>();
			strafing.target = strafe.transform;
			break;
		}
	}

	static TargetWaypoint Waypoint(float fromX, float toX, float fromY, float toY)
	{
		// Each curve has keys at times 0 and 1, holding the start and end values, with a pause of
		// 0.5.
		return new TargetWaypoint
		{
			pause = 0.5f,
			posX = new AnimationCurve(new Keyframe(0f, fromX), new Keyframe(1f, toX)),
			posY = new AnimationCurve(new Keyframe(0f, fromY), new Keyframe(1f, toY)),
		};
	}
}
