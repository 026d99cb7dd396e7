// Online PvP in FirstPlayable (issue 8): the PvP menu (opened by the PvP button, with the Facebook login, the win and
// loss counts and the online buttons), the Online Lobby GameScreen (connection, counts, room rows, retry), the room on
// the Connecting GameScreen (size and map, ready markers, start, chat, leave), the spawner with the PvP base prefabs,
// the results with rematch and lobby, a friend's challenge; and the maps' server the match downloads from.
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	static void PvpPart(GameParts g) {
		if (!MapServer.Start(BaseURL, Path.Combine(Runtime.ResourcesPath, "PVPXML"))) Debug.LogWarning("The maps' server cannot listen at " + BaseURL);
		g.controller.baseURL = BaseURL;
		GameScreen menu = ScreenObject("PvP Menu GameScreen", false, false);
		GameScreen lobbyScreen = ScreenObject("Online Lobby GameScreen", false, true);
		GameScreen room = ScreenObject("Connecting GameScreen", false, false);
		GameScreen results = ScreenObject("PvP Results GameScreen", false, false);
		GameObject m = menu.gameObject, l = lobbyScreen.gameObject, r = room.gameObject;

		// The match controller, with its view for the room's RPCs.
		PvpController pvp = Obj("PvpController").AddComponent<PvpController>();
		pvp.gameObject.AddComponent<PhotonView>();
		pvp.disconnectedGameScreen = None<GameScreen>();

		// The PvP button of the level select (shown by the "pvp" code) opens the PvP menu: the Facebook login, the counts,
		// level and experience; signed in (the login runs the button's click again), the player's name, rank and friends
		// and, in the menu's view, the online buttons.
		UIButton openMenu = UnityEngine.Object.FindObjectOfType<ResolutionSwitchController>().pvpButton.GetComponent<UIButton>();
		PVPMenuView view = Obj("PvP Menu", m, false).AddComponent<PVPMenuView>();
		view.gameObject.AddComponent<ToggleObject>();
		PlayBlazerWrapper wrapper = view.wrapper = Obj("PlayBlazerWrapper").AddComponent<PlayBlazerWrapper>();
		EventDelegate.Add(openMenu.onClick, () => {
			ScreenController.ScreenTransition(ScreenController.TransitionType.New, menu, ScreenController.OverlayMode.Deactivate);
			view.gameObject.SetActive(wrapper.user != null);
		});
		wrapper.pvpMenu = view;
		wrapper.buttonPVP = openMenu;
		view.rankLabel = Label("Rank", m, "");
		view.userNameLabel = Label("User Name", m, "");
		view.friendsList = Obj("Friends", m).AddComponent<UIGrid>();
		view.friendEntryPrefab = Runtime.CreatePrefab("Friend Entry", go => {
			go.layer = UILayer;
			go.AddComponent<BoxCollider>();
			PVPFriendEntry entry = go.AddComponent<PVPFriendEntry>();
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(entry, "StartSession"));
			entry.starIcons = new[] { Obj("Star 1", go).AddComponent<UISprite>(), Obj("Star 2", go).AddComponent<UISprite>(), Obj("Star 3", go).AddComponent<UISprite>() };
		});
		FBLoginButton login = InterfaceButton("Facebook Login", m, wrapper.FBLogin).AddComponent<FBLoginButton>();
		login.logInLabel = Label("Facebook Login Text", login.gameObject, "Log in with Facebook");
		pvp.winCount = Label("PvP Wins", m, "0");
		pvp.loseCount = Label("PvP Losses", m, "0");
		pvp.winPercent = Label("PvP Win Percent", m, "");
		pvp.playerLevel = Label("PvP Level", m, "");
		pvp.expSlider = Obj("PvP Experience", m).AddComponent<UISlider>();
		InterfaceButton("PvP Back", m, () => ScreenController.ScreenTransition(ScreenController.TransitionType.New, g.levelSelectScreen, ScreenController.OverlayMode.Deactivate));

		// The lobby: connecting, then the counts and the open rooms; on a failure, the retry button.
		OnlineLobby lobby = pvp.onlineLobby = Obj("Online Lobby", l).AddComponent<OnlineLobby>();
		GameObject contents = Obj("Lobby", l);
		GameObject retry = InterfaceButton("Retry", l);
		Label("Retry Text", retry, "Retry");
		retry.SetActive(false);
		Set(retry.AddComponent<RetryConnectButton>(), "onlineStartScript", lobby);
		UIInput nameInput = lobby.playerName = Obj("Player Name", contents).AddComponent<UIInput>();
		nameInput.label = Label("Player Name Text", nameInput.gameObject, "");
		GameObject rows = Obj("Rooms", contents);
		rows.AddComponent<UIGrid>().cellHeight = 28;
		RoomPoolManager pool = lobby.roomPoolM = Obj("Room Pool", contents).AddComponent<RoomPoolManager>();
		pool.parent = rows;
		pool.pooledObject = Runtime.CreatePrefab("Room Row", go => {
			go.layer = UILayer;
			go.AddComponent<BoxCollider>();
			PvpRoom row = go.AddComponent<PvpRoom>();
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(row, "JoinRoom"));
			row.label = Label("Room Row Name", go, "");
			row.roomAmt = Label("Room Row Players", go, "");
		});
		foreach (var field in new (string, object)[] { ("connectionText", Label("Connection", l, "")), ("playerNameField", nameInput.label),
			("roomNameField", Label("Room Name Field", contents, "Enter Room Name Here")), ("playerRoomCounter", Label("Players Online", r, "")),
			("availableRooms", Label("Available Rooms", contents, "")), ("retryButton", retry), ("objectsToShow", contents), ("gameLobby", lobbyScreen) })
			Set(lobby, field.Item1, field.Item2);
		Listeners(contents, lobby, "Create Room", "CreateRoomNameFix");
		UIButton casual = OnlineButton("Casual", view.gameObject, lobby, false, false, pvp, "SetRankedOff");
		UIButton ranked = OnlineButton("Ranked", view.gameObject, lobby, false, false, pvp, "SetRankedOn");
		// The way back to the PvP menu from the lobby and from the room: the connection ends.
		foreach (var back in new[] { ("Lobby Back", l), ("Room Back", r) })
			EventDelegate.Add(OnlineButton(back.Item1, back.Item2, lobby, true, false).onClick, () => ScreenController.ScreenTransition(ScreenController.TransitionType.New, menu, ScreenController.OverlayMode.Deactivate));

		// The room: its name, the matchmaking panels, the ready markers (each clickable by its own player), the
		// non-master's ready button, the master's size and map choice and start, the chat, and the way back.
		pvp.roomName = Label("Room Name", r, "");
		pvp.CasualMatchmakingPanel = Panel("Casual Matchmaking", r, "Looking for an opponent...");
		pvp.RankedMatchmakingPanel = Panel("Ranked Matchmaking", r, "Looking for a ranked opponent...");
		casual.onClick.Add(new EventDelegate(pvp.CasualMatchmakingPanel, "TurnOn"));
		casual.onClick.Add(new EventDelegate(pvp.RankedMatchmakingPanel, "TurnOff"));
		ranked.onClick.Add(new EventDelegate(pvp.RankedMatchmakingPanel, "TurnOn"));
		ranked.onClick.Add(new EventDelegate(pvp.CasualMatchmakingPanel, "TurnOff"));
		foreach (bool master in new[] { true, false }) {
			GameObject marker = Listeners(r, pvp, master ? "Blue Ready" : "Red Ready", "ReadyToggle")[0];
			marker.AddComponent<TweenScale>();
			ReadyToggle toggle = marker.AddComponent<ReadyToggle>();
			toggle.master = master;
			toggle.checkmark = Obj("Selected", marker).AddComponent<UISprite>();
		}
		pvp.readyButton = Listeners(r, pvp, "Ready", "ReadyToggle")[0];
		pvp.ready = Label("Ready Text", pvp.readyButton, "Ready");
		pvp.notready = Label("Not Ready Text", pvp.readyButton, "Not ready");
		pvp.notready.enabled = false;
		pvp.masterStartLabel = Label("Start Text", r, "Everyone is ready: start the match").gameObject;
		pvp.nonMasterStartLabel = Label("Host Starts Text", r, "The host starts the match").gameObject;
		pvp.notEnoughPlayersLabel = Label("Waiting Text", r, "Waiting for the players to be ready").gameObject;
		MapSelectManager maps = MapChoice(pvp.mapWidgets = Obj("Room Settings", r));
		Set(pvp, "mapSelectManager", maps);
		GameObject start = InterfaceButton("Start Match", r);
		pvp.startButtonRb = start.GetComponent<BoxCollider>();
		// Its Awake waits for the room's screen; a friend's challenge accepted on the menu needs it before.
		StartPvp startPvp = StartPvp.instance = pvp.startPVP = start.AddComponent<StartPvp>();
		Chat chat = lobby.chat = Obj("Chat", r).AddComponent<Chat>();
		chat.gameObject.AddComponent<PhotonView>();
		chat.playerListLabel = Label("Players In Room", chat.gameObject, "");
		chat.chatLabel = Label("Chat Lines", chat.gameObject, "");
		OnlineButton("Leave Room", r, lobby, false, true);
		PVPSplashScreenBehavior splash = Obj("PvP Splash", r, false).AddComponent<PVPSplashScreenBehavior>();
		splash.bluePlayerLabel = Label("Blue Player", splash.gameObject, "");
		splash.redPlayerLabel = Label("Red Player", splash.gameObject, "");
		// A friend's match is set up on the level screen: the two names, the friend's state and the ready button; a
		// friend who does not come shows the stood-up window.
		pvp.onlineGameScreen = Obj("Friend Room", g.hud, false);
		pvp.friendWaitingLabel = Label("Friend Waiting", pvp.onlineGameScreen, "");
		pvp.bluePlayerName = Label("Blue Name", pvp.onlineGameScreen, "");
		pvp.redPlayerName = Label("Red Name", pvp.onlineGameScreen, "");
		Listeners(pvp.onlineGameScreen, pvp, "Friend Ready", "ReadyToggle");
		pvp.stoodUpWindow = Obj("Stood Up", g.hud, false);
		pvp.stoodUpOpponentNameLabel = Label("Stood Up Name", pvp.stoodUpWindow, "");
		pvp.stoodUpMessageLabel = Label("Stood Up Text", pvp.stoodUpWindow, "did not come.");

		// The spawner: the master downloads the map and spawns each base from its colour's prefab.
		PvpSpawner spawner = startPvp.pvpSpawner = Obj("PvpSpawner").AddComponent<PvpSpawner>();
		spawner.gameObject.AddComponent<PhotonView>();
		spawner.mapSelectManager = maps;
		spawner.startPvp = startPvp;
		spawner.selectionCircle = UnityEngine.Object.FindObjectOfType<SelectingCircle>().GetComponent<LineRenderer>();
		foreach (string colour in new[] { "Blue", "Red", "Green", "Orange", "Unaligned" })
			BasePrefab(colour + "BasePvp", b => {
				b.gameObject.AddComponent<PhotonView>();
				b.BaseColor = colour;
				// Owned from the spawn on, before its set-up arrives.
				if (colour != "Unaligned") b.currentBaseState = Base.State.OnTeam;
			});

		// The results over the map: the outcome, level and experience, the rank stars of a ranked match, and the ways on.
		g.controller.pvpResultsScreen = results;
		g.controller.pvpResultLabel = Label("PvP Result", results.gameObject, "");
		pvp.playerLevelGameOver = Label("PvP Level Game Over", results.gameObject, "");
		pvp.expSliderGameOver = Obj("PvP Experience Game Over", results.gameObject).AddComponent<UISlider>();
		PVPEndgameStarAnimatior stars = pvp.pvpEndgameHolder = Obj("Rank Stars", results.gameObject).AddComponent<PVPEndgameStarAnimatior>();
		stars.endgameRankLabel = Label("End Rank", stars.gameObject, "");
		// Each star unlit, its tween (lighting it forward, dimming it in reverse) still until the animation plays it.
		foreach (string star in new[] { "star1", "star2", "star3" }) {
			UISprite sprite = Obj(star, stars.gameObject).AddComponent<UISprite>();
			TweenAlpha tween = sprite.gameObject.AddComponent<TweenAlpha>();
			sprite.alpha = tween.from = .2f;
			tween.enabled = false;
			Set(stars, star, sprite);
		}
		pvp.rematchLabel = Label("Rematch Status", results.gameObject, "");
		pvp.rematchButton = ResultsButton("Rematch", results.gameObject, "rematchPvp", room, splash, g);
		ResultsButton("Back to Lobby", results.gameObject, "returnToOnlineLobby", lobbyScreen, splash, g);
		// The online pause panel's ways out of a match: back to the lobby, or to the main menu, which disconnects (and so
		// leaves a friend's room too); a match so left counts as lost (PvpController.OnLeftRoom).
		foreach (var way in new (string name, string key, string flag, GameScreen to)[] { ("Leave Match", "back", "returnToOnlineLobby", lobbyScreen),
			("Main Menu", "main_menu", "returnToLevelSelect", g.levelSelectScreen) }) {
			ClosePauseGameMenu close = Closer(way.name, g.onlinePause, way.key, g, UnityEngine.Object.FindObjectOfType<UIGameSpeedSlider>());
			close.switchToGameScreen = way.to;
			Set(close, way.flag, true);
		}

		// A friend's challenge on the PvP menu: shown when it arrives; accept joins the friend's room.
		ChallengeMenu challenge = wrapper.challengeMenu = Obj("Challenge", m, false).AddComponent<ChallengeMenu>();
		challenge.challengeLabel = Label("Challenge Text", challenge.gameObject, "");
		InterfaceButton("Accept Challenge", challenge.gameObject, challenge.AcceptChallenge);
		InterfaceButton("Reject Challenge", challenge.gameObject, challenge.RejectChallenge);
	}

	/// <summary>A GoToOnline button: into the lobby (and connecting), back out of it, or out of the room.</summary>
	static UIButton OnlineButton(string name, GameObject parent, OnlineLobby lobby, bool goBack, bool goToOnline, PvpController mode = null, string setMode = null) {
		GoToOnline online = InterfaceButton(name, parent).AddComponent<GoToOnline>();
		foreach (var field in new (string, object)[] { ("onlineStartScript", lobby), ("goBack", goBack), ("goToOnline", goToOnline) }) Set(online, field.Item1, field.Item2);
		UIButton button = online.GetComponent<UIButton>();
		if (mode != null) button.onClick.Add(new EventDelegate(mode, setMode));
		button.onClick.Add(new EventDelegate(online, "StartPVP"));
		return button;
	}

	/// <summary>A panel that shows or hides itself (ToggleObject) with its text.</summary>
	static ToggleObject Panel(string name, GameObject parent, string text) {
		GameObject panel = Obj(name, parent);
		Label(name + " Text", panel, text);
		return panel.AddComponent<ToggleObject>();
	}

	/// <summary>A button of the results (ClosePauseGameMenu with its PvP flag) to the screen; the map goes too.</summary>
	static GameObject ResultsButton(string name, GameObject parent, string flag, GameScreen to, PVPSplashScreenBehavior splash, GameParts g) {
		GameObject go = InterfaceButton(name, parent);
		ClosePauseGameMenu close = go.AddComponent<ClosePauseGameMenu>();
		close.switchToGameScreen = to;
		close.splash = splash;
		Set(close, flag, true);
		Set(close, "info", g.levelInfo);
		Leave<UIGameSpeedSlider>(close);
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(close, "ClosePauseMenu"));
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(g.controller, "DestroyGameScene"));
		return go;
	}

	/// <summary>The master's room size buttons and, per size, its panel of maps (each labelled with its number) around
	/// the highlight. A click on a map brings it under the highlight, as the scroll view's centring does, and checks the
	/// map under the highlight (a size does that itself).</summary>
	static MapSelectManager MapChoice(GameObject widgets) {
		MapSelectManager maps = widgets.AddComponent<MapSelectManager>();
		maps.transHighlight = Obj("Highlight", widgets).transform;
		maps.maptext = Label("Map Number", widgets, "1");
		maps.mapNumber = 1;
		string[] sizes = { "2", "3", "4" };
		for (int i = 0; i < sizes.Length; i++) {
			GameObject size = InterfaceButton(sizes[i] + " Players", widgets);
			size.GetComponent<UIButton>().onClick.Add(new EventDelegate(maps, "clicked" + sizes[i] + "p"));
			GameObject selected = Obj("Selected", size, i == 0);
			selected.AddComponent<UISprite>();
			GameObject panel = Obj(sizes[i] + " Player Maps", widgets, i == 0);
			Transform grid = Obj("Grid", panel).transform;
			// Map n+1 is made for n+1 players.
			GameObject map = InterfaceButton("Map " + (i + 1), grid.gameObject);
			Label("Number", map, (i + 1).ToString());
			EventDelegate.Add(map.GetComponent<UIButton>().onClick, () => grid.position += maps.transHighlight.position - map.transform.position);
			map.GetComponent<UIButton>().onClick.Add(new EventDelegate(maps, "CheckSelectedMap"));
			Set(maps, "select" + sizes[i] + "pGo", selected);
			Set(maps, "mapPanel" + sizes[i] + "p", panel);
			Set(maps, "trans" + sizes[i] + "pGrid", grid);
		}
		return maps;
	}

	/// <summary>The host's `peer NAME`: a second player joins the room, and its game does what ours does on joining a
	/// room (ready, but in a friend's room, and its name); a player already in the room readies up (or asks for a
	/// rematch). False outside a room or when the room is closed.</summary>
	public static bool Peer(string name) {
		PhotonView view = PvpController.Instance.photonView;
		if (PhotonNetwork.room != null && PhotonNetwork.playerList.Any(p => p != PhotonNetwork.player && p.name == name)) {
			PhotonNetwork.FakePeerRPC(name, view, "PlayerReadyUp", PhotonTargets.AllBuffered, PeerColour(name));
			return true;
		}
		if (PhotonNetwork.JoinFakePeer(name) == null) return false;
		if (!PhotonNetwork.room.name.StartsWith("FRIEND")) PhotonNetwork.FakePeerRPC(name, view, "PlayerReadyUp", PhotonTargets.AllBuffered, PeerColour(name));
		PhotonNetwork.FakePeerRPC(name, view, "AcceptOpponentName", PhotonTargets.Others, name);
		return true;
	}

	/// <summary>A player's colour follows its place in the room, as PvpController numbers players.</summary>
	static string PeerColour(string name) {
		PhotonPlayer[] players = PhotonNetwork.playerList;
		return PvpController.Instance.PlayerColor(System.Array.FindIndex(players, p => p != PhotonNetwork.player && p.name == name) + 1);
	}
}
