using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The match controller: holds the level's bases and units, the selection, the object pools, the
/// team colours and tuning, the tutorial objects, pause and online state. A singleton; EnemyAIControl
/// sits on the same object.
/// </summary>
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. Null until the game scene has loaded.
	/// </summary>
	public static GameController Instance;
	public static bool GamePaused;
	/// <summary>
	/// The game speed chosen in the pause menu, kept by SaveTimeScale.
	/// </summary>
	static float savedTimeScale = 1f;

	/// <summary>
	/// Raised when a move order is given, so the destination particle can be shown.
	/// </summary>
	public event System.Action destinationParticleSpawn;

	#region Match state
	public bool gameInProgress;
	public bool onlineMode;
	public bool counterOn;
	public bool endGameDelayStarted;
	/// <summary>
	/// Seconds between the last base changing hands and the end panel.
	/// </summary>
	public float endGameDelayTime = 1f;
	public bool sentLostMessage;
	public bool splashLoadingDone;
	public bool usePreLevelPowerUps;
	public bool enemyPowers;
	public bool pixelSlamTest;
	public bool unlockAllLevelsAtStart;
	public bool boughtNoAds;
	public bool showBaseDetectionArea;
	public bool baseUsesParticleDeath;
	/// <summary>
	/// The level select lists freeLevels + 1 "Level" levels (tutorials aside), then up to
	/// pack1Levels "Pack" levels.
	/// </summary>
	public int freeLevels = 10;
	public int pack1Levels = 10;
	public int adCounter;
	public int levelCounter;
	public int freePowersUsed;
	public string baseURL;
	/// <summary>
	/// The level being played or chosen; set at run time.
	/// </summary>
	[System.NonSerialized]
	public OpenLevelButton currentLevel;
	public List<string> levelList = new List<string>();
	#endregion

	#region Bases and units
	public List<Base> normalBases = new List<Base>();
	public List<BasicUnit> allCurrentUnits = new List<BasicUnit>();
	public List<BasicUnit> _selectedUnits = new List<BasicUnit>();
	/// <summary>
	/// The prefabs a level is made of; the particle prefabs come from the LookAndFeel.
	/// </summary>
	public GameObject basePrefab;
	public GameObject unitPrefab;
	public GameObject bulletPrefab;
	/// <summary>
	/// Copies made of each effect when the pools are filled.
	/// </summary>
	public int poolSize = 10;
	/// <summary>
	/// Seconds a message of SendPlayerMessage stays.
	/// </summary>
	public float playerMessageTime = 3f;
	public float DetectionSize = 2.5f;
	/// <summary>
	/// Bases within this distance are neighbours; a level's NeighborSize replaces it.
	/// </summary>
	public float NeighborDistance = 6f;
	public long baseDefenseLoopTickAllowance = 10000;
	public float basePowerupTimer = 20f;
	public float defenderProductionAmt;
	public float defenderDamage;
	[SerializeField]
	List<Strategy> redTactics = new List<Strategy>();
	[SerializeField]
	List<Strategy> greenTactics = new List<Strategy>();
	[SerializeField]
	List<Strategy> orangeTactics = new List<Strategy>();
	#endregion

	#region Cannon and laser
	public float cannonTurnRate = 5f;
	public float laserTurnRate = 10f;
	/// <summary>
	/// By base level (1 to 3): how far the gun reaches and the seconds between two shots.
	/// </summary>
	public float[] cannonRange = { 5f, 6f, 7f };
	public float[] laserRange = { 4f, 5f, 6f };
	public float[] cannonFireRate = { 2f, 1.5f, 1f };
	public float[] laserFireRate = { 1f, .75f, .5f };
	public float cannonVelocity = 8f;
	public float laserTimer = 20f;
	#endregion

	#region Pools
	public Stack<GameObject> bulletStack = new Stack<GameObject>();
	public Stack<GameObject> cannonFireStack = new Stack<GameObject>();
	public Stack<GameObject> laserFireStack = new Stack<GameObject>();
	public Stack<GameObject> cannonBulletHitStack = new Stack<GameObject>();
	public Stack<GameObject> laserImpactFlashStack = new Stack<GameObject>();
	public Stack<GameObject> birthParticleStack = new Stack<GameObject>();
	public Stack<GameObject> unitDeathStack = new Stack<GameObject>();
	public Stack<GameObject> damageParticleStack = new Stack<GameObject>();
	public Stack<GameObject> baseDeathStack = new Stack<GameObject>();
	public Stack<GameObject> blueBaseGrowthStack = new Stack<GameObject>();
	public Stack<GameObject> redBaseGrowthStack = new Stack<GameObject>();
	public Stack<GameObject> greenBaseGrowthStack = new Stack<GameObject>();
	public Stack<GameObject> orangeBaseGrowthStack = new Stack<GameObject>();
	public Stack<GameObject> stainStack = new Stack<GameObject>();
	public GameObject particleHolder;
	public GameObject unitHolder;
	#endregion

	#region Look
	public Material splatMat;
	/// <summary>
	/// The team colours: the n* colour tints a neutral base being taken, the arrays colour the
	/// three health bars (level 1 to 3) of an owned base.
	/// </summary>
	public Color nblueHealth = new Color(.5f, .6f, 1f);
	public Color nredHealth = new Color(1f, .5f, .5f);
	public Color ngreenHealth = new Color(.5f, 1f, .5f);
	public Color norangeHealth = new Color(1f, .8f, .5f);
	public Color[] blueHealth = { new Color(.2f, .4f, 1f), new Color(.1f, .3f, .9f), new Color(0f, .2f, .8f) };
	public Color[] redHealth = { new Color(1f, .2f, .2f), new Color(.9f, .1f, .1f), new Color(.8f, 0f, 0f) };
	public Color[] greenHealth = { new Color(.2f, 1f, .2f), new Color(.1f, .9f, .1f), new Color(0f, .8f, 0f) };
	public Color[] orangeHealth = { new Color(1f, .6f, .1f), new Color(.9f, .5f, 0f), new Color(.8f, .4f, 0f) };
	public UISpriteData playerSprite;
	public UIFramePanZoom cameraControlScript;
	#endregion

	#region Interface objects
	public GameObject[] tutorial1;
	public GameObject[] tutorial2;
	public UILabel tutorialMessage;
	public GameScreen levelSelectGameScreen;
	public GameObject prePowerHolder;
	public GameObject mainButtonLevelLoad;
	public GameObject powerBarTab;
	public GameObject goldPowerBar;
	public GameObject pauseButton;
	public GameObject helpScreenPower1;
	public GameObject playToUnlock;
	public GameObject reinforceUnlockEndGame;
	public GameObject shieldUnlockEndGame;
	public GameObject berserkUnlockEndGame;
	public GameObject laserUnlockEndGame;
	public GameObject cannonUnlockEndGame;
	public PowersInfoBarDisplay powersInfoBarDisplay;
	public GameScreen pvpResultsScreen;
	public UILabel pvpResultLabel;
	public FreeStarGranted freeStarGranted;
	public string reinforcementsDescription;
	public string berserkerDescription;
	#endregion

	/// <summary>
	/// The same list as normalBases.
	/// </summary>
	public List<Base> NormalBases
	{
		get { return normalBases; }
		set { normalBases = value; }
	}

	/// <summary>
	/// The human player's colour: Blue offline, the Photon player's colour online.
	/// </summary>
	public string GetPlayerTeam
	{
		get { return onlineMode ? PvpController.Instance.PlayerColor(PvpController.Instance.Player) : "Blue"; }
	}

	void Awake()
	{
		Instance = this;
		GamePaused = false;
		// One handler for the whole run, whichever controller is the current one.
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideo;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideo;
	}

	/// <summary>
	/// Every Awake has run: the game values reach their setters, the pools fill and the level
	/// catalogue starts loading behind the loading screen.
	/// </summary>
	void Start()
	{
		ApplyGameValues();
		RestorePowers();
		UIGameSpeedSlider.SetGameSpeedSliderValue(savedTimeScale);
		FillPools();
		LevelSelector.instance.StartLevelInfo();
	}

	/// <summary>
	/// A match ends once one side holds every base or the player holds none; the end panel follows
	/// endGameDelayTime later.
	/// </summary>
	void Update()
	{
		if (!gameInProgress || endGameDelayStarted)
		{
			return;
		}
		if (IsGameOver())
		{
			endGameDelayStarted = true;
			if (onlineMode)
			{
				PvpController.Instance.BroadcastEndGame();
			}
			StartCoroutine("EndLevel");
		}
	}

	IEnumerator EndLevel()
	{
		yield return new WaitForSeconds(endGameDelayTime);
		if (onlineMode)
		{
			PvpMatchEnded(PlayerBaseCount() > 0);
		}
		else if (PlayerBaseCount() > 0)
		{
			PlayerWon();
		}
		else
		{
			PlayerLost();
		}
	}

	/// <summary>
	/// Reads Resources/GameValues and hands the values to the CommandSet* setters; a saved no-ads
	/// purchase turns the paywall off for this session.
	/// </summary>
	void ApplyGameValues()
	{
		TextAsset file = (TextAsset)Resources.Load("GameValues");
		XMLParser.Results values = XMLParser.LoadDoc(new System.IO.StringReader(file.text));
		CommandSetGameValues.SetUnitGenerationRates(values.GetFloatData("GameValues/UnitGenerationRate/Level1"), values.GetFloatData("GameValues/UnitGenerationRate/Level2"), values.GetFloatData("GameValues/UnitGenerationRate/Level3"));
		CommandSetPowersValues.SetEnergyBarValues(values.GetIntData("GameValues/EnergyBar/LevelStartEnergy"), values.GetFloatData("GameValues/EnergyBar/TimeToRecoverCell"));
		CommandSetPowersValues.SetPowerUpReinforcementsValues(values.GetIntData("GameValues/Reinforcements/Amount"), values.GetFloatData("GameValues/Reinforcements/Cooldown"), values.GetIntData("GameValues/Reinforcements/Cost"));
		CommandSetPowersValues.SetPowerUpShieldValues(values.GetIntData("GameValues/Shield/Health"), values.GetFloatData("GameValues/Shield/Cooldown"), values.GetIntData("GameValues/Shield/Cost"));
		CommandSetPowersValues.SetPowerUpBerserkValues(values.GetIntData("GameValues/Berserk/UnitsAmount"), values.GetIntData("GameValues/Berserk/Cost"), values.GetFloatData("GameValues/Berserk/Cooldown"), values.GetFloatData("GameValues/Berserk/DamageToUnits"), values.GetFloatData("GameValues/Berserk/DamageToBase"), values.GetFloatData("GameValues/Berserk/DamageToShield"));
		CommandSetPowersValues.SetPowerUpLaserValues(values.GetIntData("GameValues/Laser/AmmoSupply"), values.GetIntData("GameValues/Laser/Cost"), values.GetFloatData("GameValues/Laser/Cooldown"), values.GetFloatData("GameValues/Laser/DamageLevel1"), values.GetFloatData("GameValues/Laser/DamageLevel2"), values.GetFloatData("GameValues/Laser/DamageLevel3"), values.GetFloatData("GameValues/Laser/StunDuration"));
		CommandSetPowersValues.SetPowerUpCannonValues(values.GetIntData("GameValues/Cannon/AmmoSupply"), values.GetIntData("GameValues/Cannon/Cost"), values.GetFloatData("GameValues/Cannon/Cooldown"), values.GetFloatData("GameValues/Cannon/DamageLevel1"), values.GetFloatData("GameValues/Cannon/DamageLevel2"), values.GetFloatData("GameValues/Cannon/DamageLevel3"), values.GetFloatData("GameValues/Cannon/StunDuration"));
		CommandSetGamePrefs.SetPaywallStartLevel(values.GetIntData("GameValues/Paywall/StartLevel"));
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.PURCHASE_LEVELS_UNLOCKED_NO_ADS) == 1)
		{
			CommandSetUpPurchases.SetNoAds();
		}
	}

	/// <summary>
	/// The powers whose unlock level is beaten and the finished change-powers tutorial are on again,
	/// the saved slots are equipped, and the energy bar and the power buttons show once a power is
	/// unlocked.
	/// </summary>
	void RestorePowers()
	{
		PowerupInventory inventory = PowerupInventory.Instance;
		inventory.reinforcementsOn = LevelBeaten(inventory.unlockReinforce);
		inventory.shieldOn = LevelBeaten(inventory.unlockShield);
		inventory.berserkOn = LevelBeaten(inventory.unlockBerserk);
		inventory.laserOn = LevelBeaten(inventory.unlockLaser);
		inventory.cannonOn = LevelBeaten(inventory.unlockCannon);
		inventory.changePowerOn = LevelBeaten(inventory.changePowerUnlock) || PlayerPrefs.GetInt("ChangePowersFTUE") == 1;
		inventory.UpdateSlotGridFromPlayerPrefs();
		bool unlocked = inventory.reinforcementsOn || inventory.shieldOn || inventory.berserkOn || inventory.laserOn || inventory.cannonOn;
		powersInfoBarDisplay.gameObject.SetActive(unlocked);
		IngamePowersFeed.StaticInstance.gameObject.SetActive(unlocked);
		inventory.ClearDescriptionBox();
	}

	static bool LevelBeaten(string levelFileName)
	{
		return PlayerPrefs.GetInt(levelFileName) == (int)OpenLevelButton.State.Beaten;
	}

	/// <summary>
	/// Each pool gets poolSize inactive copies of its effect under particleHolder; the effects push
	/// themselves back when they end (DestroyParticle, CannonBullet).
	/// </summary>
	void FillPools()
	{
		LookAndFeelController look = LookAndFeelController.Instance;
		FillPool(unitDeathStack, look.newUnitDeath);
		FillPool(damageParticleStack, look.newUnitWinkOut);
		FillPool(baseDeathStack, look.newBaseDeath);
		FillPool(blueBaseGrowthStack, look.newBlueBaseGrowth);
		FillPool(redBaseGrowthStack, look.newRedBaseGrowth);
		FillPool(greenBaseGrowthStack, look.newGreenBaseGrowth);
		FillPool(orangeBaseGrowthStack, look.newOrangeBaseGrowth);
		FillPool(cannonFireStack, look.lookToUse.cannonBlast);
		FillPool(laserFireStack, look.lookToUse.laserBlast);
		FillPool(cannonBulletHitStack, look.lookToUse.cannonBulletHit);
		FillPool(laserImpactFlashStack, look.lookToUse.laserImpactFlash);
		FillPool(bulletStack, bulletPrefab);
	}

	void FillPool(Stack<GameObject> pool, GameObject prefab)
	{
		for (int i = 0; i < poolSize; i++)
		{
			GameObject copy = (GameObject)Instantiate(prefab);
			copy.transform.parent = particleHolder.transform;
			copy.SetActive(false);
			pool.Push(copy);
		}
	}

	/// <summary>
	/// The colour of a team's units and effects; white for the unaligned.
	/// </summary>
	public Color TeamColor(string team)
	{
		switch (team)
		{
			case "Blue":
				return blueHealth[0];
			case "Red":
				return redHealth[0];
			case "Green":
				return greenHealth[0];
			case "Orange":
				return orangeHealth[0];
			default:
				return Color.white;
		}
	}

	/// <summary>
	/// Keeps the game speed chosen in the pause menu; it applies when play resumes.
	/// </summary>
	public static void SaveTimeScale(float timeScale)
	{
		savedTimeScale = timeScale;
	}

	#region Levels
	public void AddLevelToList(string levelFileName)
	{
		levelList.Add(levelFileName);
	}

	/// <summary>
	/// Shows the level screen and loads the button's level once the previous one is gone.
	/// </summary>
	public void LevelSelected(OpenLevelButton button)
	{
		currentLevel = button;
		ScreenController.ScreenTransition(ScreenController.TransitionType.New, "Level GameScreen", ScreenController.OverlayMode.Activate);
		StopCoroutine("DestroyPreviousLevel");
		StartCoroutine("DestroyPreviousLevel");
	}

	public void ReplayLevel()
	{
		LevelSelector.StartLevel(currentLevel);
	}

	/// <summary>
	/// Starts the level after the current one; without an open next level the level select shows.
	/// </summary>
	public void PlayNext()
	{
		OpenLevelButton next = currentLevel.nextLevel != null ? currentLevel.nextLevel.GetComponent<OpenLevelButton>() : null;
		if (next == null || next.buttonState == OpenLevelButton.State.Locked || next.usesPaywall && GameSettings.HasPaywall && !LevelLockedWithPaywallDisplay.IsLevelPaidFor(next.levelFileName))
		{
			DestroyGameScene();
			ScreenController.ScreenTransition(ScreenController.TransitionType.New, levelSelectGameScreen, ScreenController.OverlayMode.Activate);
			SnapToNext(false);
			return;
		}
		currentLevel = next;
		LevelSelector.StartLevel(next);
	}

	/// <summary>
	/// Ends the match: the AI stops, the bases (with their health bars), the units, the
	/// selection, the end panel and the tutorial go, and the camera no longer pans.
	/// </summary>
	public void DestroyGameScene()
	{
		StopCoroutine("EndLevel");
		gameInProgress = false;
		endGameDelayStarted = false;
		EnemyAIControl.Instance.StopAIRoutine();
		EnemyAIControl.Instance.stopAI();
		ClearSelected();
		foreach (BasicUnit unit in allCurrentUnits)
		{
			if (unit != null)
			{
				Destroy(unit.gameObject);
			}
		}
		allCurrentUnits.Clear();
		foreach (Base b in normalBases)
		{
			if (b != null)
			{
				Destroy(b.spawnedBar1);
				Destroy(b.spawnedBar2);
				Destroy(b.spawnedBar3);
				Destroy(b.gameObject);
			}
		}
		normalBases.Clear();
		foreach (GameObject unlock in new[] { reinforceUnlockEndGame, shieldUnlockEndGame, berserkUnlockEndGame, laserUnlockEndGame, cannonUnlockEndGame })
		{
			unlock.SetActive(false);
		}
		ProgressTutorial(0, -1);
		ProgressTutorial(1, -1);
		// No level has shown the end panel (nor woken it) before the first one is played.
		if (EndLevelPanelDisplay.StaticInstance != null)
		{
			EndLevelPanelDisplay.StaticInstance.DestroyPanel();
		}
		AudioPlayback.ClearAmbience();
		GameCameraSwitch(false);
	}

	IEnumerator DestroyPreviousLevel()
	{
		DestroyGameScene();
		// The old level's objects go at the end of this frame.
		yield return null;
		LoadLevel(XMLParser.LoadDoc(currentLevel.levelFileName));
	}

	/// <summary>
	/// Builds the level: the bases of the Player, AI1, AI2... and Unaligned sections, each AI
	/// team's player with its powers, the neighbours, the camera and the tutorial; then play starts.
	/// </summary>
	void LoadLevel(XMLParser.Results level)
	{
		const string data = "Level/LevelData/";
		EnemyAIControl ai = EnemyAIControl.Instance;
		NeighborDistance = level.GetFloatData(data + "NeighborSize", NeighborDistance);
		ai.redLaser = level.GetIntData(data + "RedLaser");
		ai.redCannon = level.GetIntData(data + "RedCannon");
		ai.redBerserker = level.GetIntData(data + "RedBerserker");
		ai.redReinforcements = level.GetIntData(data + "RedReinforcements");
		ai.greenLaser = level.GetIntData(data + "GreenLaser");
		ai.greenCannon = level.GetIntData(data + "GreenCannon");
		ai.greenBerserker = level.GetIntData(data + "GreenBerserker");
		ai.greenReinforcements = level.GetIntData(data + "GreenReinforcements");
		ai.orangeLaser = level.GetIntData(data + "OrangeLaser");
		ai.orangeCannon = level.GetIntData(data + "OrangeCannon");
		ai.orangeBerserker = level.GetIntData(data + "OrangeBerserker");
		ai.orangeReinforcements = level.GetIntData(data + "OrangeReinforcements");

		LoadBases(level, "Player", GetPlayerTeam);
		List<string> aiTeams = new List<string>();
		for (int i = 1; level.GetIntData("Level/AI" + i + "/Bases") > 0; i++)
		{
			string team = level.GetStringData("Level/AI" + i + "/Color");
			LoadBases(level, "AI" + i, team);
			aiTeams.Add(team);
		}
		LoadBases(level, "Unaligned", "Unaligned");

		cameraControlScript.zoomMinScale = level.GetIntData(data + "MinCameraZoom", (int)cameraControlScript.zoomMinScale);
		cameraControlScript.zoomMaxScale = level.GetIntData(data + "MaxCameraZoom", (int)cameraControlScript.zoomMaxScale);
		SetMainCameraSize(level.GetIntData(data + "DefaultCameraZoom", (int)cameraControlScript.zoomStartScale));
		SetMainCameraDefaultPos();
		GameCameraSwitch(true);

		LevelSelector.LevelStartTime = Time.time;
		PauseGameplay(false);
		gameInProgress = true;
		powersInfoBarDisplay.StartPowerBar();
		foreach (string team in aiTeams)
		{
			ai.addAIPLayer(team);
		}
		ai.AssignNeighbors(true);
		ai.StartAI();
		ai.StartAIRoutine();
		AudioPlayback.SetAmbience();
		if (currentLevel.levelFileName == "Level 1")
		{
			ProgressTutorial(0, 0);
		}
		else if (currentLevel.levelFileName == "Level 6")
		{
			ProgressTutorial(1, 0);
		}
		else if (PowerupInventory.Instance.reinforcementsOn && !PlayerPrefs.HasKey("ForcedPurchaseCompleted"))
		{
			// The reinforcements tutorial, until the first reinforcements are deployed.
			ProgressTutorial(0, 21);
		}
	}

	/// <summary>
	/// The bases of one section (BaseNode1, BaseNode2...) for a team, under this object.
	/// </summary>
	void LoadBases(XMLParser.Results level, string section, string team)
	{
		string path = "Level/" + section + "/";
		for (int i = 1; i <= level.GetIntData(path + "Bases"); i++)
		{
			string node = path + "BaseNode" + i + "/";
			Vector3 position = new Vector3(level.GetFloatData(node + "X"), level.GetFloatData(node + "Y"), 0f);
			GameObject baseObject = (GameObject)Instantiate(basePrefab, position, Quaternion.identity);
			baseObject.transform.parent = transform;
			baseObject.tag = team == GetPlayerTeam ? "PlayerBase" : "Base";
			Base newBase = baseObject.GetComponent<Base>();
			newBase.BaseColor = team;
			newBase.teamIdentifier = newBase.whichTeam() + 1;
			newBase.maxLevel = level.GetIntData(node + "MaxLevel", 1);
			newBase.baseLevel = level.GetIntData(node + "BaseLevel");
			newBase.BaseIndex = normalBases.Count;
			normalBases.Add(newBase);
			if (team == "Unaligned")
			{
				newBase.SetUnaligned();
			}
			else
			{
				newBase.StartControlledBase(newBase.baseLevel);
			}
			newBase.LoadStartingUnit(level.GetIntData(node + "StartingUnits"));
		}
	}

	public void PauseGameplay(bool pause)
	{
		GamePaused = pause;
		Time.timeScale = pause ? 0f : savedTimeScale;
	}

	/// <summary>
	/// True when the player holds no base, or holds every base; online also when no other player
	/// holds a base.
	/// </summary>
	public bool IsGameOver()
	{
		int playerBases = PlayerBaseCount();
		return playerBases == 0 || playerBases == normalBases.Count
			|| onlineMode && !normalBases.Exists(b => b != null && b.BaseState == Base.State.OnTeam && b.Team != GetPlayerTeam);
	}

	int PlayerBaseCount()
	{
		int count = 0;
		foreach (Base b in normalBases)
		{
			if (b != null && b.Team == GetPlayerTeam && b.BaseState == Base.State.OnTeam)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The level is beaten: progress is saved, the next level opens and the win panel shows the time.
	/// </summary>
	public void PlayerWon()
	{
		EndMatch();
		// Levels set no star times, so a win is worth the three stars.
		LevelSelector.BeatLevel(3);
		PowerupInventory.Instance.CheckUnlock();
		PowerupInventory.Instance.ClearDescriptionBox();
		OpenLevelButton next = currentLevel.nextLevel != null ? currentLevel.nextLevel.GetComponent<OpenLevelButton>() : null;
		bool nextNeedsPaying = next != null && next.usesPaywall && !LevelLockedWithPaywallDisplay.IsLevelPaidFor(next.levelFileName);
		bool tutorial = currentLevel.levelFileName == "Level 1" || currentLevel.levelFileName.Contains("Tutorial");
		EndLevelPanelDisplay.StaticInstance.DisplayWinLevelPanel(currentLevel.levelIndex + 1, currentLevel.levelFileName, PlayTime(), tutorial, nextNeedsPaying);
		AudioPlayback.PlaySoundEffect(LookAndFeelController.WinRoundMusic);
	}

	/// <summary>
	/// An online match is over: the win or loss is counted with its experience and the results show
	/// over the map, starting from the rank and stars (none in casual); a ranked match then moves the
	/// Playblazer score, its stars animating on them.
	/// </summary>
	void PvpMatchEnded(bool won)
	{
		EndMatch();
		if (won)
		{
			PvpController.Instance.AddPlayerWin();
		}
		else
		{
			PvpController.Instance.AddPlayerLoss();
		}
		pvpResultLabel.text = won ? "You won!" : "You lost";
		PvpController.Instance.pvpEndgameHolder.ShowInitialState();
		ScreenController.ScreenTransition(ScreenController.TransitionType.Overlay, pvpResultsScreen, ScreenController.OverlayMode.Activate);
		if (PvpController.Instance.GetCurrentMatchMode == PvpController.MatchType.MATCH_RANKED)
		{
			PlayBlazerWrapper.instance.UpdateOwnScore(won);
		}
	}

	void PlayerLost()
	{
		EndMatch();
		LevelSelector.LostLevel();
		EndLevelPanelDisplay.StaticInstance.DisplayLostLevelPanel(currentLevel.levelFileName, PlayTime());
		AudioPlayback.PlaySoundEffect(LookAndFeelController.LostBaseMusic);
	}

	/// <summary>
	/// Play stops: no more input or tutorial, the AI and the bases' production stop.
	/// </summary>
	void EndMatch()
	{
		gameInProgress = false;
		ClearSelected();
		ProgressTutorial(0, -1);
		EnemyAIControl.Instance.StopAIRoutine();
		EnemyAIControl.Instance.stopAI();
		foreach (Base b in normalBases)
		{
			b.StopMakingUnits();
		}
	}

	/// <summary>
	/// Minutes and seconds since the level started, as "1:05".
	/// </summary>
	string PlayTime()
	{
		int seconds = Mathf.RoundToInt(Time.time - LevelSelector.LevelStartTime);
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// A team lost a base: it splatters, and a computer team left without bases stops playing.
	/// </summary>
	public void BaseDied(string team, GameObject baseObject, Color deathColor)
	{
		baseObject.GetComponent<Base>().PlayDeathSplat(deathColor);
		foreach (Base b in normalBases)
		{
			if (b != null && b.gameObject != baseObject && b.Team == team && b.BaseState == Base.State.OnTeam)
			{
				return;
			}
		}
		if (team != GetPlayerTeam)
		{
			EnemyAIControl.Instance.deactivateAIPlayer(team);
		}
	}

	/// <summary>
	/// Shows the text in the team's colour on the message label for playerMessageTime seconds.
	/// </summary>
	public void SendPlayerMessage(string text, string team)
	{
		tutorialMessage.text = text;
		tutorialMessage.color = TeamColor(team);
		StopCoroutine("ClearPlayerMessage");
		StartCoroutine("ClearPlayerMessage", text);
	}

	IEnumerator ClearPlayerMessage(string text)
	{
		yield return new WaitForSeconds(playerMessageTime);
		if (tutorialMessage.text == text)
		{
			tutorialMessage.text = string.Empty;
		}
	}

	/// <summary>
	/// Shows step of tutorial 0 (tutorial1, "Level 1") or 1 (tutorial2, the route tutorial) and
	/// hides its other steps; a step of -1 hides them all.
	/// </summary>
	public void ProgressTutorial(int tutorial, int step)
	{
		GameObject[] steps = tutorial == 0 ? tutorial1 : tutorial2;
		for (int i = 0; i < steps.Length; i++)
		{
			steps[i].SetActive(i == step);
		}
	}

	/// <summary>
	/// Gives the player (true) or takes away (false) the pan and zoom of the game camera.
	/// </summary>
	public void GameCameraSwitch(bool gameCamera)
	{
		cameraControlScript.enabled = gameCamera;
	}

	public void SetMainCameraDefaultPos()
	{
		cameraControlScript.SetToDefaultPosition();
	}

	public void SetMainCameraSize(float size)
	{
		cameraControlScript.zoomStartScale = size;
		cameraControlScript.SetToDefaultZoom();
	}

	/// <summary>
	/// A hit on a base: an effect of the attacker's colour turned toward the side it came from, as
	/// large as the base.
	/// </summary>
	public void StartSwirl(Color color, float angle, int baseLevel, Vector3 position, string team)
	{
		if (damageParticleStack.Count > 0)
		{
			GameObject swirl = damageParticleStack.Pop();
			swirl.transform.position = position;
			swirl.transform.localEulerAngles = new Vector3(0, 0, angle);
			DestroyParticle particle = swirl.GetComponent<DestroyParticle>();
			particle.newSize = Mathf.Max(1, baseLevel);
			particle.RunParticle(color);
		}
	}
	#endregion

	#region Level select
	/// <summary>
	/// Each level set scrolls to its latest open level.
	/// </summary>
	public void LevelSetSnap()
	{
		for (int i = 0; i < LevelSelector.instance.levelList.levelSets.Length; i++)
		{
			LevelSelector.instance.levelList.levelSets[i].SnapToLevel(LatestLevel(i));
		}
	}

	/// <summary>
	/// Scrolls the level's set to it; without animation it is there at once.
	/// </summary>
	public void SnapToLevel(OpenLevelButton level, bool animate)
	{
		level.levelSet.SnapToLevel(level.gameObject);
		SpringPanel spring = level.levelSet.ScrollGrid.transform.parent.GetComponent<SpringPanel>();
		if (!animate && spring != null)
		{
			spring.transform.localPosition = spring.target;
			spring.enabled = false;
		}
	}

	/// <summary>
	/// Scrolls to the level after the current one (or the current one when it is the last).
	/// </summary>
	public void SnapToNext(bool animate)
	{
		if (currentLevel == null)
		{
			LevelSetSnap();
			return;
		}
		SnapToLevel(currentLevel.nextLevel != null ? currentLevel.nextLevel.GetComponent<OpenLevelButton>() : currentLevel, animate);
	}

	public void Snap()
	{
		LevelSetSnap();
	}

	/// <summary>
	/// The last level of the set that is not locked.
	/// </summary>
	public GameObject LatestLevel(int levelSetIndex)
	{
		GameObject latest = null;
		foreach (OpenLevelButton button in LevelSelector.instance.levelList.levelSets[levelSetIndex].levelButtons)
		{
			if (button.buttonState != OpenLevelButton.State.Locked)
			{
				latest = button.gameObject;
			}
		}
		return latest;
	}

	/// <summary>
	/// Newly opened levels take the look of their new state.
	/// </summary>
	public void NewLevels(List<OpenLevelButton> levels)
	{
		foreach (OpenLevelButton level in levels)
		{
			level.Activate();
		}
	}

	/// <summary>
	/// The current level's group ("Level" or "Pack"), the prefix of its localization keys.
	/// </summary>
	public string ReturnLevelName()
	{
		return LevelSelector.Levels[currentLevel.setName][currentLevel.levelIndex].name;
	}

	/// <summary>
	/// Back on the level select, the level just left is the bubble's selection: one tap on it
	/// starts it again.
	/// </summary>
	public void ReplayLevelThroughLoadout()
	{
		if (currentLevel != null)
		{
			SnapToLevel(currentLevel, false);
			UIAdvancedButton.Instance.buttonSelect = currentLevel;
		}
	}

	/// <summary>
	/// Keeps an on/off display option under its name, 1 for on.
	/// </summary>
	public void SetIcons(string optionName, bool on)
	{
		PlayerPrefs.SetInt(optionName, on ? 1 : 0);
	}

	/// <summary>
	/// The saved progress goes: every level but the first is locked again.
	/// </summary>
	public void ClearSave()
	{
		LevelSelector.instance.ResetAllLevels();
	}
	#endregion

	#region Units and selection
	/// <summary>
	/// A unit of that level is born beside its base, in the base's colour and with the power of its
	/// production; it heads for position (a base there is taken or joined) unless that is the
	/// base itself.
	/// </summary>
	public bool CreateUnit(Base origin, Vector3 position, int level)
	{
		if (level <= 0)
		{
			return false;
		}
		BasicUnit unit = SpawnUnit(origin.Team, origin.transform.position, origin.unitCollisionZone.radius + .4f, level);
		unit.homeBase = origin;
		unit.power = origin.productionMode == Base.ProductionMode.Berserk ? BasicUnit.Power.Berserk : origin.productionMode == Base.ProductionMode.Defender ? BasicUnit.Power.Defender : BasicUnit.Power.None;
		origin.BirthPlay(unit.transform.position, allCurrentUnits.Count % 3);
		if (position != origin.transform.position)
		{
			Base target = normalBases.Find(b => b != null && b.transform.position == position);
			if (target != null)
			{
				unit.CaptureBase(target);
			}
			else
			{
				unit.SetMoveTarget(position);
			}
		}
		return true;
	}

	/// <summary>
	/// A unit that a power brings (reinforcements): it appears beside position and belongs to the
	/// team's nearest base. level is the unit's level, so one unit of level n is a batch of n units.
	/// </summary>
	public void CreatePowerupUnit(string team, Vector3 position, int level)
	{
		BasicUnit unit = SpawnUnit(team, position, 1.4f, level);
		unit.homeBase = EnemyAIControl.Instance.FindNearestFriendlyBase(position, team);
	}

	/// <summary>
	/// A new unit of the team at a random point of the circle of that radius around center, under
	/// unitHolder and in allCurrentUnits.
	/// </summary>
	BasicUnit SpawnUnit(string team, Vector3 center, float radius, int level)
	{
		float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
		Vector3 birthPosition = center + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
		GameObject unitObject = (GameObject)Instantiate(unitPrefab, birthPosition, Quaternion.identity);
		unitObject.transform.parent = unitHolder.transform;
		BasicUnit unit = unitObject.GetComponent<BasicUnit>();
		// Numbered as Base.teamIdentifier: Blue 0, Red 1, Green 2, Orange 3.
		unit.teamIdentifier = System.Array.IndexOf(new[] { "Blue", "Red", "Green", "Orange" }, team);
		unit.SetTeam(team, level);
		allCurrentUnits.Add(unit);
		return unit;
	}

	/// <summary>
	/// The number of selected units.
	/// </summary>
	public int GetSelected()
	{
		return _selectedUnits.Count;
	}

	/// <summary>
	/// The units become the selection, in place of the earlier one.
	/// </summary>
	public void UnitsSelected(List<BasicUnit> units)
	{
		_selectedUnits = new List<BasicUnit>(units);
	}

	/// <summary>
	/// In the first tutorial, selecting units moves on from the step that asks for it.
	/// </summary>
	public void UnitsSelectedForTutorial(int count)
	{
		if (count > 0 && currentLevel != null && currentLevel.levelFileName == "Level 1" && tutorial1[5].activeSelf)
		{
			ProgressTutorial(0, 6);
		}
	}

	public void ClearSelected()
	{
		_selectedUnits.Clear();
	}

	/// <summary>
	/// A tap on open ground: the selected units go there and the selection ends.
	/// </summary>
	public void NothingSelected(Vector3 point)
	{
		if (_selectedUnits.Count > 0)
		{
			foreach (BasicUnit unit in _selectedUnits)
			{
				unit.SetMoveTarget(point);
			}
			SendSelection(point);
		}
		ClearSelected();
	}

	/// <summary>
	/// A tap on a base: the selected units go to take it (or to join it, when it is theirs).
	/// </summary>
	public void BaseSelected(Base target)
	{
		if (_selectedUnits.Count > 0)
		{
			foreach (BasicUnit unit in _selectedUnits)
			{
				unit.CaptureBase(target);
			}
			SendSelection(target.transform.position);
			if (currentLevel != null && currentLevel.levelFileName == "Level 1" && tutorial1[6].activeSelf)
			{
				ProgressTutorial(0, 8);
			}
		}
		ClearSelected();
	}

	/// <summary>
	/// The selection circle shrinks onto the destination and the destination marker shows.
	/// </summary>
	void SendSelection(Vector3 destination)
	{
		SelectingCircle.instance.AnimateFromOriginToDestination(destination);
		if (destinationParticleSpawn != null)
		{
			destinationParticleSpawn();
		}
		AudioPlayback.PlaySoundEffect(LookAndFeelController.PutDownSound);
	}

	/// <summary>
	/// The strategies of an AI team; other teams have none.
	/// </summary>
	public List<Strategy> GetTactics(string team)
	{
		switch (team)
		{
			case "Red":
				return redTactics;
			case "Green":
				return greenTactics;
			case "Orange":
				return orangeTactics;
			default:
				return new List<Strategy>();
		}
	}
	#endregion

	#region Powers and store
	/// <summary>
	/// While a power is dragged, the bases it cannot go on are dimmed: all but the player's own
	/// (friendly) or all but the other teams' (not friendly).
	/// </summary>
	public void HighLightBases(bool friendly)
	{
		foreach (Base b in normalBases)
		{
			bool target = b.BaseState == Base.State.OnTeam && (b.Team == GetPlayerTeam) == friendly;
			b.baseSprite.color = target ? Color.white : Color.grey;
		}
	}

	/// <summary>
	/// Undoes HighLightBases.
	/// </summary>
	public void MakeEverythingBright()
	{
		foreach (Base b in normalBases)
		{
			b.baseSprite.color = Color.white;
		}
	}

	/// <summary>
	/// The rewarded video of the free star; its end grants the star (OnRewardedVideo).
	/// </summary>
	public void ShowStarAd()
	{
		GameValues.VideoWatchedPlace = EnumPlacesWherePurchase.None;
		Supersonic.Agent.showRewardedVideo();
	}

	/// <summary>
	/// A rewarded video watched to its end: from the win screen it pays for the next level, else it
	/// grants the free star.
	/// </summary>
	static void OnRewardedVideo(SupersonicPlacement placement)
	{
		if (GameValues.VideoWatchedPlace == EnumPlacesWherePurchase.WinScreen)
		{
			EndLevelPanelDisplay.StaticInstance.UserEndWatchVideo();
		}
		else
		{
			Instance.freeStarGranted.PlayStarAnim();
		}
	}
	#endregion
}
