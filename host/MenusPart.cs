// The menus and screens of FirstPlayable (issue 5): the pause and settings screen (game speed, volume, FPS, language,
// main menu) opened from the level select and the level, help, credits, the theme picker (player icon and background)
// with the resolution switch's atlas, the labels that follow the language, the end panels' messages and the level
// buttons' looks; and the LevelEditor scene, whose Save Level button writes a level file with GenerateXML.
using System;
using UnityEngine;

public static partial class Scenes {
	static LocalizationManager localization;

	static void MenusPart(GameParts g) {
		localization = UnityEngine.Object.FindObjectOfType<LocalizationManager>();
		LookAndFeelController look = UnityEngine.Object.FindObjectOfType<LookAndFeelController>();
		GameObject levelSelect = g.levelSelectScreen.gameObject;
		// The pause screen stays active while hidden, so its game speed slider is awake from the start.
		GameScreen pause = ScreenObject("Pause GameScreen", false, true);
		GameScreen help = ScreenObject("Help GameScreen", false, false);
		GameScreen credits = ScreenObject("Credits GameScreen", false, false);
		GameScreen theme = ScreenObject("Theme GameScreen", false, false);
		GameObject p = pause.gameObject;
		look.loadingScreenBG = Background("Loading BG", g.loadingScreen.gameObject);
		look.levelSelectBG = Background("Level Select BG", levelSelect);
		look.pauseBG = Background("Pause BG", p);
		look.helpBG = Background("Help BG", help.gameObject);
		look.creditsBG = Background("Credits BG", credits.gameObject);
		look.newLoadingScreenBG = Obj("Loading Sprite", g.loadingScreen.gameObject).AddComponent<UISprite>();
		look.newLoadingScreenBGGame = Obj("Game Loading Sprite", look.gameObject).AddComponent<UISprite>();
		look.newLoadingScreenBGGame.spriteName = "LoadingGame";

		// Pause and settings: the sliders, the toggles and the ways out; the same screen from the level select and the HUD.
		GameObject normalPause = Obj("Normal Pause", p), onlinePause = g.onlinePause = Obj("Online Pause", p, false);
		UIGameSpeedSlider speed = Slider("Game Speed", normalPause, "game_speed").AddComponent<UIGameSpeedSlider>();
		speed.minTimeScale = .5f;
		speed.maxTimeScale = 2f;
		speed.GetComponent<UISlider>().onChange.Add(new EventDelegate(speed, "UpdateValueFromSlider"));
		UIVolumeSlider volume = Slider("Volume", normalPause, "volume").AddComponent<UIVolumeSlider>();
		volume.GetComponent<UISlider>().onChange.Add(new EventDelegate(volume, "UpdateValueFromSlider"));
		volume.audiofeedback = Obj("Volume Feedback", volume.gameObject);
		volume.audiofeedback.AddComponent<AudioSource>().clip = Clip("volumeFeedback");
		ClosePauseGameMenu resume = Closer("Resume", p, "resume", g, speed);
		ActivatePanelButton mainMenu = Control<ActivatePanelButton>("Main Menu", normalPause, "main_menu", null);
		mainMenu.controller = g.controller;
		mainMenu.targetScreen = g.levelSelectScreen;
		Leave<FramesPerSecond>(Control<FPSToggle>("Show FPS", normalPause, "fps", "ToggleFPS"));
		GameObject language = InterfaceButton("Language", normalPause, () => localization.currentLanguage = (localization.currentLanguage + 1) % localization.languages.Count);
		Localized(Label("Label", language, ""), "language");
		UILabel[] pauseLabels = { Label("Pause Title", p, ""), Label("Pause Level", p, "") };
		foreach (GameObject opener in new[] { levelSelect, g.hud }) {
			OpenPauseGameMenu open = Control<OpenPauseGameMenu>(opener == g.hud ? "Pause" : "Settings", opener, "settings", "StartSettings");
			open.pauseMenuGameScreen = pause;
			foreach (var field in new (string, object)[] { ("buyGameScreen", None<GameScreen>()), ("levelSelectScreen", g.levelSelectScreen), ("info", g.levelInfo),
				("normalPause", normalPause), ("onlinePause", onlinePause), ("changeReference", resume), ("closePauseMenuReference", resume),
				("pauseLevelLabel", pauseLabels[1]), ("pauseLevelLabel2", pauseLabels[0]) })
				Set(open, field.Item1, field.Item2);
		}

		// Help (its close button goes back to the screen beneath) and credits (back to the settings).
		Localized(Label("Help Text", help.gameObject, ""), "help_text");
		ClosePauseGameMenu closeHelp = Closer("Close Help", help.gameObject, "back", g, speed);
		Set(closeHelp, "helpScreenButton", true);
		closeHelp.resumeGameSpeedOnClose = false;
		OpenHelpMenu openHelp = Control<OpenHelpMenu>("Help", normalPause, "help", "AfterAnimationPlaysActivateScreen");
		foreach (var field in new (string, object)[] { ("help", help.gameObject), ("info", g.levelInfo), ("closeHelpScript", closeHelp),
			("scrollable", Obj("Help Scroll", help.gameObject).AddComponent<SpringPanel>().gameObject) })
			Set(openHelp, field.Item1, field.Item2);
		Localized(Label("Credits Text", credits.gameObject, ""), "credits_text");
		OpenCredits closeCredits = Control<OpenCredits>("Close Credits", credits.gameObject, "back", "CloseCredits");
		closeCredits.creditScreen = credits;
		closeCredits.settingsScreen = pause;
		Leave<OpenCredits>(closeCredits);
		OpenCredits openCredits = Control<OpenCredits>("Credits", normalPause, "credits", "LoadCredits");
		openCredits.creditScreen = credits;
		openCredits.settingsScreen = pause;
		Set(openCredits, "closeCreditsButton", closeCredits);

		// The theme: the player icon and the background, kept in the prefs by name; SD or HD backgrounds by screen width.
		Swap("Theme", normalPause, "theme", theme, pause);
		Swap("Back", theme.gameObject, "back", pause, theme);
		IconBackgroundPicker picker = UnityEngine.Object.FindObjectOfType<IconBackgroundPicker>();
		GameObject[] icons = Options(Obj("Icons", theme.gameObject), "Icon_None", "Icon_Star", "Icon_Crown");
		GameObject[] backgrounds = Options(Obj("Backgrounds", theme.gameObject), "Background_Default", "Background_Sky", "Background_Night");
		foreach (GameObject icon in icons) EventDelegate.Add(icon.GetComponent<UIButton>().onClick, () => picker.IconSelected(icon));
		foreach (GameObject background in backgrounds) EventDelegate.Add(background.GetComponent<UIButton>().onClick, () => picker.BGSelected(background));
		foreach (var field in new (string, object)[] { ("icons", icons), ("backgrounds", backgrounds), ("defaultIcon", icons[0]), ("defaultBG", backgrounds[0]),
			("iconPickerHolder", icons[0].transform.parent.gameObject), ("BGPickerHolder", backgrounds[0].transform.parent.gameObject) })
			Set(picker, field.Item1, field.Item2);
		ResolutionSwitchController resolution = UnityEngine.Object.FindObjectOfType<ResolutionSwitchController>();
		resolution.ReferenceAtlas = new[] { Obj("Interface").AddComponent<UIAtlas>() };
		resolution.ReferenceFont = Obj("Interface Font").AddComponent<UIFont>();
		resolution.SDFontName = "Font_SD";
		resolution.HDFontName = "Font_HD";
		foreach (string size in new[] { "_SD", "_HD" }) {
			Runtime.CreatePrefab("Sprites/Interface" + size, go => go.AddComponent<UIAtlas>());
			Runtime.CreatePrefab("Sprites/Font" + size, go => go.AddComponent<UIFont>());
			foreach (GameObject background in backgrounds) Resources.Register("Backgrounds/" + background.name + size, Texture(background.name + size));
		}
		resolution.screenWidthLabel = Label("Screen Width", theme.gameObject, "");
		resolution.screenHeightLabel = Label("Screen Height", theme.gameObject, "");

		// The HUD's Pause in its top right corner, off the map.
		g.hud.transform.Find("Pause").localPosition = new Vector3(8, 4.5f, 0);

		// The level buttons' sprites: the pressed one while pressed, the state's own after.
		OpenLevelButton levelButton = levelSelect.GetComponentInChildren<OpenLevelButton>(true);
		levelButton.sprite = Obj("Sprite", levelButton.gameObject).AddComponent<UISprite>();
		foreach (string state in new[] { "locked", "unlockedDefault", "unlockedPressed", "beatenDefault", "beatenPressed" })
			Set(levelButton, "_" + state + "SpriteName", "level_" + state);
	}

	/// <summary>The two win messages or the lose message of an end panel, picked from Resources/EndGameMessages.</summary>
	static partial void EndPanelMessages(GameObject panel) {
		if (panel.name == "Purchase Done") return;
		EndGameCSVHandler messages = panel.AddComponent<EndGameCSVHandler>();
		Set(messages, "csv", Resources.Load("EndGameMessages"));
		foreach (string field in panel.name == "Lose Panel" ? new[] { "loseMessage" } : new[] { "message1", "message2" }) {
			UILabel label = Label(field == "message1" ? "Message 1" : field == "message2" ? "Message 2" : "Message", panel, "");
			Set(messages, field, label);
			Set(messages, field + "Scale", label.gameObject.AddComponent<TweenScale>());
		}
		Leave<UILabel>(messages);
		Leave<TweenScale>(messages);
	}

	/// <summary>A label whose text is the key's in the chosen language.</summary>
	static UILabel Localized(UILabel label, string key) {
		localization.labels.Add(new LocalizedLabel { label = label, tag = key });
		return label;
	}

	/// <summary>A button with its localized label and a component; the button's click calls method (null when the
	/// component takes the click itself).</summary>
	static T Control<T>(string name, GameObject parent, string key, string method) where T : MonoBehaviour {
		GameObject go = InterfaceButton(name, parent);
		Localized(Label("Label", go, ""), key);
		T component = go.AddComponent<T>();
		if (method != null) go.GetComponent<UIButton>().onClick.Add(new EventDelegate(component, method));
		return component;
	}

	/// <summary>A button that closes its screen (ClosePauseGameMenu) and saves the settings.</summary>
	static ClosePauseGameMenu Closer(string name, GameObject parent, string key, GameParts g, UIGameSpeedSlider speed) {
		ClosePauseGameMenu close = Control<ClosePauseGameMenu>(name, parent, key, "ClosePauseMenu");
		close.gameSpeedSlider = speed;
		Set(close, "info", g.levelInfo);
		Leave<GameScreen>(close);
		Leave<PVPSplashScreenBehavior>(close);
		return close;
	}

	/// <summary>A slider (set with the host's `slide` command) with its localized label.</summary>
	static GameObject Slider(string name, GameObject parent, string key) {
		GameObject go = Obj(name, parent);
		go.layer = UILayer;
		go.AddComponent<UISlider>();
		Localized(Label("Label", go, ""), key);
		return go;
	}

	/// <summary>A button that swaps the screens: to, then back to from. The screen's activation resets it to `to`.</summary>
	static void Swap(string name, GameObject parent, string key, GameScreen to, GameScreen from) {
		SwapPanelButton swap = Control<SwapPanelButton>(name, parent, key, "SwitchScreens");
		swap.targetScreen1 = to;
		swap.targetScreen0 = from;
		ScreenElement element = swap.gameObject.AddComponent<ScreenElement>();
		element.reset = true;
		element.attachedScripts.Add(swap);
	}

	/// <summary>The picker's options under holder: each with its Selected marker, Icon, lock and label.</summary>
	static GameObject[] Options(GameObject holder, params string[] names) {
		var options = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			options[i] = InterfaceButton(names[i], holder);
			Obj("Selected", options[i]).AddComponent<UISprite>();
			Obj("Icon", options[i]).AddComponent<UISprite>().spriteName = names[i].Substring(names[i].IndexOf('_') + 1);
			Label("unlocksat", Obj("lock", options[i], false), "");
			Label("Label", options[i], names[i].Replace('_', ' '));
		}
		return options;
	}

	static UITexture Background(string name, GameObject parent) { return Obj(name, parent).AddComponent<UITexture>(); }

	/// <summary>A texture asset of that name (a background picture).</summary>
	static Texture2D Texture(string name) {
		var texture = (Texture2D)Activator.CreateInstance(typeof(Texture2D), true);
		texture.name = name;
		return texture;
	}

	/// <summary>LevelEditor: the authoring scene. Bases tagged PlayerBase or Base and named by colour carry their
	/// BaseCreatorStats on a "Stats" child; Save Level (GenerateXML) writes Level 7 into Resources/XML beside the game.</summary>
	static void LevelEditor() {
		Obj("Level GameScreen");
		Obj("NeighborRing").transform.localScale = new Vector3(8, 8, 1);
		foreach (var b in new (string name, string tag, float x, float y, int level, int max, int units)[] {
			("PlayerBase", "PlayerBase", -6, -2, 1, 3, 10), ("OrangeBase", "Base", 6, 2, 1, 2, 8), ("UnalignedBase", "Base", 0, 0, 0, 3, 0),
			("UnalignedBase", "Base", -3, 4, 0, 1, 0), ("UnalignedBase", "Base", 3, -4, 0, 2, 0) }) {
			GameObject baseObject = Obj(b.name);
			baseObject.tag = b.tag;
			baseObject.transform.position = new Vector3(b.x, b.y, 0);
			BaseCreatorStats stats = Obj("Stats", baseObject).AddComponent<BaseCreatorStats>();
			stats.BaseLevel = b.level;
			stats.MaxLevel = b.max;
			stats.StartingUnits = b.units;
			Label("Base", baseObject, string.Format("{0} at ({1}, {2}): level {3}/{4}, units {5}", b.name, b.x, b.y, b.level, b.max, b.units));
		}
		GenerateXML generate = Button("Save Level", null).AddComponent<GenerateXML>();
		foreach (var field in new (string, object)[] { ("fileName", "Level 7"), ("groupName", "Level"), ("packName", "Level"), ("selectionMenuColumn", 6),
			("minCameraZoomLevel", 5), ("maxCameraZoomLevel", 10), ("defaultCameraZoomLevel", 8) })
			Set(generate, field.Item1, field.Item2);
	}
}
