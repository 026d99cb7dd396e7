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
	public float endGameDelayTime;
	public bool sentLostMessage;
	public bool splashLoadingDone;
	public bool usePreLevelPowerUps;
	public bool enemyPowers;
	public bool pixelSlamTest;
	public bool unlockAllLevelsAtStart;
	public bool boughtNoAds;
	public bool showBaseDetectionArea;
	public bool baseUsesParticleDeath;
	public int freeLevels;
	public int pack1Levels;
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
	public float DetectionSize;
	public float NeighborDistance;
	public long baseDefenseLoopTickAllowance;
	public float basePowerupTimer;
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
	public float cannonTurnRate;
	public float laserTurnRate;
	public float[] cannonRange;
	public float[] laserRange;
	public float[] cannonFireRate;
	public float[] laserFireRate;
	public float cannonVelocity;
	public float laserTimer;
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
	public Color nblueHealth;
	public Color nredHealth;
	public Color ngreenHealth;
	public Color norangeHealth;
	public Color[] blueHealth;
	public Color[] redHealth;
	public Color[] greenHealth;
	public Color[] orangeHealth;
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

	public void LevelSelected(OpenLevelButton button)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void ReplayLevel()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void PlayNext()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void DestroyGameScene()
	{
		throw new System.NotImplementedException("issue 3");
	}

	IEnumerator DestroyPreviousLevel()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void PauseGameplay(bool pause)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public bool IsGameOver()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void PlayerWon()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void BaseDied(string team, GameObject baseObject, Color deathColor)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void SendPlayerMessage(string text, string team)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void ProgressTutorial(int tutorial, int step)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void GameCameraSwitch(bool gameCamera)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void SetMainCameraDefaultPos()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void SetMainCameraSize(float size)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void StartSwirl(Color color, float angle, int baseLevel, Vector3 position, string team)
	{
		throw new System.NotImplementedException("issue 3");
	}
	#endregion

	#region Level select
	public void LevelSetSnap()
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void SnapToLevel(OpenLevelButton level, bool animate)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void SnapToNext(bool animate)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void Snap()
	{
		throw new System.NotImplementedException("issue 5");
	}

	public GameObject LatestLevel(int levelSetIndex)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void NewLevels(List<OpenLevelButton> levels)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public string ReturnLevelName()
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void ReplayLevelThroughLoadout()
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void SetIcons(string optionName, bool on)
	{
		throw new System.NotImplementedException("issue 5");
	}

	public void ClearSave()
	{
		throw new System.NotImplementedException("issue 5");
	}
	#endregion

	#region Units and selection
	public bool CreateUnit(Base origin, Vector3 position, int level)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void CreatePowerupUnit(string team, Vector3 position, int level)
	{
		throw new System.NotImplementedException("issue 6");
	}

	/// <summary>
	/// The number of selected units.
	/// </summary>
	public int GetSelected()
	{
		return _selectedUnits.Count;
	}

	public void UnitsSelected(List<BasicUnit> units)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void UnitsSelectedForTutorial(int count)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void ClearSelected()
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void NothingSelected(Vector3 point)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void BaseSelected(Base target)
	{
		throw new System.NotImplementedException("issue 3");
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
	public void HighLightBases(bool friendly)
	{
		throw new System.NotImplementedException("issue 6");
	}

	public void MakeEverythingBright()
	{
		throw new System.NotImplementedException("issue 6");
	}

	public void ShowStarAd()
	{
		throw new System.NotImplementedException("issue 7");
	}
	#endregion
}
