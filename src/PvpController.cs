/*
 * Runs the local player's side of online PvP over Photon as a scene singleton. It loads saved
 * wins, losses, level and experience from PlayerPrefs, records the chosen match type, connects
 * through the online lobby and updates lobby widgets from Photon room callbacks. Readiness travels
 * as buffered RPCs keyed by a colour string, and the master client starts play once blue and red
 * are both ready. Match results update the saved counts and the experience bar, then animate the
 * game-over bar and set the rematch flag that the disconnect handling reads. Update turns the
 * counters fed by RecordIncomingQueueWarning and RecordOutgoingQueueWarning into a lag warning.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExitGames.Client.Photon;
using Playblazer;

public class PvpController : Photon.MonoBehaviour {

	/// <summary>
	/// Stays MATCH_NONE until SetRankedOn, SetRankedOff, SetMatchFriend or JoinMatchFriend runs.
	/// OnJoinedRoom and PlayerReadyUp branch on it.
	/// </summary>
	public enum MatchType { MATCH_NONE, MATCH_RANKED, MATCH_CASUAL, MATCH_FRIEND };

	public int levelThatUnlocksPVP = 12;
	public int rank = 0;

	public OnlineLobby onlineLobby;
	public UILabel roomName; // the PvP lobby screen name label.
	public UILabel winCount; // the count that player has
	public UILabel loseCount; // the count that player has
	public UILabel winPercent; // self explanatory
	public UILabel playerLevel; // your playerlevel
	public UILabel playerLevelGameOver; // your playerlevel gameover
	public UILabel startMessage; // the message in the glow above the start button
	public UILabel ready;
	public UILabel notready;

    public UISlider expSlider; // your exp slider
    public UISlider expSliderGameOver; // your exp slider gameover

    public GameObject startMessageGo; // holder
    public GameObject mapWidgets; // holder

	public GameObject onlineGameScreen;
	public GameObject readyButton;
	public GameObject P2;
	public GameObject P3;
	public GameObject P4;

    public GameScreen disconnectedGameScreen;

	/// <summary>
	/// DisconnectReload clears it before disconnecting, and OnDisconnectedFromPhoton turns off
	/// online mode only while it is true.
	/// </summary>
	public bool trueDisconnect; // checks whether or not you actually disconnected

	/// <summary>
	/// Set by the PlayerReadyUp and PlayerNotReady RPCs. Green and orange are stored, but only blue
	/// and red count toward readyAmt.
	/// </summary>
	public bool blueReady;
	public bool greenReady;
	public bool redReady;
	public bool orangeReady;

	private static PvpController instance;

	/// <summary>
	/// Slot number 1 to 4, mapped to a colour by PlayerColor. OnJoinedRoom sets it from the room's
	/// player count at join time.
	/// </summary>
	private int player;
	private int playerPvpWins;
	private int playerPvpLosses;
	/// <summary>
	/// SetCurrentPlayerCount resets both. AddRematchPlayer raises rematchPlayers, and while
	/// rematchGame is set each disconnect lowers playerCount.
	/// </summary>
	private int rematchPlayers;
	private int playerCount;

	/// <summary>
	/// Experience granted by the latest AddExp; the AnimateExp coroutine reads it.
	/// </summary>
	private float lastExp;

	/// <summary>
	/// Set by AddExp and AddRematchPlayer, cleared by OnLeftRoom. While it is true, disconnects are
	/// counted against the rematch and the room stays hidden from listings.
	/// </summary>
	private bool rematchGame;

	[SerializeField]
	private MapSelectManager mapSelectManager;

	public GameObject masterStartLabel;
	public GameObject nonMasterStartLabel;
	public GameObject notEnoughPlayersLabel;

	public BoxCollider startButtonRb;

	public GameObject lockedPVPButton;
	public GameObject unlockedPVPButton;

	public UILabel PVPUnlockMessage;

    /// <summary>
    /// Recounted from scratch from blueReady and redReady in each ready RPC, then compared with the
    /// room's maxPlayers.
    /// </summary>
    public int readyAmt;


    /// <summary>
    /// Summed by Update, then zeroed at the end of each interval, so each warning only counts
    /// toward the interval in which it arrived.
    /// </summary>
    public static int currentQueueIncomingWarnings;
    public static int currentQueueOutgoingWarnings;
    /// <summary>
    /// The warning shows only when the summed count is strictly greater than this.
    /// </summary>
    public int warningTreshold;

    private float timer;

    public UILabel networkTrafficWarningLabel;
    public GameObject networkLagIcon;

    #region NetworkTraffic
    /// <summary>
    /// Length in seconds of each warning window in Update.
    /// </summary>
    public float intervals = 2;
    #endregion
    #region MatchController
    private MatchType matchType = MatchType.MATCH_NONE;


    public ToggleObject RankedMatchmakingPanel;
    public ToggleObject CasualMatchmakingPanel;
    public UILabel rankedUserDescription;
    public UILabel rankedUserRank;
    public UILabel casualUserDescription;
    public UILabel rankedAnimatedDots;
    public UILabel casualAnimatedDots;

    public GameObject[] rankedUserStars;

    public bool friendMatchMasterClient = false;
    public UILabel friendWaitingLabel;

    public TweenPosition powerInfoTween;
    public TweenPosition powerBarTween;

    public UILabel bluePlayerName;
    public UILabel redPlayerName;



    public Playblazer.PBFriend lastChallengee;
    #endregion

    public InvOpenController invOpenController;

    public StartPvp startPVP;

    public string currentRoomOpponent;


    public PVPEndgameStarAnimatior pvpEndgameHolder;



    /// <summary>
    /// Screen that is opened when a friend match joins its room, or when both sides of a ranked or
    /// casual match are ready.
    /// </summary>
    private string targetScreenName = "Level GameScreen";

    /// <summary>
    /// Awake assigns it. A read before that logs an error and returns null.
    /// </summary>
    public static PvpController Instance
	{
		get
		{
			if(instance == null)
			{
				Debug.LogError("Missing PvpController script");
			}
			return instance;
		}
	}

	public int Player
	{
		get
		{
			return player;
		}
	}

    /// <summary>
    /// Maps a slot to the colour string the ready RPCs use, so 3 gives "Green". Any other number
    /// gives an empty string, which matches no colour in PlayerReadyUp or PlayerNotReady, so such
    /// an RPC changes no flag.
    /// </summary>
    public string PlayerColor(int playerNumber)
    {
        switch (playerNumber)
        {
            case 1:
                return "Blue";
            case 2:
                return "Red";
            case 3:
                return "Green";
            case 4:
                return "Orange";
            default:
                break;
        }
        return string.Empty;
    }

	public void setPlayer(int _player)
	{
		player = _player;
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The saved win and loss counts, level and experience are shown again.
	/// </summary>
	void Start()
	{
		// PlayerPrefs.GetInt yields 0 for a missing key, so a first run shows 0 wins and 0 losses.
		playerPvpWins = PlayerPrefs.GetInt("playerPvpWins");
		playerPvpLosses = PlayerPrefs.GetInt("playerPvpLosses");
		winCount.text = playerPvpWins.ToString();
		loseCount.text = playerPvpLosses.ToString();
		// Guards against dividing by zero in UpdateWinPercentage; with no matches played, the
		// percent label keeps its scene text.
		if (playerPvpWins + playerPvpLosses > 0)
		{
			UpdateWinPercentage();
		}
		playerLevel.text = "lvl: " + PlayerPrefs.GetInt("playerLevel");
		expSlider.value = PlayerPrefs.GetFloat("playerLevelBarValue");
	}

    void Update()
    {
        // Example: intervals 2 and warningTreshold 5, with 4 incoming and 3 outgoing warnings,
        // gives 7 after two seconds. The icon turns on and the label reads "(7)". On the next
        // quiet window both are cleared.
        timer += Time.deltaTime;
        if (timer > intervals)
        {
            string networktrafficWarning = string.Empty;
            int queueWarnings = PvpController.currentQueueIncomingWarnings + PvpController.currentQueueOutgoingWarnings;
            bool warning = queueWarnings > warningTreshold;
            if (warning)
            {
                networktrafficWarning = "The intertubes are slow (" + queueWarnings + ")";
            }
            
            networkLagIcon.SetActive(warning);
            timer = 0f;



            networkTrafficWarningLabel.text = networktrafficWarning;
            currentQueueIncomingWarnings = 0;
            currentQueueOutgoingWarnings = 0;
        }
    }

    public MatchType GetCurrentMatchMode { get { return this.matchType; } }

	#region Matchmaking controls

    /// <summary>
    /// Clears friendMatchMasterClient so a host flag left from an earlier friend match does not
    /// carry over into ranked play.
    /// </summary>
    public void SetRankedOn()
    {
        this.friendMatchMasterClient = false;
		this.matchType = MatchType.MATCH_RANKED;


    }

    public void SetRankedOff()
    {
        this.friendMatchMasterClient = false;
        this.matchType = MatchType.MATCH_CASUAL;


    }

    /// <summary>
    /// Host side of a friend duel. It shows the lobby and connects, names itself blue and the
    /// friend red, and posts an invite naming the room "FRIEND" plus its own user id. It then
    /// starts WaitForFriend, which asks for the friend's profile four seconds later.
    /// </summary>
    public void SetMatchFriend(Playblazer.PBFriend challengee)
    {
        this.matchType = MatchType.MATCH_FRIEND;
        onlineLobby.gameObject.SetActive(true);
		PVPMenuView.instance.gameObject.GetComponent<ToggleObject>().TurnOff();
        
		this.friendMatchMasterClient = true;
        currentRoomOpponent = challengee.user.attribs["first_name"] + " " +  challengee.user.attribs["last_name"];
        friendWaitingLabel.text = "Waiting for...";
		stoodUpWindow.SetActive (false);
        ConnectToPhoton();

        bluePlayerName.text = PBManager.User.attribs["first_name"] + " " + PBManager.User.attribs["last_name"];
        redPlayerName.text = challengee.user.attribs["first_name"] + " " + challengee.user.attribs["last_name"];

        friendWaitingLabel.text = "Waiting for...";

        lastChallengee = challengee;

        Dictionary<string, string> data = new Dictionary<string, string>();
        // CancelInvitation sends this same room name with invite "no" and cancel "yes", so both
        // messages refer to one room per host.
        data.Add("room", "FRIEND" + PBManager.User.id);
        data.Add("senderFBid", PBManager.User.id);
        data.Add("name", PBManager.User.attribs["first_name"] + " " + PBManager.User.attribs["last_name"]);
        data.Add("invite", "yes");


        PBManager.PostNotification(lastChallengee.user, "I'm challenging you to a duel!", data, null, null, -1, false, null);

        StartCoroutine(WaitForFriend());

    }

	public IEnumerator WaitForFriend()
	{
		yield return new WaitForSeconds (4f);
		Debug.Log ("REFRESHING FRIEND PROFILE");
		lastChallengee.user.RefreshProfile("FRIEND");
	}

	/// <summary>
	/// Only an offline friend opens the stood-up window; an online status leaves the waiting screen
	/// as it is.
	/// </summary>
	public void OnFriendStatusRetrieved(bool friendIsOnline, string friendName)
	{
		if (!friendIsOnline)
		{
			StoodUp(friendName);
		}
	}

	/// <summary>
	/// Does nothing if no challenge has been sent yet, since lastChallengee is still null.
	/// </summary>
	public void CancelInvitation()
	{
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("room", "FRIEND" + PBManager.User.id);
        data.Add("senderFBid", PBManager.User.id);
        data.Add("name", PBManager.User.attribs["first_name"] + " " + PBManager.User.attribs["last_name"]);
        data.Add("invite", "no");
        data.Add("cancel", "yes");

        if (lastChallengee != null)
        {
            PBManager.PostNotification(lastChallengee.user, "Nevermind", data, null, null, -1, false, null);
        }
	}

    /// <summary>
    /// Invitee side of a friend duel, the mirror of SetMatchFriend. It names itself red and the
    /// challenger blue, with the challenger's name taken from ChallengeMenu, and moves to the game
    /// screen before it connects.
    /// </summary>
    public void JoinMatchFriend (string friendID)
    {
        this.matchType = MatchType.MATCH_FRIEND;
        onlineLobby.gameObject.SetActive(true);
        friendMatchMasterClient = false;
		stoodUpWindow.SetActive (false);
        redPlayerName.text = PBManager.User.attribs["first_name"] + " " + PBManager.User.attribs["last_name"];
        bluePlayerName.text = ChallengeMenu.instance.LatestChallengerName;
        TurnOffPVPMAtchmakingPanels();
        StartPvp.instance.GoToGameScreen();
        ConnectToPhoton();
        
        
    }
    #endregion
    #region onlineMatch

    /// <summary>
    /// Starts the lobby connection, then publishes the saved level as the local player's "level"
    /// custom property. OnJoinedRoom publishes it again once inside a room.
    /// </summary>
    public void ConnectToPhoton()
    {
        onlineLobby.StartConnection();

        ElementSelector.instance.tapToSelect = true;

        ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
        int playerLevel = PlayerPrefs.GetInt("playerLevel");
        customProperties.Add("level", playerLevel);
        PhotonNetwork.player.SetCustomProperties(customProperties);

	}

    void OnJoinedRoom()
    {
        
        // The master caps the room at two players, picks the two-player map and zeroes readyAmt.
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.maxPlayers=2;
			mapSelectManager.clicked2p();
            readyAmt = 0;
        }

        // The count includes this player, so joining an empty room gives slot 1 (Blue) and the
        // second arrival gets slot 2 (Red).
        player = PhotonNetwork.playerList.Length;

        ElementSelector.instance.InitPvp();

        if (matchType == MatchType.MATCH_FRIEND)
        {
            ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
            onlineGameScreen.SetActive(true);
        }
        else
        {
            // Ranked and casual players ready up as soon as they join. The master starts the match
            // in PlayerReadyUp once both flags are set.
            SendReadyRPC();
            onlineGameScreen.SetActive(false);
        }
        

        onlineLobby.SetPlayerName();
		onlineLobby.RefreshChatPlayerList();
		roomName.text = LocalizationManager.Local("PVP_room") + PhotonNetwork.room.name;

        // Both sides start with the start button collider off; only CheckIfEnoughReady turns it
        // on, and only on the master.
        if (PhotonNetwork.isMasterClient)
        {
            masterStartLabel.SetActive(false);
            nonMasterStartLabel.SetActive(false);

            notEnoughPlayersLabel.SetActive(true);

            mapWidgets.SetActive(true);

            startButtonRb.enabled=false;
            
            readyButton.SetActive(false);
        }
        else
        {
            masterStartLabel.SetActive(false);
            nonMasterStartLabel.SetActive(false);

            mapWidgets.SetActive(false);

            notEnoughPlayersLabel.SetActive(false);

            startButtonRb.enabled=false;

            readyButton.SetActive(true);

            ready.enabled=true;

			notready.enabled=false;

        }

        ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
        int playerLevel = PlayerPrefs.GetInt("playerLevel");
        customProperties.Add("level", playerLevel);
        PhotonNetwork.player.SetCustomProperties(customProperties);


    }

    void OnLeftRoom()
    {
        // A match left before its end counts as lost; its map goes.
        if (GameController.Instance.gameInProgress)
        {
            AddPlayerLeave();
            GameController.Instance.DestroyGameScene();
        }
        // Who was ready in the old room is not ready in the next one.
        SetWaitingForRematch();
        SetReadyForRematch();
        // Cleared last, so that disconnects in the next room skip rematch counting and can make
        // the room visible again.
        rematchGame = false;
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Only the master posts the line, so it appears once in the chat and not once per
            // client.
            onlineLobby.chat.SendCustomTextLine(player + " joined the room.");
        }

        onlineLobby.RefreshChatPlayerList();

        if (GetCurrentMatchMode == MatchType.MATCH_FRIEND && PhotonNetwork.playerList.Length == 2)
        {
            friendWaitingLabel.text = "Getting ready...";
        }

        // A full room is hidden from listings; with maxPlayers 2, the second arrival hides it.
        if (PhotonNetwork.playerList.Length == PhotonNetwork.room.maxPlayers)
        {
            PhotonNetwork.room.visible = false;
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {
            onlineLobby.chat.SendCustomTextLine(player + " left the room.");
        }

        if (!GameController.Instance.gameInProgress)
        {
            onlineLobby.RefreshChatPlayerList();
        }

        // Example: playerCount 3 drops to 2. If rematchPlayers is also 2, the rematch is ready; at
        // 1 nobody is left to play.
        if (rematchGame)
        {
            playerCount--;
            if (playerCount == 1)
            {
                SetNoPlayersForRematch();
            }
            else if (rematchPlayers == playerCount && playerCount > 1)
            {
                SetReadyForRematch();
            }
        }

        // The room is listed again only when it has a free seat, no game is running and no rematch
        // is pending.
        if (PhotonNetwork.playerList.Length < PhotonNetwork.room.maxPlayers && !GameController.Instance.gameInProgress && !rematchGame)
        {
            PhotonNetwork.room.visible = true;
        }


        // Slot 1 gets the host layout, with the map size chosen from the players left: one or two
        // picks the two-player map, three picks the three-player map.
        if (Player == 1)
        {
            if (PhotonNetwork.room.playerCount == 1 || PhotonNetwork.room.playerCount == 2)
            {
                mapSelectManager.clicked2p();
            }
            if (PhotonNetwork.room.playerCount == 3)
            {
                mapSelectManager.clicked3p();
            }
            masterStartLabel.SetActive(false);
            nonMasterStartLabel.SetActive(false);

            notEnoughPlayersLabel.SetActive(true);

            mapWidgets.SetActive(true);

            startButtonRb.enabled = false;

            readyButton.SetActive(false);
        }
        else
        {
            masterStartLabel.SetActive(false);
            nonMasterStartLabel.SetActive(false);

            mapWidgets.SetActive(false);

            notEnoughPlayersLabel.SetActive(false);

            startButtonRb.enabled = false;


        }
    }


    void OnDisconnectedFromPhoton()
    {
        if (trueDisconnect)
        {
			GameController.Instance.onlineMode = false;	
        }
    }

    void Reload()
    {
    }

    /// <summary>
    /// Clearing the flag first means the disconnect callback leaves online mode unchanged.
    /// </summary>
    public void DisconnectReload()
    {
        trueDisconnect = false;
        PhotonNetwork.Disconnect();
    }

    void OnPhotonCreateRoomFailed()
    {
        //This tries to fix the error where you can't create room with the same name.
        onlineLobby.CreateRoomNameFix();
    }
    #endregion

    #region Player Winrates

    /// <summary>
    /// A win grants 0.3 experience and a loss 0.1. AddPlayerLeave counts a loss but grants none, so
    /// it does not set rematchGame.
    /// </summary>
    public void AddPlayerWin()
    {
        playerPvpWins++;
        PlayerPrefs.SetInt("playerPvpWins", playerPvpWins);

        winCount.text = playerPvpWins.ToString();
        UpdateWinPercentage();
        AddExp(0.3f);
    }

    public void AddPlayerLoss()
    {
        playerPvpLosses++;
        PlayerPrefs.SetInt("playerPvpLosses", playerPvpLosses);

        loseCount.text = playerPvpLosses.ToString();
        UpdateWinPercentage();
        AddExp(0.1f);
    }

    public void AddPlayerLeave()
    {
        playerPvpLosses++;
        PlayerPrefs.SetInt("playerPvpLosses", playerPvpLosses);

        loseCount.text = playerPvpLosses.ToString();
        UpdateWinPercentage();
    }

    public void UpdateWinPercentage()
    {
        // Example: 2 wins and 1 loss give 66.66667, which is cut (not rounded) to five characters,
        // "66.66%". Callers make sure at least one match was played, so the divisor is never zero.
        string percent = ((((float)playerPvpWins / ((float)playerPvpWins + (float)playerPvpLosses)) * 100).ToString());
        if (percent.Length > 5)
        {
            percent = percent.Substring(0, 5);
        }
        winPercent.text = percent + "%";
    }

    #endregion

    #region Player level

    /// <summary>
    /// Sets the rematch flag and copies the pre-gain values to the game-over widgets before the bar
    /// moves, so the animation starts from the old value. At most one level is gained per call.
    /// </summary>
    void AddExp(float exp)
    {
        rematchGame = true;

        SetGameOverExp();

        // Taken before the bar is changed. Example: 0.8 plus 0.3 gives 0.1, which becomes the new
        // bar value after the level rises. An exact fill leaves 0, so the bar resets to 0.
        float leftOver = expSlider.value + exp - 1f; // for going over levels
        expSlider.value += exp;

        if (expSlider.value >= 1f)
        {
            playerLevel.text = "lvl: " + (PlayerPrefs.GetInt("playerLevel") + 1).ToString();
            PlayerPrefs.SetInt("playerLevel", (PlayerPrefs.GetInt("playerLevel") + 1));

            if (leftOver > 0f)
            {
                expSlider.value = leftOver;
            }
            else
            {
                expSlider.value = 0f;
            }
        }

        PlayerPrefs.SetFloat("playerLevelBarValue", expSlider.value);

        lastExp = exp;

        StartCoroutine("AnimateExp");
    }

    void SetGameOverExp()
    {
        playerLevelGameOver.text = playerLevel.text;
        expSliderGameOver.value = expSlider.value;
    }

    /// <summary>
    /// Fills the game-over bar at lastExp per second, so a whole gain takes about one second.
    /// Example: from 0.8 with 0.3, it fills to 1, shows the new level, restarts at 0 and fills to
    /// 0.1.
    /// </summary>
    IEnumerator AnimateExp()
    {
        // The loop steps by Time.deltaTime, which scales with timeScale, so a paused game would
        // freeze the fill.
        Time.timeScale = 1f;
        float newExp = expSliderGameOver.value + lastExp;

        float overLevel = expSliderGameOver.value + lastExp - 1f;
        while (expSliderGameOver.value < newExp && expSliderGameOver.value < 1f)
        {
            expSliderGameOver.value += lastExp * Time.deltaTime;
            yield return null;
        }
        if (newExp >= 1f)
        {
            playerLevelGameOver.text = playerLevel.text;
            if (overLevel > 0f)
            {
                newExp = overLevel;
                expSliderGameOver.value = 0f;
                while (expSliderGameOver.value < newExp && expSliderGameOver.value < 1f)
                {
                    expSliderGameOver.value += lastExp * Time.deltaTime;
                    yield return null;
                }
            }
            else
            {
                expSliderGameOver.value = 0f;
            }
        }
    }

    #endregion

    #region rematch

    public GameObject rematchButton;
    public UILabel rematchLabel;

    /// <summary>
    /// A match starts (or the room is left): nobody is ready for the next one yet.
    /// </summary>
    public void SetWaitingForRematch()
    {
        blueReady = greenReady = redReady = orangeReady = false;
        readyAmt = 0;
        rematchButton.SetActive(true);
        rematchLabel.text = string.Empty;
    }

    /// <summary>
    /// Everyone left in the room asked for a rematch (or the room was left).
    /// </summary>
    public void SetReadyForRematch()
    {
        rematchButton.SetActive(true);
        rematchLabel.text = "Ready for a rematch";
    }

    /// <summary>
    /// The others left: there is nobody to play a rematch with.
    /// </summary>
    public void SetNoPlayersForRematch()
    {
        rematchButton.SetActive(false);
        rematchLabel.text = "No players left for a rematch";
    }

    /// <summary>
    /// Each call counts one player asking for a rematch. OnPhotonPlayerDisconnected compares that
    /// count with playerCount.
    /// </summary>
    [RPC]
    public void AddRematchPlayer()
    {
        onlineLobby.RefreshChatPlayerList();
        rematchPlayers++;
        rematchGame = true;
    }
    #endregion




    /// <summary>
    /// Reads its own flag by colour and sends the opposite state to every client, buffered so later
    /// joiners replay it. Only Blue and Red are checked here, so other slots always send
    /// PlayerReadyUp.
    /// </summary>
    public void ReadyToggle()
    {
        bool isPlayerReady = false;
        switch (PlayerColor(Player))
        {
            case "Blue":
                isPlayerReady = blueReady;
                break;
            case "Red":
                isPlayerReady = redReady;
                break;
            default:
                break;
        }
        if (!isPlayerReady)
        {
            photonView.RPC("PlayerReadyUp", PhotonTargets.AllBuffered, PlayerColor(Player));
        }
        else
        {
            photonView.RPC("PlayerNotReady", PhotonTargets.AllBuffered, PlayerColor(Player));
        }

        GameController.Instance.powersInfoBarDisplay.gameObject.SetActive(true);
        PowersInfoBarDisplay.StaticInstance.StartPowerBar();
    }

    public void SendReadyRPC()
    {
        // Buffered, so a client that joins later still receives this ready state.
        photonView.RPC("PlayerReadyUp", PhotonTargets.AllBuffered, PlayerColor(Player));

        SendOwnName();
    }

    public void SendOwnName()
    {
        string pName = PBManager.User.attribs["first_name"] + " " + PBManager.User.attribs["last_name"];
        // Sent only to the others, so each side learns its opponent's name and not its own.
        photonView.RPC("AcceptOpponentName", PhotonTargets.Others, pName);
    }

    /// <summary>
    /// Runs on every client, the sender included. Every client updates the waiting label, but only
    /// the master, once it sees blue and red both ready, starts play.
    /// </summary>
    [RPC]
    public void PlayerReadyUp(string color)
    {
        if (color == "Blue")
        {
            blueReady = true;
        }
        if (color == "Green")
        {
            greenReady = true;
        }
        if (color == "Red")
        {
            redReady = true;
        }
        if (color == "Orange")
        {
            orangeReady = true;
        }

        readyAmt = 0;

        if (blueReady)
        {
            readyAmt++;
        }

        if (redReady)
        {
            readyAmt++;
        }

        friendWaitingLabel.text = (!redReady) ? "Getting ready..." : "Ready";

        if ((blueReady && redReady && PhotonNetwork.isMasterClient))
        {

            // A friend match already moved to the level screen in OnJoinedRoom, so only ranked and
            // casual matches switch screens here before play starts.
            if (GetCurrentMatchMode == MatchType.MATCH_RANKED || GetCurrentMatchMode == MatchType.MATCH_CASUAL)
            {
            ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
            }
                      
            startPVP.OnClick();
        }
    }

    [RPC]
    private void AcceptOpponentName (string opponentName)
    {
        currentRoomOpponent = opponentName;
    }

    /// <summary>
    /// Acts only in ranked matches. A win always adjusts the star display; a loss adjusts it only
    /// when the rank is above 54.
    /// </summary>
    public void AdjustEndgameStars(bool didPlayerWin, int oldScore)
    {

        int currentPlayerStars = PlayBlazerWrapper.instance.GetPlayerStars();

        if (GetCurrentMatchMode == MatchType.MATCH_RANKED)
        {
            int playerRank = PlayBlazerWrapper.instance.GetPlayerRank();

            if (didPlayerWin || (!didPlayerWin && playerRank > 54))
            {
                pvpEndgameHolder.Adjust(currentPlayerStars, didPlayerWin);
            }

        }
    }

    [RPC]
    public void PlayerNotReady(string color)
    {
        if (color == "Blue")
        {
            blueReady = false;
        }
        if (color == "Green")
        {
            greenReady = false;
        }
        if (color == "Red")
        {
            redReady = false;
        }
        if (color == "Orange")
        {
            orangeReady = false;
        }

        readyAmt = 0;

        if (blueReady)
        {
            readyAmt++;
        }

        if (redReady)
        {
            readyAmt++;
        }

        // Example: maxPlayers 2, with blue ready and red now unready, gives readyAmt 1, so the
        // master's start button is disabled. This method never enables it; CheckIfEnoughReady
        // does.
        if (readyAmt < PhotonNetwork.room.maxPlayers && PhotonNetwork.isMasterClient)
        {
            masterStartLabel.SetActive(false);
            nonMasterStartLabel.SetActive(false);

            notEnoughPlayersLabel.SetActive(true);

            startButtonRb.enabled = false;
        }
    }

    [RPC]
    public void KickPlayer()
    {
        PhotonNetwork.LeaveRoom();
        ScreenController.ScreenTransition(ScreenController.TransitionType.New, "Online Lobby GameScreen", ScreenController.OverlayMode.Deactivate);

    }

    public void CheckIfEnoughReady()
    {
        // Enables the start button only on the master, and only once the ready count reaches the
        // room's player cap.
        if (readyAmt >= PhotonNetwork.room.maxPlayers && PhotonNetwork.isMasterClient)
        {
            masterStartLabel.SetActive(true);
            nonMasterStartLabel.SetActive(false);

            notEnoughPlayersLabel.SetActive(false);

            startButtonRb.enabled = true;
        }
        else
        {
            masterStartLabel.SetActive(false);
            nonMasterStartLabel.SetActive(false);

            notEnoughPlayersLabel.SetActive(true);

            startButtonRb.enabled = false;
        }
    }

    /// <summary>
    /// Takes a snapshot of the room size and clears the rematch tally; the rematch bookkeeping in
    /// OnPhotonPlayerDisconnected counts from here.
    /// </summary>
    public void SetCurrentPlayerCount()
    {
        playerCount = PhotonNetwork.playerList.Length;
        rematchPlayers = 0;
    }

    public void SetPlayerName()
    {
        onlineLobby.SetPlayerName();
    }

    public static void RecordIncomingQueueWarning()
    {
        PvpController.currentQueueIncomingWarnings++;
    }

    public static void RecordOutgoingQueueWarning()
    {
        PvpController.currentQueueOutgoingWarnings++;
    }

    #region Remove units on dropped connection
    /// <summary>
    /// Calls ZapUnits one, three and five seconds after it starts.
    /// </summary>
    public IEnumerator RemoveAllUnitsLocally()
    {
        yield return new WaitForSeconds(1.0f);
        ZapUnits();
        yield return new WaitForSeconds(2.0f);
        ZapUnits();
        yield return new WaitForSeconds(2.0f);
        ZapUnits();
    }

    /// <summary>
    /// Works only when no game is in progress. It removes the tracked units and clears the list,
    /// then removes any active child of unitHolder whose name contains "UnitPVP". Each removal has
    /// its own try, so one exception does not stop the rest, and the outer catch swallows any other
    /// error.
    /// </summary>
    public void ZapUnits()
    {
        try
        {
            if (!GameController.Instance.gameInProgress)
            {
                foreach (BasicUnit child in GameController.Instance.allCurrentUnits)
                {
                    try
                    {
                        PhotonNetwork.networkingPeer.RemoveInstantiatedGO(child.gameObject, true);
                    }
                    catch (System.Exception)
                    {
                    }
                }
                GameController.Instance.allCurrentUnits.Clear();
                foreach (Transform child in GameController.Instance.unitHolder.transform)
                {
                    try
                    {
                        if (child.gameObject.activeSelf == true && child.gameObject.name.Contains("UnitPVP"))
                        {
                            PhotonNetwork.networkingPeer.RemoveInstantiatedGO(child.gameObject, true);
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

        }
        catch
        {
        }

    }

    /// <summary>
    /// Only bases at exactly zero health send their death RPC.
    /// </summary>
    public void BroadcastEndGame()
    {
        foreach (Base b in GameController.Instance.normalBases)
        {
            if (b.Health == 0f)
            {
                b.SendDeathRPC();
            }
        }
    }

    #endregion
    public void TurnOffPVPMAtchmakingPanels()
    {
        CasualMatchmakingPanel.TurnOff();
        RankedMatchmakingPanel.TurnOff();
    }


    

    public void SetMatchmakingPanelLabels()
    {
        this.rankedUserDescription.text = PlayBlazerWrapper.instance.user.attribs["first_name"] + " " + PlayBlazerWrapper.instance.user.attribs["last_name"];
        this.rankedUserRank.text = "Rank " + PlayBlazerWrapper.instance.GetPlayerRank().ToString();
        
        int playerStars = PlayBlazerWrapper.instance.GetPlayerStars();

        // Needs at least three star entries. Example: with 2 stars, entries 0 and 1 are shown at
        // full alpha and entry 2 is dimmed to 0.2.
        for (int i = 0; i < 3; i++)
        {
            bool enabled = (i < playerStars);

            rankedUserStars[i].GetComponent<UISprite>().alpha = (enabled) ? 1f : 0.2f;

        }

        this.casualUserDescription.text = PlayBlazerWrapper.instance.user.attribs["first_name"] + " " + PlayBlazerWrapper.instance.user.attribs["last_name"];
    }

    #region StoodUp
    public UILabel stoodUpOpponentNameLabel;
    public UILabel stoodUpMessageLabel;
    public UIButton stoodUpInviteAnotherFriendButton;

    public GameObject stoodUpWindow;
    /// <summary>
    /// Replaces the waiting screen with the stood-up window and shows the friend's name and the
    /// invite-another-friend button.
    /// </summary>
    public void StoodUp(string otherusername)
    {
        stoodUpWindow.SetActive(true);
        onlineGameScreen.SetActive(false);
        stoodUpOpponentNameLabel.text = otherusername;
        stoodUpOpponentNameLabel.gameObject.SetActive(true);
        stoodUpMessageLabel.gameObject.SetActive(true);
        stoodUpInviteAnotherFriendButton.gameObject.SetActive(true);
    }
    #endregion
}
