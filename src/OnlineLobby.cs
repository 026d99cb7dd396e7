/*
 * Drives the online lobby for Photon matches. StartConnection begins connecting and names the
 * player, and ConnectionTest polls each frame until the connection succeeds or fails. On success
 * it enables the match UI and starts DisplayElements, which refreshes the player and room counts
 * and the pooled room list once a second. Photon room list updates lead to JoinFirstAvailableRoom
 * or, for friend matches, to a fixed room name, so matchmaking depends on the room name prefixes
 * that CreateRoom writes. Both coroutines are started by name so that EndConnection can stop them.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class OnlineLobby : Photon.MonoBehaviour
{
    [SerializeField] private UILabel connectionText;
    [SerializeField] private UILabel playerNameField;
    [SerializeField] private UILabel roomNameField;
    [SerializeField] private UILabel playerRoomCounter;
    [SerializeField] private UILabel availableRooms;
    [SerializeField] private GameObject retryButton;
    [SerializeField] private GameObject objectsToShow;
    [SerializeField] private GameScreen gameLobby;
    public UIInput playerName;
    public Chat chat;
    public RoomPoolManager roomPoolM;

    /// <summary>
    /// Screen that CreateRoom, CreateRoomNameFix and JoinRoom switch to as soon as they ask Photon
    /// for a room, before the room operation completes.
    /// </summary>
    string targetScreenName = "Connecting GameScreen";

    /// <summary>
    /// Set by OnFailedToConnectToPhoton and read by ConnectionTest; StartConnection clears it so
    /// that a retry starts fresh.
    /// </summary>
    bool connectFailed = false;

    public void StartConnection()
    {
        connectFailed = false;
        PhotonNetwork.automaticallySyncScene = false;

        // Connects only from the freshly created peer state, so a second call while connecting or
        // connected does not start another connection.
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
        {
            PhotonNetwork.ConnectUsingSettings(Analytics.Instance.appVersion);
        }
        // The saved key only signals that SetPlayerName has run before; the name itself is rebuilt
        // from the Playblazer user's first and last name.
        if (PlayerPrefs.HasKey("PlayerName"))
        {
            PhotonNetwork.playerName = Playblazer.PBManager.User.attribs["first_name"] + " " + Playblazer.PBManager.User.attribs["last_name"];
            playerName.value = PhotonNetwork.playerName;
        }
        // Fallback when no name is set: Random.Range with integers excludes its upper bound, so
        // names run from Guest1 to Guest9998.
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
        {
            PhotonNetwork.playerName = "Guest" + Random.Range(1, 9999);
            playerName.value = PhotonNetwork.playerName;
        }

        // Started by string name so that EndConnection can stop it with StopCoroutine of the same
        // name.
        StartCoroutine("ConnectionTest");
    }

    /// <summary>
    /// Starts the photon connection but doesn't change screens.
    /// </summary>
    public void ConnectPhotonCheckOnly()
    {
        // Unlike StartConnection, this neither clears connectFailed, assigns a guest name, nor
        // starts ConnectionTest.
        PhotonNetwork.automaticallySyncScene = false;

        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
        {
            PhotonNetwork.ConnectUsingSettings(Analytics.Instance.appVersion);
        }
        if (PlayerPrefs.HasKey("PlayerName"))
        {         
            PhotonNetwork.playerName = Playblazer.PBManager.User.attribs["first_name"] + " " + Playblazer.PBManager.User.attribs["last_name"];
            playerName.value = PhotonNetwork.playerName;
        }
    }

    public void EndConnection()
    {
        // Both coroutines were started by name, which is what lets these calls stop them.
        StopCoroutine("ConnectionTest");
        StopCoroutine("DisplayElements");
        PhotonNetwork.Disconnect();
        PhotonNetwork.automaticallySyncScene = false;
    }

    IEnumerator DisplayElements()
    {
        // Repeats once a second while connected and ends on its own when the connection drops.
        while(PhotonNetwork.connected)
        {
            string usersCheck = "users are";
            string roomsCheck = "rooms";
            // Singular wording is used only for a count of exactly one; zero keeps the plural,
            // e.g. "0 users are online in 0 rooms."
            if (PhotonNetwork.countOfPlayers == 1)
            {
                usersCheck = "user is";
            }
            if (PhotonNetwork.countOfRooms == 1)
            {
                roomsCheck = "room";
            }
            playerRoomCounter.text = PhotonNetwork.countOfPlayers + " " + usersCheck + " online in " + PhotonNetwork.countOfRooms + " " + roomsCheck + ".";

            bool errorDuringGetRoomInfo;
            if (PhotonNetwork.GetRoomList(out errorDuringGetRoomInfo).Length == 0)
            {
                availableRooms.text = "No rooms with open spots could be found.";
                roomPoolM.DisablePool();
            }
            else
            {
                availableRooms.text = "Available Rooms:";
                int roomIndex = 0;
                // Room i goes into pool slot i: with three rooms, slots 0 to 2 are filled and
                // shown, and DisablePoolAfer receives 3, the first unused slot.
                foreach (RoomInfo room in PhotonNetwork.GetRoomList(out errorDuringGetRoomInfo))
                {
                    GameObject pooledRoom = roomPoolM.GetPooledObject(roomIndex);
                    string playerAmt = room.playerCount + "/" + room.maxPlayers + " Players";
                    pooledRoom.GetComponent<PvpRoom>().SetRoomName(room.name, playerAmt);
                    pooledRoom.SetActive(true);
                    ++roomIndex;
                }

                roomPoolM.DisablePoolAfer(roomIndex);
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    public void JoinFirstAvailableRoom()
    {
        // Does nothing when not connected; an error while reading the room list only logs.
        if (PhotonNetwork.connected)
        {
            bool rankedMode = PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_RANKED;

            bool errorDuringGetRoomInfo = false;
            var roomList = PhotonNetwork.GetRoomList(out errorDuringGetRoomInfo);
            bool foundRoom = false;
            string roomString = string.Empty;
            int numRooms = 0;

            if (!errorDuringGetRoomInfo)
            {
                numRooms = PhotonNetwork.countOfRooms;
                foreach (var room in roomList)
                {
                    // The mode is read from the name prefix: FRIEND123 is a friend room, RANKED4
                    // counts as ranked because it starts with RANK, and any other name, such as a
                    // bare user id, is casual.
                    bool isFriendRoom = room.name.StartsWith("FRIEND");
                    bool isRankedRoom = room.name.StartsWith("RANK");
                    bool isCasualRoom = !isRankedRoom && !isFriendRoom;
                    bool rightMode =  (PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_FRIEND && isFriendRoom)
                        || (rankedMode && isRankedRoom) || (PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_CASUAL && isCasualRoom);
                    // Takes the first room in list order that matches the mode, has a free slot
                    // and is open.
                    if (rightMode && room.playerCount < room.maxPlayers && room.open)
                    {
                        foundRoom = true;
                        roomString = room.name;
                        break;
                    }
                }

                if (foundRoom)
                {
                    bool isFriendMode = PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_FRIEND;
                    // The online game screen is shown only for friend matches and hidden
                    // otherwise.
                    PvpController.Instance.onlineGameScreen.gameObject.SetActive(isFriendMode);
                    PvpController.Instance.SetPlayerName();
                    PhotonNetwork.JoinRoom(roomString);
                    // JoinRoom here only switches the UI to the loadout and the target screen; the
                    // Photon join was requested on the line above.
                    JoinRoom();
                }
                else
                {
                    // This name only goes into roomNameField; CreateRoom builds its own name from
                    // the mode and the Playblazer user id.
                    string roomName = !rankedMode ? string.Empty : "RANKED";
                    roomName += (numRooms+1).ToString();
                    roomNameField.text = roomName;

                    CreateRoom();
                }
            }
            else
            {
                Debug.Log("error");
            }
        }
    }
    /// <summary>
    /// Called by Photon when connecting fails; ConnectionTest then shows the retry button.
    /// </summary>
    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        connectFailed = true;
    }

    void OnPhotonJoinRoomFailed(object[] reason)
    {
        Debug.LogError("Photon join room failed");
    }

    /// <summary>
    /// Called when the room list is received by Photon.
    /// </summary>
    void OnReceivedRoomListUpdate()
    {
        // Every room list update retries matchmaking in casual and ranked modes. In friend mode,
        // the master client creates a room that CreateRoom names FRIEND plus its own user id, and
        // the other side joins FRIEND plus the challenger's id, following that same pattern.
        if( PvpController.Instance.GetCurrentMatchMode != PvpController.MatchType.MATCH_FRIEND)
            JoinFirstAvailableRoom();
        else
        {
            if( PvpController.Instance.friendMatchMasterClient )
                CreateRoom();
            else
                PhotonNetwork.JoinRoom("FRIEND" + ChallengeMenu.instance.GetLatestChallengerID());
        }
    }

    IEnumerator ConnectionTest()
    {
        // Runs once per frame until connected, or until connectFailed breaks out of the loop.
        while (!PhotonNetwork.connected)
        {
            if (PhotonNetwork.connecting)
            {
                connectionText.text = LocalizationManager.Local("PVP_connecting") + PhotonNetwork.ServerAddress;
            }
            else
            {
                connectionText.text = LocalizationManager.Local("PVP_not_connecting") + PhotonNetwork.connectionStateDetailed + " Server: " + PhotonNetwork.ServerAddress;
            }

            // On failure the lobby objects are hidden and the retry button shown; after the break
            // connectedAndReady is false, so the setup below is skipped.
            if (connectFailed)
            {
                connectionText.text = "Connection failed. Check setup and use Setup Wizard to fix configuration.";
                connectionText.text += string.Format("Server: {0}", new object[]{PhotonNetwork.ServerAddress});
                connectionText.text += "AppId: " + PhotonNetwork.PhotonServerSettings.AppID;

                objectsToShow.SetActive(false);
                retryButton.SetActive(true);
                break;
            }
            yield return null;
        }
		// Lobby setup runs only once the client can issue operations, and it ends by starting the
		// room list refresh.
		if (PhotonNetwork.connectedAndReady) 
		{
            GameController.Instance.currentLevel = null; // reset current level so doesn't conflict with the challenge screen
            PvpController.Instance.trueDisconnect = true;
			connectionText.text = (LocalizationManager.Local ("PVP_connected"));
			GameController.Instance.onlineMode = true;
            objectsToShow.SetActive(true);
            retryButton.SetActive(false);
			GameController.Instance.pauseButton.SetActive (true);
            PowerupInventory.Instance.invTab2.transform.parent.gameObject.SetActive(true);
            GameController.Instance.powerBarTab.SetActive(true);
			StartCoroutine ("DisplayElements");
		}
    }

    // updates photon player's name based on playblazer
    public void SetPlayerName()
    {
		PhotonNetwork.playerName = PlayBlazerWrapper.instance.user.attribs["first_name"] + " " + PlayBlazerWrapper.instance.user.attribs["last_name"]; 
        // Stored so that StartConnection and ConnectPhotonCheckOnly take the Playblazer name path
        // on later runs.
        PlayerPrefs.SetString("PlayerName", PhotonNetwork.playerName);
    }

    public void CreateRoom()
    {
        if (PhotonNetwork.connectedAndReady)
        {
            //TURN ON THE POWERBAR
            GameController.Instance.powerBarTab.SetActive(true);
            //CLOSE THE INVENTORY
            PowerupInventory.Instance.invOpenScript.CloseInv();
            // Hides the store, AI powers and shift panels among the pre-power holder's children;
            // any other children keep their state.
            foreach (Transform child in GameController.Instance.prePowerHolder.transform)
            {
                switch (child.gameObject.name)
                {
                    case "MainStoreScreen":
                        child.gameObject.SetActive(false);
                        break;
                    case "EnemyAIPowers":
                        child.gameObject.SetActive(false);
                        break;
                    case "PanelShift":
                        child.gameObject.SetActive(false);
                        break;
                }
            }
            AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
            SetPlayerName();
            ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
            // The room name is a mode prefix, RANKED or FRIEND (none for casual), followed by the
            // user id; JoinFirstAvailableRoom and OnReceivedRoomListUpdate rely on these prefixes.
            string roomName = string.Empty;
            if( PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_RANKED)
            {
                roomName += "RANKED";
            }
            else if( PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_FRIEND)
            {
                roomName += "FRIEND";
            }
            roomName += Playblazer.PBManager.User.id;
            PhotonNetwork.CreateRoom(roomName);
        }
    }

    public void CreateRoomNameFix()
    {
        if (PhotonNetwork.connectedAndReady)
        {
            SetPlayerName();
            //changes screens
            ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
            
			//if player doesn't enter a room name, assign a random string
			if (roomNameField.text == "Enter Room Name Here")
			{
                // Placeholder text counts as no name entered, and a ranked room then gets a name
                // such as "RANKED New Room 42"; a typed name instead gets a suffix from 1 to 8,
                // because the integer upper bound is excluded.
                string roomName = PvpController.Instance.GetCurrentMatchMode != PvpController.MatchType.MATCH_RANKED ? string.Empty : "RANKED ";
                roomName += "New Room " + Random.Range(1, 9999).ToString();
				//creates the room of name with random number added to the end
                PhotonNetwork.CreateRoom(roomName);
			}
			else
			{
				//creates the room with player-entered name
				PhotonNetwork.CreateRoom(roomNameField.text + "(" + Random.Range(1, 9).ToString() + ")");
			}
			
        }
    }

    /// <summary>
    /// Called after PhotonNetwork.JoinRoom; it changes only the UI and the player name, not the
    /// Photon room.
    /// </summary>
    public void JoinRoom()
    {
        ShowPVPLoadout();
        SetPlayerName();
        ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
    }

    public void ShowPVPLoadout()
    {
        // Hides the same panels as CreateRoom and also turns off the gold power bar.
        PowerupInventory.Instance.invOpenScript.CloseInv();
        GameController.Instance.powerBarTab.SetActive(true);
        GameController.Instance.goldPowerBar.SetActive(false);

        foreach (Transform child in GameController.Instance.prePowerHolder.transform)
        {
            switch (child.gameObject.name)
            {
                case "MainStoreScreen":
                    child.gameObject.SetActive(false);
                    break;
                case "EnemyAIPowers":
                    child.gameObject.SetActive(false);
                    break;
                case "PanelShift":
                    child.gameObject.SetActive(false);
                    break;
            }

        }
    }

    public void JoinRandomRoom()
    {
        SetPlayerName();
        // The name is set first so that the Photon player name is in place before joining.
        PhotonNetwork.JoinRandomRoom();
    }
    public void RefreshChatPlayerList()
    {
        chat.PlayerJoined();
    }
    public void ClearChatText()
    {
		chat.ClearChat();
    }
}
