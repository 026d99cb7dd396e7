// The FirstPlayable scene: the game itself (menus, level screens, the match controller, prefabs). GamePart makes the
// start, the level select, the level screen and a level's prefabs; the parts of other issues take the GameParts it
// returns and add their objects with one line each in FirstPlayable.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	/// <summary>The interface's layer: only the screens' cameras see it, so a tap on the map never reaches a button.</summary>
	const int UILayer = 5;

	/// <summary>The objects of FirstPlayable that the other parts of the scene wire to.</summary>
	public class GameParts {
		public GameController controller;
		public Camera mainCamera;
		public GameScreen loadingScreen, levelSelectScreen, levelScreen;
		public GameObject levelInfo, hud, onlinePause;
	}

	/// <summary>The download base (PvP levels, the remote localization); a port on this machine unless BASE_URL says.</summary>
	public static string BaseURL { get { return Environment.GetEnvironmentVariable("BASE_URL") ?? "http://localhost:8765/"; } }

	static void FirstPlayable() {
		GameParts game = GamePart();
		// The parts of other issues go here, one line each: e.g. MenusPart(game);
		StorePart(game);
		PowersPart(game);
		MenusPart(game);
		PvpPart(game);
	}

	static GameParts GamePart() {
		var g = new GameParts();
		g.loadingScreen = ScreenObject("Loading GameScreen", true, false);
		g.levelSelectScreen = ScreenObject("Level Select GameScreen", false, true);
		g.levelScreen = ScreenObject("Level GameScreen", false, false);
		Obj("Panel", Obj("HealthBar_Holder"));

		// The main camera looks at the map (bases at z 0) and lets the player pan and zoom it.
		GameObject cameraObject = Obj("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, 0, -10);
		g.mainCamera = cameraObject.AddComponent<Camera>();
		g.mainCamera.orthographic = true;
		g.mainCamera.cullingMask = ~(1 << UILayer);
		cameraObject.AddComponent<UICamera>();
		UIFramePanZoom panZoom = cameraObject.AddComponent<UIFramePanZoom>();
		Set(panZoom, "loadScreen", None<GameScreen>());

		// The theme, its sounds (one clip per sound name) and the effects it hands out.
		GameObject lookObject = Obj("LookAndFeel");
		LookAndFeel look = lookObject.AddComponent<LookAndFeel>();
		look.XMLPath = "XML";
		// Each effect with the DestroyParticle flag of the pool it returns to (the birth effect is the bases' own).
		foreach (var effect in new (string field, string pool)[] { ("unitBirth", null), ("unitDeath", "unitDeathPartice"),
			("unitWinkOut", "unitDamageParticle"), ("baseDeath", "baseDeathParticle"), ("blueBaseGrowth", "blueBaseGrowthParticle"),
			("redBaseGrowth", "redBaseGrowthParticle"), ("greenBaseGrowth", "greenBaseGrowthParticle"), ("orangeBaseGrowth", "orangeBaseGrowthParticle"),
			("cannonBlast", "cannonFire"), ("laserBlast", "laserFire"), ("cannonBulletHit", "cannonHit"), ("laserImpactFlash", "laserHit") })
			Set(look, effect.field, Effect(effect.field, effect.pool));
		LookAndFeelController lookController = lookObject.AddComponent<LookAndFeelController>();
		lookController.lookToUse = look;
		Leave<OpenLevelButton>(lookController);
		foreach (var field in typeof(LookAndFeel).GetFields()) {
			if (field.FieldType == typeof(SoundEffect)) field.SetValue(look, Sound(field.Name));
			if (field.FieldType == typeof(SoundEffect[])) field.SetValue(look, new[] { Sound(field.Name) });
		}
		Obj("Sounds").AddComponent<SoundProviderScriptCustom>().sounds = typeof(LookAndFeel).GetFields()
			.Where(f => f.FieldType == typeof(string) && f.Name != "XMLPath").Select(f => (string)f.GetValue(look)).Concat(new[] { "gunDeath" })
			.Select(Clip).ToArray();
		LocalizationManager localization = Obj("LocalizationManager").AddComponent<LocalizationManager>();
		localization.localLocalizationFile = (TextAsset)Resources.Load("Localization");
		Set(localization, "remoteLocalizationURL", BaseURL + "Localization.csv");

		// The match controller with the AI beside it.
		GameObject controllerObject = Obj("GameController");
		g.controller = controllerObject.AddComponent<GameController>();
		EnemyAIControl ai = controllerObject.AddComponent<EnemyAIControl>();
		ai.playerPrefab = Runtime.CreatePrefab("AIPlayer", go => go.AddComponent<AIPlayer>());
		controllerObject.AddComponent<EnemyAIPowerupController>();
		g.controller.cameraControlScript = panZoom;
		g.controller.levelSelectGameScreen = g.levelSelectScreen;

		// Pointer input on the map: taps and circle drags (ElementSelector), units and bases picked from them.
		GameObject selectorObject = Obj("ElementSelector");
		selectorObject.tag = "ElementSelector";
		ElementSelector selector = selectorObject.AddComponent<ElementSelector>();
		selector.gamecontroller = g.controller;
		selector.selectionStyle = ElementSelector.SelectionStyle.ReportSelectionArea;
		selector.gameplayScreen = g.levelScreen;
		selector.selectedBase = selector.lastSelectedBase = None<Base>();
		selector.baseDestinationTarget = Obj("Destination Target", selectorObject);
		selector.baseDestinationTarget.AddComponent<Renderer>();
		selector.moveDestinationParticle = Obj("Move Destination", selectorObject, false);
		selector.moveDestinationParticle.AddComponent<TweenColor>();
		selector.UnitsSelectedLabels = Obj("Selected Units", selectorObject, false);
		selector.blueUnits = Obj("Blue Units", selector.UnitsSelectedLabels).AddComponent<UILabel>();
		selector.redUnits = Obj("Red Units", selector.UnitsSelectedLabels).AddComponent<UILabel>();
		selector.greenUnits = Obj("Green Units", selector.UnitsSelectedLabels).AddComponent<UILabel>();
		selector.orangeUnits = Obj("Orange Units", selector.UnitsSelectedLabels).AddComponent<UILabel>();
		selectorObject.AddComponent<UnitSelection>();
		selectorObject.AddComponent<BaseSelection>();
		GameObject circleObject = Obj("Selecting Circle");
		circleObject.AddComponent<LineRenderer>();
		circleObject.AddComponent<SelectingCircle>().duration = .3f;

		// The singletons the level and its bases ask for.
		Leave<DragAndDropPowerup>(Obj("PowerupInventory").AddComponent<PowerupInventory>());
		Obj("IconBackgroundPicker").AddComponent<IconBackgroundPicker>();
		ResolutionSwitchController resolution = Obj("ResolutionSwitchController").AddComponent<ResolutionSwitchController>();
		resolution.pvpButton = InterfaceButton("PvP Button", g.levelSelectScreen.gameObject);
		resolution.pvpButton.SetActive(false);
		Leave<UILabel>(resolution);
		Obj("UIAdManager").AddComponent<UIAdManager>();

		// The loading screen: the catalogue's progress, then the level select (or the tutorial on a first run).
		LevelSelector levelSelector = Obj("LevelSelector").AddComponent<LevelSelector>();
		levelSelector.lookAndFeelController = lookController;
		UILoadScreen loadScreen = levelSelector.loadScreen = Obj("Load Screen", g.loadingScreen.gameObject).AddComponent<UILoadScreen>();
		loadScreen.gameScreenToCallOnComplete = g.levelSelectScreen;
		Set(loadScreen, "helpScreen", None<GameScreen>());
		UILoadScreenMainProgressBar mainBar = Obj("Load Bar", loadScreen.gameObject).AddComponent<UILoadScreenMainProgressBar>();
		mainBar.loadingBar = mainBar.gameObject.AddComponent<EnergyBar>();
		mainBar.valueLabel = Obj("Loading Percentage", mainBar.gameObject).AddComponent<UILabel>();
		Set(loadScreen, "_mainProgressBar", mainBar);
		UILoadScreenProgressBar levelsBar = Obj("Levels Bar", loadScreen.gameObject).AddComponent<UILoadScreenProgressBar>();
		levelsBar.loadGroupName = "Total";
		Leave<UILabel>(levelsBar);

		// The level select: one set whose first button the level list copies for the other levels, and the info
		// bubble (a second tap on the level, or a tap on the bubble, starts it) with the powers' costs.
		g.levelInfo = Obj("Level Info", g.levelSelectScreen.gameObject);
		g.levelInfo.layer = UILayer;
		g.levelInfo.AddComponent<BoxCollider>();
		g.levelInfo.AddComponent<UIPanel>();
		UIAdvancedButton bubble = g.levelInfo.AddComponent<UIAdvancedButton>();
		Leave<OpenLevelButton>(bubble);
		bubble.levelNumberLabel = Obj("Level Number", g.levelInfo, false).AddComponent<UILabel>();
		bubble.setNameLabel = Obj("Set Name", g.levelInfo, false).AddComponent<UILabel>();
		bubble.changeBoard = Obj("Change Powers", g.levelInfo, false);
		bubble.powersOb = Obj("Powers", g.levelInfo, false);
		foreach (string power in new[] { "reinforcements", "Shield", "Berserker", "Laser", "Cannon" }) {
			DragAndDropPowerup powerButton = Obj(power, bubble.powersOb).AddComponent<DragAndDropPowerup>();
			powerButton.powerupQuantity = Obj(power + " Cost", bubble.powersOb).AddComponent<UILabel>();
			Leave<DragAndDropPowerup>(powerButton);
			Leave<ChangePowersTutorial>(powerButton);
		}
		LevelList levelList = levelSelector.levelList = Obj("Level List", g.levelSelectScreen.gameObject).AddComponent<LevelList>();
		LevelSet levelSet = Obj("Level Set", levelList.gameObject).AddComponent<LevelSet>();
		levelList.levelSets = new[] { levelSet };
		levelSet.ScrollGrid = Obj("Grid", Obj("Scroll Panel", levelSet.gameObject)).AddComponent<UIGrid>();
		OpenLevelButton levelButton = InterfaceButton("Level 1", levelSet.ScrollGrid.gameObject).AddComponent<OpenLevelButton>();
		levelButton.infoBox = g.levelInfo;
		levelButton.levelSet = levelSet;
		levelSet.levelButtons = new[] { levelButton };

		// The level screen: the message line, the tutorials' steps and the end-of-level panels.
		g.hud = Obj("HUD", g.levelScreen.gameObject);
		g.controller.tutorialMessage = Label("Message", g.hud, "");
		g.controller.tutorial1 = TutorialSteps(g.controller, 0, "Tutorial Step", tutorialTexts);
		g.controller.tutorial2 = TutorialSteps(g.controller, 1, "Route Tutorial Step", routeTutorialTexts);
		Obj("End Panel", g.hud).AddComponent<EndLevelPanelDisplay>();
		PrefabLibrary panels = Obj("Prefab Library").AddComponent<PrefabLibrary>();
		panels.WinPanel = EndPanel("Win Panel", "Level complete", "Tutorial complete", "Next Level", "ListenerGotoNextLevel", "Replay", "ListenerReplay", "Main Menu", "ListenerGotoMainMenu");
		panels.WinLevelLockedPanel = EndPanel("Win Locked Panel", "Level complete", "Level complete", "Watch Video", "ListenerWatchVideo", "Unlock Levels", "ListenerAddFreePurchase", "Main Menu", "ListenerGotoMainMenu");
		panels.LoseLevelPanel = EndPanel("Lose Panel", "Level lost", "Level lost", "Replay", "ListenerReplay", "Main Menu", "ListenerGotoMainMenu");
		panels.PurchaseDoneScreen = EndPanel("Purchase Done", "Thank you: all levels are open", "");

		// A level's prefabs.
		g.controller.basePrefab = BasePrefab();
		g.controller.unitPrefab = Runtime.CreatePrefab("Unit", go => {
			go.AddComponent<BasicUnit>();
			go.AddComponent<CircleCollider2D>().isTrigger = true;
			go.AddComponent<Rigidbody2D>().isKinematic = true;
		});
		g.controller.bulletPrefab = Runtime.CreatePrefab("Bullet", go => {
			CannonBullet bullet = go.AddComponent<CannonBullet>();
			go.AddComponent<CircleCollider2D>().radius = .1f;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<TrailRenderer>();
			GameObject zap = Obj("Laser Zap", go);
			zap.AddComponent<UITexture>();
			Set(bullet, "laserZap", zap);
		});
		return g;
	}

	/// <summary>A GameScreen at the root with the panel, frame, camera and NGUI camera that showing it switches on.
	/// A screen that remains active keeps its objects awake while hidden (its camera is off).</summary>
	static GameScreen ScreenObject(string name, bool shown, bool remainActive) {
		GameObject root = Obj(name, null, shown || remainActive);
		root.AddComponent<UIPanel>();
		Obj("Frame", root).AddComponent<GameScreenFrame>();
		GameObject cameraObject = Obj("Camera", root);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.depth = 1;
		camera.cullingMask = 1 << UILayer;
		camera.enabled = shown;
		cameraObject.AddComponent<UICamera>().enabled = shown;
		GameScreen screen = root.AddComponent<GameScreen>();
		screen.screenCamera = camera;
		screen.remainActive = remainActive;
		return screen;
	}

	/// <summary>A half-second sound, named as the theme names it.</summary>
	static AudioClip Clip(string name) { return AudioClip.Create(name, 22050, 1, 44100, false); }

	static SoundEffect Sound(string name) { return new SoundEffect { audioClip = Clip(name) }; }

	/// <summary>A button on the interface's layer.</summary>
	static GameObject InterfaceButton(string name, GameObject parent, EventDelegate.Callback onClick = null) {
		GameObject go = Button(name, parent, onClick);
		go.layer = UILayer;
		return go;
	}

	/// <summary>Buttons under parent, given as name and target method pairs.</summary>
	static GameObject[] Listeners(GameObject parent, MonoBehaviour target, params string[] buttons) {
		var made = new GameObject[buttons.Length / 2];
		for (int i = 0; i < made.Length; i++) {
			made[i] = InterfaceButton(buttons[2 * i], parent);
			made[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(target, buttons[2 * i + 1]));
		}
		return made;
	}

	static UILabel Label(string name, GameObject parent, string text) {
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>An effect: a particle system that plays once; a pooled one has the DestroyParticle flag of its pool.</summary>
	static GameObject Effect(string name, string poolFlag) {
		return Runtime.CreatePrefab(name, go => {
			ParticleSystem particles = go.AddComponent<ParticleSystem>();
			particles.loop = false;
			particles.duration = particles.startLifetime = .5f;
			if (poolFlag == null) return;
			go.AddComponent<AudioSource>();
			Set(go.AddComponent<DestroyParticle>(), poolFlag, true);
		});
	}

	/// <summary>The base: its zones (enemies noticed, units arriving), the "SelectBase" collider that taps find, its
	/// health bars and the children its powers show; `more` adds to a named variant (the PvP bases).</summary>
	static GameObject BasePrefab(string name = "Base", Action<Base> more = null) {
		GameObject energyBar = Runtime.CreatePrefab("Base Energy Bar", go => {
			Obj("filled progress bar", go).AddComponent<EnergyBar>();
			Obj("Energy Bar Anchor", go).AddComponent<EnergyBarToolkitNGUIAnchor>();
		});
		GameObject prefab = Runtime.CreatePrefab(name, go => {
			Base b = go.AddComponent<Base>();
			go.AddComponent<AudioSource>();
			go.AddComponent<DrawSelectionCircle>();
			b.unitDetectionZone = go.AddComponent<CircleCollider2D>();
			b.unitCollisionZone = go.AddComponent<CircleCollider2D>();
			b.unitDetectionZone.isTrigger = b.unitCollisionZone.isTrigger = true;
			b.unitCollisionZone.radius = 1f;
			CircleCollider2D select = Obj("SelectBase", go).AddComponent<CircleCollider2D>();
			select.isTrigger = true;
			select.radius = 1f;
			b.growToLevel1 = 10;
			b.growToLevel2 = 20;
			b.growToLevel3 = 30;
			b.growSize2 = 1.3f;
			b.growSize3 = 1.6f;
			foreach (string bar in new[] { "energyBar1", "energyBar2", "energyBar3" }) Set(b, bar, energyBar);
			GameObject splat = Obj("splat", go);
			splat.AddComponent<Renderer>();
			Set(b, "splat", splat);
			foreach (string gun in new[] { "cannonSprite", "laserSprite" }) {
				GameObject sprite = Obj(gun, go);
				sprite.AddComponent<UISprite>();
				sprite.AddComponent<TweenAlpha>();
				Set(b, gun, sprite);
			}
			BaseLifePercentageDisplay life = Obj("Life Display", go).AddComponent<BaseLifePercentageDisplay>();
			life.label = Obj("Base Life", life.gameObject).AddComponent<UILabel>();
			Set(b, "lifePercentageDisplay", life);
			Obj("BerserkSprite", go, false).AddComponent<TweenScale>();
			Obj("DefenderSprite", go, false);
			Obj("CannonIcon", go, false).AddComponent<UISprite>();
			// The laser fires from its icon, at the tip of its turret.
			GameObject laserIcon = Obj("LaserIcon", go.transform.Find("laserSprite").gameObject, false);
			laserIcon.AddComponent<UISprite>();
			laserIcon.transform.localPosition = new Vector3(0, 1.2f, 0);
			GameObject shield = Obj("ShieldIconSprite", go, false);
			shield.AddComponent<CircleCollider2D>().isTrigger = true;
			shield.AddComponent<PowerUpShieldHandler>().motherBase = b;
			// Found at run time (by tag) or written by the AI: left empty, as in the inspector.
			b._elementSelector = None<ElementSelector>();
			b.highestPointBase = None<Base>();
			if (more != null) more(b);
		});
		return prefab;
	}

	/// <summary>The win and lose messages of an end panel (the menus' part).</summary>
	static partial void EndPanelMessages(GameObject panel);

	/// <summary>An end-of-level panel: its title (normal or tutorial), the level and time labels, and its buttons, given
	/// as name and EndLevelPanelListeners handler pairs.</summary>
	static GameObject EndPanel(string name, string title, string tutorialTitle, params string[] buttons) {
		return Runtime.CreatePrefab(name, go => {
			EndLevelPanelInfo info = go.AddComponent<EndLevelPanelInfo>();
			EndLevelPanelListeners listeners = go.AddComponent<EndLevelPanelListeners>();
			info.normalTittle = Label("Title", go, title).gameObject;
			info.tutorialTittle = Label("Tutorial Title", go, tutorialTitle).gameObject;
			info.tutorialTittle.SetActive(false);
			info.labelLevel = Label("Panel Level", go, "");
			info.labelTime = Label("Panel Time", go, "");
			EndPanelMessages(go);
			Listeners(go, listeners, buttons);
		});
	}

	/// <summary>The first tutorial ("Level 1"): steps 0 to 4 are read and moved on with "Tutorial Next" (the map
	/// waits meanwhile); then the game's own events move it: a selection, a send, a capture, a base that grows.</summary>
	static readonly string[] tutorialTexts = {
		"Your bases are blue. They make units.",
		"Grey bases are free to take.",
		"A base of a higher level makes units faster.",
		"Send enough units to a base to take it.",
		"Units of two colours that meet destroy each other.",
		"Drag a circle around your units to select them.",
		"Now tap a grey base to send them.",
		"Base taken! Send units to your own base to make it grow.",
		"Keep sending units until the base turns blue.",
		"", "Your base grew! Fill it up to grow it again.", "", "" };

	/// <summary>The route tutorial's steps ("Level 6").</summary>
	static readonly string[] routeTutorialTexts = { "Hold your base, then drag to where its new units go.", "", "Release on a target." };

	static GameObject[] TutorialSteps(GameController controller, int tutorial, string name, string[] texts) {
		var steps = new GameObject[texts.Length];
		for (int i = 0; i < texts.Length; i++) {
			int next = i + 1;
			steps[i] = Obj(name + " " + i, controller.tutorialMessage.transform.parent.gameObject, false);
			if (texts[i].Length > 0) Label("Tutorial Text", steps[i], texts[i]);
			if (tutorial == 0 && i < 5) InterfaceButton("Tutorial Next", steps[i], () => controller.ProgressTutorial(tutorial, next));
		}
		return steps;
	}
}
