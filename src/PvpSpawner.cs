/*
 * Starts a networked PvP match over Photon: any client's StartLevelRPC asks the master client to
 * run LoadLiveLevel, which downloads the chosen map's compressed XML and caches it in PlayerPrefs.
 * On success it runs StartLevel locally, then tells every client to run InitializePvp. StartLevel
 * reads the base nodes for each color, spawns them as shared scene objects through SpawnPvpBase,
 * frames the main camera around them, and sends the zoom values to all clients through
 * SetCameraSize. The photonView field is shared by these steps and is repointed at each new base
 * during spawning, so StartLevel fetches this spawner's own view again before any RPC aimed at the
 * spawner.
 */
using UnityEngine;
using System.IO;


public class PvpSpawner : MonoBehaviour {

	/// <summary>
	/// Set when StartLevelRPC asks for the load and cleared by ResetGameStart one second after the
	/// download ends. While it is set, StartLevelRPC sends no new load request.
	/// </summary>
	private bool gameStarted = false;

	public MapSelectManager mapSelectManager;
	public StartPvp startPvp;

	/// <summary>
	/// Scratch position of the base being spawned, rewritten for each node in StartLevel.
	/// </summary>
	private Vector3 startPos;

	/// <summary>
	/// Points at this spawner's view after StartLevelRPC or StartLevel, but at the last spawned
	/// base's view right after SpawnPvpBase.
	/// </summary>
	PhotonView photonView;

	/// <summary>
	/// Last base spawned; SpawnPvpBase reads it after its color branch to register the base.
	/// </summary>
	private GameObject newBaseGo;

	public LineRenderer selectionCircle;

	// Use this for initialization
	void Start () 
	{
	
	}

	/// <summary>
	/// Can be called on any client; the request always goes to the master client, which alone
	/// downloads and spawns.
	/// </summary>
	public void StartLevelRPC()
	{
		photonView = PhotonView.Get(this);

		if(!gameStarted)
		{
			gameStarted = true;
			photonView.RPC("LoadLiveLevel", PhotonTargets.MasterClient);
		}
	}

	/// <summary>
	/// Runs on every client once the master has spawned the bases; it unpauses play, resets the
	/// per-match flags, then tells the local player their color.
	/// </summary>
	[RPC]
	void InitializePvp()
	{
		GameController.Instance.GameCameraSwitch(true);

		// This line is here to signal that the game should start!
		GameController.Instance.PauseGameplay(false);

		GameController.Instance.gameInProgress = true;

		GameController.Instance.endGameDelayStarted = false;
		GameController.Instance.sentLostMessage = false;
		GameController.Instance.SetMainCameraDefaultPos();
		PvpController.Instance.onlineLobby.ClearChatText();

		PvpController.Instance.SetWaitingForRematch();
		PvpController.Instance.SetCurrentPlayerCount();

		LocalizationManager localization = LocalizationManager.instance;
		// The player number picks the message and the selection-circle tint: 1 blue, 2 red, 3
		// green, 4 orange; any other value leaves both unchanged.
		if(PvpController.Instance.Player == 1)
		{	
			GameController.Instance.SendPlayerMessage(localization.languages[localization.currentLanguage]["PVP_you_are_blue"], "Blue");
			var blueColor = new Color32(10, 48, 133, 226);
			selectionCircle.SetColors(blueColor, blueColor);
		}
		else if(PvpController.Instance.Player == 2)
		{
			GameController.Instance.SendPlayerMessage(localization.languages[localization.currentLanguage]["PVP_you_are_red"], "Red");
			var redColor = new Color32(133, 19, 19, 226);
			selectionCircle.SetColors(redColor, redColor);
		}
		else if(PvpController.Instance.Player == 3)
		{
			GameController.Instance.SendPlayerMessage(localization.languages[localization.currentLanguage]["PVP_you_are_green"], "Green");
			var greenColor = new Color32(23, 133, 19, 226);
			selectionCircle.SetColors(greenColor, greenColor);
		}
		else if(PvpController.Instance.Player == 4)
		{
			GameController.Instance.SendPlayerMessage(localization.languages[localization.currentLanguage]["PVP_you_are_orange"], "Orange");
			var orangeColor = new Color32(133, 76, 10, 226);
			selectionCircle.SetColors(orangeColor, orangeColor);
		}
	}

	[RPC]
	public void LoadLiveLevel()
	{
		// The map number is read once here and captured by the callback, so the cache key written
		// later matches the file that was requested.
		int map = mapSelectManager.mapNumber;

		// Invalidate temporary cache
		PlayerPrefs.DeleteKey("PVP " + map);

		// Online level files are stored in the form "PVP 12.xml.gz" on the web server.
		GameObject downloadAgentHolder = new GameObject();
		DownloadNImport download = downloadAgentHolder.AddComponent<DownloadNImport>();
		// %20 encodes the space, so map 12 requests baseURL + "PVP/PVP%2012.xml.gz".
		download.url = GameController.Instance.baseURL + "PVP/PVP%20" + map + ".xml.gz";
		// Runs on the master when the agent's Download coroutine finishes; the callback also owns
		// cleanup of the temporary holder object.
		download.onDownloadComplete = text => {
			// If no error was encountered...
			if(!text.Contains("error"))
			{
				// Caching under "PVP <map>" lets StartLevel find the downloaded level. StartLevel
				// must run before InitializePvp so the bases exist when clients start play, and it
				// also points photonView back at this spawner, which the next RPC relies on.
				PlayerPrefs.SetString("PVP " + map, text);
				StartLevel();
				photonView.RPC("InitializePvp", PhotonTargets.All);
			}
			// Problem getting online level!
			else
				Debug.LogError("Problem getting online file, pulling local");

			// Removed on both outcomes. On failure nothing spawns, and the load can be requested
			// again once gameStarted is cleared.
			Invoke("ResetGameStart", 1.0f);
			Destroy(downloadAgentHolder);
		}; //download.onDownloadComplete ends

		// The coroutine runs on the agent, so it lives on the holder object that the callback
		// later destroys.
		download.StartCoroutine("Download");
	}

	[RPC]
	void StartLevel()
	{
		int levelToLoad;

		// While the map text label is shown, its text is parsed as the level number; otherwise the
		// selected map number is used.
		if(mapSelectManager.maptext.gameObject.activeSelf)
			levelToLoad = int.Parse(mapSelectManager.maptext.text);
		else
			levelToLoad = mapSelectManager.mapNumber;

		// Hiding and closing the room stops other players from finding or joining it once the
		// match starts.
		PhotonNetwork.room.visible = false;
		PhotonNetwork.room.open = false;

		GameController.Instance.PauseGameplay(false);

		GameController.Instance.gameInProgress = true;

		GameController.Instance.endGameDelayStarted = false;

		XMLParser.Results levelData = null;

		// Prefers the copy cached by LoadLiveLevel; without it, the level is loaded by the name
		// "PVP n" through XMLParser.
		if (PlayerPrefs.HasKey("PVP " + levelToLoad))
		{
			string xmlString = PlayerPrefs.GetString("PVP " + levelToLoad);
			StringReader reader = new StringReader(xmlString);
			levelData = XMLParser.LoadDoc(reader);
		}
		else
		{
			levelData = XMLParser.LoadDoc("PVP " + levelToLoad);
		}

		string[] colors = {"Blue","Red","Green","Orange","Unaligned"};

		// Nodes are read as Level/<Color>/BaseNode1 to BaseNodeN, where N is Level/<Color>/Bases;
		// that count defaults to 0, so a color with no count spawns nothing.
		for(int b = 0; b < colors.Length; b++)
		{
			for(int i = 0; i < levelData.GetIntData("Level/"+colors[b]+"/Bases", 0); i++)
			{
				string nodeName = "BaseNode" + (i+1);
				
				// BaseLevel defaults to -1 when the node is absent, so a Bases count larger than
				// the real node count logs and skips the extra numbers.
				if(levelData.GetIntData("Level/"+colors[b]+"/"+nodeName+"/BaseLevel", -1) == -1)
				{  
					Debug.LogError("No base node data found for " + colors[b] + " " + nodeName + ". Make sure int Bases is equal to number of base nodes.");
					continue;
				}
				
				startPos = new Vector3( levelData.GetFloatData("Level/"+colors[b]+"/"+nodeName+"/X", 0),
				                       levelData.GetFloatData("Level/"+colors[b]+"/"+nodeName+"/Y", 0),
				                       0);
				
				// MaxLevel, BaseLevel and StartingUnits default to 0 when missing; no index is
				// passed, so each base gets SpawnPvpBase's default of 1.
				SpawnPvpBase(colors[b],
				             startPos,
				             levelData.GetIntData("Level/"+colors[b]+"/"+nodeName+"/MaxLevel", 0),
				             levelData.GetIntData("Level/"+colors[b]+"/"+nodeName+"/BaseLevel", 0),
				             levelData.GetIntData("Level/"+colors[b]+"/"+nodeName+"/StartingUnits", 0));
			}
		}
		
		// SpawnPvpBase left photonView on the last base; this restores it so SetCameraSize, and
		// the InitializePvp call in LoadLiveLevel, go to the spawner.
		photonView = PhotonView.Get(this);

		if (GameController.Instance.cameraControlScript == null)
		{
			Debug.LogError("UIFramePanZoom script missing from main camera child!");
		}
		else
		{
			GameController.Instance.cameraControlScript.zoomMinScale = 5.0f;

			// Logic to determine ideal starting camera pos:
			// Get "bounds" of final base locations, x min/max, y min/max
			// Get the center point of those four values as our starting camera pos.

			// Then check how far away the furthest base is from the center,
			// that will determine what our initial zoom scale should be.
			// Also add the distance to get our zoom max distance, add a little extra
			// to our start scale just to help give some room from the edge.

			Vector3 newCameraPos = Vector3.zero;
			// Packs the bounds as x = max X, y = min X, z = max Y, w = min Y, each seeded so the
			// first base replaces it.
			Vector4 bounds = new Vector4(float.MinValue, float.MaxValue, float.MinValue, float.MaxValue);
			float baseFurthest = 0.0f;
			
			// Determine bounds x/y min/max:
			foreach(Base spawnedBase in GameController.Instance.normalBases)
			{
				if(spawnedBase.transform.position.x > bounds.x)
					bounds.x = spawnedBase.transform.position.x;
				if(spawnedBase.transform.position.x < bounds.y)
					bounds.y = spawnedBase.transform.position.x;
				if(spawnedBase.transform.position.y > bounds.z)
					bounds.z = spawnedBase.transform.position.y;
				if(spawnedBase.transform.position.y < bounds.w)
					bounds.w = spawnedBase.transform.position.y;
			}
			
			// Set new cam position
			newCameraPos.x = (bounds.x + bounds.y) / 2;
			newCameraPos.y = (bounds.z + bounds.w) / 2;
			newCameraPos.z = -10;
			
			// Determine distance of furthest base
			foreach(Base spawnedBase in GameController.Instance.normalBases)
			{
				// Example: bases at (-10,-6) and (10,6) give center (0,0); the vertical reach is 6
				// and the horizontal reach is 10 / (60/45) = 7.5, so baseFurthest is 7.5.
				if(Mathf.Abs(spawnedBase.transform.position.y - newCameraPos.y) > baseFurthest)
				{
					baseFurthest = Mathf.Abs(spawnedBase.transform.position.y - newCameraPos.y);
				}
				
				float aspectRatio = 60.0f / 45.0f;
				
				if(Mathf.Abs(spawnedBase.transform.position.x - newCameraPos.x) / aspectRatio > baseFurthest)
				{
					baseFurthest = Mathf.Abs(spawnedBase.transform.position.x - newCameraPos.x) / aspectRatio;
				}
			}
			
			// With baseFurthest at 7.5, the start scale is 15.5 + 0.75 = 16.25 and the max scale
			// is 27.5.
			GameController.Instance.cameraControlScript.zoomStartScale = (baseFurthest + 8.0f) + (baseFurthest / 10);
			GameController.Instance.cameraControlScript.zoomMaxScale = baseFurthest + 20.0f;
			
			GameController.Instance.cameraControlScript.SetToDefaultZoom();
			
			// Manually set local position to prevent issues with child script pos:
			newCameraPos.x += baseFurthest / 4.5f;
			// Before this assignment, x was moved right by baseFurthest / 4.5 (about 1.67 for
			// 7.5).
			GameController.Instance.cameraControlScript._mainCamera.gameObject.transform.localPosition = newCameraPos;
		}

		// Index 0 is the start scale and index 1 the max scale, matching how SetCameraSize reads
		// them.
		float[] cameraSettings = {GameController.Instance.cameraControlScript.zoomStartScale, 
									GameController.Instance.cameraControlScript.zoomMaxScale};
		photonView.RPC("SetCameraSize", PhotonTargets.All, cameraSettings);
	}

	/// <summary>
	/// The prefab is chosen by color name; any name other than the four team colors spawns an
	/// unaligned base, which is set up without a level or units.
	/// </summary>
	private void SpawnPvpBase(string _color, Vector3 _startPos, int _maxLevel, int _startingLevel = 1, int _startingUnits = 0, int _baseIndex = 1)
	{
		if(_color == "Blue")
		{
			newBaseGo = PhotonNetwork.InstantiateSceneObject("BlueBasePvp", _startPos, Quaternion.identity, 0, null);
			newBaseGo.transform.parent = GameController.Instance.gameObject.transform;
			photonView = PhotonView.Get(newBaseGo);
			photonView.RPC("SetUpPvpBase", PhotonTargets.AllViaServer, _startPos, _maxLevel, _baseIndex, _startingLevel, _startingUnits);
		}
		else if(_color == "Red")
		{
			newBaseGo = PhotonNetwork.InstantiateSceneObject("RedBasePvp", _startPos, Quaternion.identity, 0, null);
			newBaseGo.transform.parent = GameController.Instance.gameObject.transform;
			photonView = PhotonView.Get(newBaseGo);
			photonView.RPC("SetUpPvpBase", PhotonTargets.AllViaServer, _startPos, _maxLevel, _baseIndex, _startingLevel, _startingUnits);
		}
		else if(_color == "Green")
		{
			newBaseGo = PhotonNetwork.InstantiateSceneObject("GreenBasePvp", _startPos, Quaternion.identity, 0, null);
			newBaseGo.transform.parent = GameController.Instance.gameObject.transform;
			photonView = PhotonView.Get(newBaseGo);
			photonView.RPC("SetUpPvpBase", PhotonTargets.AllViaServer, _startPos, _maxLevel, _baseIndex, _startingLevel, _startingUnits);
		}
		else if(_color == "Orange")
		{
			newBaseGo = PhotonNetwork.InstantiateSceneObject("OrangeBasePvp", _startPos, Quaternion.identity, 0, null);
			newBaseGo.transform.parent = GameController.Instance.gameObject.transform;
			photonView = PhotonView.Get(newBaseGo);
			photonView.RPC("SetUpPvpBase", PhotonTargets.AllViaServer, _startPos, _maxLevel, _baseIndex, _startingLevel, _startingUnits);
		}
		else
		{
			newBaseGo = PhotonNetwork.InstantiateSceneObject("UnalignedBasePvp", _startPos, Quaternion.identity, 0, null);
			newBaseGo.transform.parent = GameController.Instance.gameObject.transform;
			photonView = PhotonView.Get(newBaseGo);
			photonView.RPC("SetUpUnalignedPvpBase", PhotonTargets.AllViaServer, _startPos, _maxLevel, _baseIndex);
		}
		
		// The Contains check keeps normalBases free of duplicates, since StartLevel's camera
		// framing walks this list.
		if(!GameController.Instance.normalBases.Contains(newBaseGo.GetComponent<Base>()))
		{
			GameController.Instance.normalBases.Add(newBaseGo.GetComponent<Base>());
		}
	}

	/// <summary>
	/// Every client applies the master's zoom so all views match; settings[0] is the start size and
	/// settings[1] the max scale.
	/// </summary>
	[RPC]
	public void SetCameraSize(float[] settings)
	{
		GameController.Instance.cameraControlScript.zoomMaxScale = settings[1];
		GameController.Instance.SetMainCameraSize(settings[0]);
	}

	void GoToGameScreen()
	{
		ScreenController.ScreenTransition(ScreenController.TransitionType.New,
		                                  "Level GameScreen",
		                                  ScreenController.OverlayMode.Deactivate);
	}

	void ResetGameStart()
	{
		gameStarted = false;
	}
}
