/*
 * Runs one capturable base in a team-coloured strategy game. Its baseHealth is both hit points and
 * growth progress across up to three levels, and it produces units on a timer, fights with
 * temporary cannon, laser or shield powers, and defends itself against units entering its trigger
 * zone. Damage and healing arrive through LowerHealth and RaiseHealth, called directly or relayed
 * to every player by the Photon RPC wrappers. These change baseHealth, grow or shrink the level,
 * change ownership through SetTeam and BaseDeath, and redraw the three stacked health bars through
 * AdjustHealthBar and the HealthBar coroutines. StartBase must run before most other methods,
 * because it spawns those bars and sets the level-derived values they read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Random = UnityEngine.Random;
using Vectrosity;

/// <summary>
/// Implements IComparable so a list of bases sorts by unit count, largest first (see CompareTo).
/// </summary>
public class Base : MonoBehaviour, System.IComparable<Base>  {
	public List<BasicUnit> defenders = new List<BasicUnit>();
	
	private int _defCounter = 1;

	/// <summary>
	/// Every read advances the counter by 6 modulo 12 before returning it, so from the initial 1
	/// the reads give 7, 1, 7, 1 and so on; after setting 3 they give 9, 3, 9.
	/// </summary>
	public int defCounter {
		get {
			_defCounter += 6;
			_defCounter %=12;
			return _defCounter;
		}

		set {
			_defCounter = value;
		}
	}

	public int teamIdentifier;
	/// <summary>
	/// Read-only view of the gun ammunition that CannonRoutine loads and counts down.
	/// </summary>
	public int CurrentAmmo { get { return _currentAmmo; } }

	public enum State {
		Unaligned = 0,
		OnTeam = 1,
	}

	public State currentBaseState;
	private bool healthBarsOff = false;

	[SerializeField]
	public GunExplodeAnim shieldExplosion;

	public enum DefenseType {
		None = 0, 
		Cannon= 1,
		Laser = 2,
	}

	public struct NeighborReport {
		public int targetsUnitCount;
		public int targetsFriendlyUnits;
		public int targetsEnemyUnits;

		public bool sameTeam;
		public float targetsHealth;
		
		public Base reportingTarget;
	}

	/// <summary>
	/// Has a None entry at 0, so each colour sits one higher here than in TeamColor (Blue is 2 here
	/// and 1 there).
	/// </summary>
	public enum SwitchToColor {
		None=0,
		Unaligned=1,
		Blue=2,
		Green=3,
		Red=4,
		Orange=5,
	}

	public enum TeamColor {
		Unaligned=0,
		Blue=1,
		Green=2,
		Red=3,
		Orange=4,
	}

	[SerializeField]
	private int GenerationPerSec; //amount of units the base makes every level

	/// <summary>
	/// The thresholds are cumulative on baseHealth: a level-2 base holds health between
	/// growToLevel1 and growToLevel2, and the band between two thresholds is what one health bar
	/// shows.
	/// </summary>
	[SerializeField]
	public int growToLevel1; //the amount that has to be reached to morph to level 1
	[SerializeField]
	public int growToLevel2;//the amount that has to be reached to morph to level 2
	[SerializeField]
	public int growToLevel3;//the amount that has to be reached to morph to level 3
	[SerializeField]
	public GunExplodeAnim cannonExplode;
	[SerializeField]
	public GunExplodeAnim laserExplode;
	[SerializeField]
	public float growSize2;

	[SerializeField]
	public float growSize3;
	//the pixel amount that the base's detection grows

	[SerializeField]
	private UnityEngine.Object healthPrefab;
	[SerializeField]
	private GameObject energyBar1;
	[SerializeField]
	private GameObject energyBar2;
	[SerializeField]
	private GameObject energyBar3;

	/// <summary>
	/// Set in StartBase to the threshold of maxLevel; RaiseHealth adds nothing once baseHealth has
	/// reached it.
	/// </summary>
	[SerializeField]
	private float maxHealth;

    /// <summary>
    /// Compared as a literal string everywhere ("Blue", "Red", "Green", "Orange", "Unaligned"), and
    /// in offline play "Blue" is handled as the local player's colour.
    /// </summary>
    [SerializeField] public string BaseColor;

	[SerializeField]
	public float defendDecay;

	[SerializeField]
	public UISprite baseSprite;
	[SerializeField]
	public UISprite iconSprite;
	[SerializeField]
	private GameObject splat;
	[SerializeField]
	private GameObject cannon;
	[SerializeField]
	private GameObject cannonSprite;
	[SerializeField]
	private GameObject cannonTip;
	[SerializeField]
	private GameObject laserSprite;
	[SerializeField]
	private GameObject shieldSprite;
	[SerializeField]
	private TweenScale tweenSplat;
	[SerializeField]
	public UILabel levelLabel;
	[SerializeField]
	public UILabel gunLabel;
	/// <summary>
	/// These are not serialized; Awake looks them up among the base's children, so each of those
	/// children must exist on the prefab.
	/// </summary>
	[System.NonSerialized]
	public GameObject berserkSprite;
	[System.NonSerialized]
	public GameObject defenderSprite;
	[System.NonSerialized]
	public GameObject cannonIcon;
	[System.NonSerialized]
	public GameObject laserIcon;
	[System.NonSerialized]
	public GameObject shieldIcon;
	private TweenScale productionScaleTween;

	[SerializeField]
	public float ThoughtSpeed = 3f;
    /// <summary>
    /// Refilled from GameController.GetTactics whenever the base becomes controlled or changes
    /// owner.
    /// </summary>
    public List<Strategy> Tactics = null;

    [System.NonSerialized]
    public List<Base> neighbors;
	private UISlider healthSlider;
	private UISlider healthSlider2;
	private UISlider growSlider;

    public NeighborReport[] reports;
 

    public NeighborReport targetNeighbor;

    private float defendFlag;
    public string debugString;

	/// <summary>
	/// Awake creates this list empty.
	/// </summary>
	public List<BasicUnit> myUnits;

	/// <summary>
	/// Set to (1,1,1) in StartBase; BasePopAnimation briefly scales the sprite to 1.1 times this.
	/// </summary>
	Vector3 startScale;

	/// <summary>
	/// Destination handed to CreateUnit for generated units; reset to the base's own position in
	/// StartBase and when the base is lost.
	/// </summary>
	public Vector3 spawnDest;

	/// <summary>
	/// Animation state of the three health bars, each as a fraction from 0 to 1 of its own band:
	/// the current value, and the start and end of the running tween.
	/// </summary>
	private float healthvalue1;
	private float healthvalue2;
	private float healthvalue3;
	private float starthp1;
	private float starthp2;
	private float starthp3;
	private float endhp1;
	private float endhp2;
	private float endhp3;

	/// <summary>
	/// Selects the active gun power; None means no gun, and LowerHealth, CannonRoutine and
	/// StopCannon all branch on it.
	/// </summary>
	public  DefenseType defenseType = DefenseType.None;

	public enum ProductionMode {
		Normal,
		Defender,
		Berserk,
		Halted
	}

	/// <summary>
	/// Halted forces UnitsGeneratedPerSecond to 0. Berserk and Defender come from ChangeProduction,
	/// and StopProductionRoutine, ChangeProductionBack and BaseDeath return the mode to Normal
	/// (ChangeProductionBack leaves Halted in place).
	/// </summary>
	public ProductionMode productionMode = ProductionMode.Normal;
	
	/// <summary>
	/// Three birth particle systems parented to the base in Awake; BirthPlay moves and plays one by
	/// index.
	/// </summary>
	private ParticleSystem[] birthParticle;
	
	[HideInInspector]
	public GameObject spawnedBar1;
	[HideInInspector]
	public GameObject spawnedBar2;
	[HideInInspector]
	public GameObject spawnedBar3;
	[HideInInspector]
	public EnergyBar	lifeBar1;
	[HideInInspector]
	public EnergyBar	lifeBar2;
	[HideInInspector]
	public EnergyBar	lifeBar3;
	
	public EnergyBarToolkitNGUIAnchor colorBar1;
	public EnergyBarToolkitNGUIAnchor colorBar2;
	public EnergyBarToolkitNGUIAnchor colorBar3;
	
	public float baseHealth;
	public int enemiesInLaserRange = 0;
	/// <summary>
	/// Set by StartShield; while it is true LowerHealth sends hits on an owned base to the shield
	/// handler, and CannonRoutine aims at shielded enemy bases first.
	/// </summary>
	public bool IsUsingShield = false;
	public UISprite wallRing;
	public UISprite healthFlash;
	/// <summary>
	/// Collision radius captured at the end of StartBase, after the level-based radius has been
	/// set; GrowSize and ShrinkSize start their size calculations from it.
	/// </summary>
	private float detectionSave;
	
	[HideInInspector]
	public int baseIndex;
	[HideInInspector]
	public int maxLevel;
	[HideInInspector]
	public int toSend ;
	
	[HideInInspector]
	public Base highestPointBase;
	/// <summary>
	/// RaiseHealth gains a level when baseHealth reaches this and baseLevel is below maxLevel; with
	/// growToLevel2 = 25, a level-1 base grows on reaching 25.
	/// </summary>
	[HideInInspector]
	public int requiredForGrow;
	public int baseLevel;
	
    public int localEnemyUnits;
    public int highestNeighbor;
    public int localFriendlyUnits;
    /// <summary>
    /// Compared with the incoming threat in BaseDefense and in OnHelpRequestReceived, and used as
    /// the sort key in CompareTo.
    /// </summary>
    public int myUnitCount;
	public int nearEnemyCount;

	[HideInInspector]
	private Color[] bars;
	
	[HideInInspector]
	private Color colorNoAlpha; 
	[HideInInspector]
	private Color colorUnalignedNoAlpha; 
	[HideInInspector]
	private Color colorUnAlignedWithAlpha; 
	[HideInInspector]
	private Color colorControlled; 

	/// <summary>
	/// Division binds before addition, so the result is 1 divided by the table entry for the
	/// current level, plus the buff: a table entry of 4 gives 0.25 units per second. baseLevel must
	/// be at least 1, since level 0 would index -1; GenerateUnits only reads this while the base is
	/// not Unaligned.
	/// </summary>
	public float UnitsGeneratedPerSecond {
		get {
			if (productionMode == ProductionMode.Halted)
			{
				return 0;
			}
			return 1.0f / GameValues.UnitGenerationRateBaseByLvl[baseLevel -1] + temporaryUnitGenerationBuff;
		}
	}
	
	// Propertie to get the baseindex.
	public int BaseIndex {
		get {
			return baseIndex;
		}
		set {
			baseIndex = value;
		}
	} // end BaseIndex
	
	public int MaxLevel
	{
		get { return maxLevel; }
		set { maxLevel = value; }
	}
	
	// Propertie to get the base health.
	public float Health {
		get {
			return baseHealth;
		}
		set {
			baseHealth = value;
		}
	} // end Health

	public float MaxHealth {
		get {return maxHealth; }
	}
	
	// Propertie to get the base state.
	public State BaseState {
		get {
			return currentBaseState;
		}
	} // end BaseState

	// Propertie to get the base's controller.
	public string Team {
		get {
			return BaseColor;
		}
	} // end Team


    /// <summary>
    /// Reciprocal of _generateUnitInterval. The setter clamps to [0.00001, 100], so setting 0
    /// stores an interval of 100000 and setting 200 stores 0.01; the field starts at 1000, which
    /// reads as 0.001.
    /// </summary>
    public float GenerateUnitsPerSecond
    {
        get
        {
            return 1.0f / _generateUnitInterval;
        }
        set
        {
            _generateUnitInterval = 1.0f / Mathf.Clamp(value, 0.00001f, 100.0f);
        }
    }


	public float DefendFlag
	{
		get { return defendFlag; }
	}

    public int UnitCount
    {
        get
        {
            return myUnitCount;
        }
    }

    /// <summary>
    /// Colliders of other teams' units that entered the trigger; OnTriggerExit2D, EnemyDestroyed
    /// and BaseDefense remove them, and SetTeam clears the list when the base becomes Unaligned.
    /// </summary>
    private List<Collider2D> _approachingEnemyColliders;
    public CircleCollider2D unitDetectionZone;
    public CircleCollider2D unitCollisionZone;
    /// <summary>
    /// Static, so one tick total is shared by every base.
    /// </summary>
    public static long baseDefenseLoopTickCount = 0;
    private string _teamUnitTag;
    public AudioSource attackLoopAudio;

    private int _currentAmmo;
    public float selectionSize = 1f;
    public float flashLength = .2f;
    public AudioSource basePowerLoop;
    private AudioClip cannonFireClip;

    public ElementSelector _elementSelector;



	/// <summary>
	/// Starts above helpRequestInterval (3 against 2), so the first outnumbered frame in
	/// BaseDefense can send a help message at once; after that it must climb back past 2.
	/// </summary>
	private float defenseCounter = 3f;
	private float helpRequestInterval = 2f;      
    private VectorLine baseStreak;   
    private BaseFlashing flashingScript;
	public Action onDamageTaken;
	public GameObject destroyedGunSpill;
	public Material[] spillingBulletsMaterials;
	
	// This gets set during PVP matches to enhance unit generation at a timed spot
	public float temporaryUnitGenerationBuff = 0f;

	private GameObject cannonTarget;
	private List<GameObject> FindUnits;
	/// <summary>
	/// Set when a gun base takes damage; while set, CannonRoutine neither fires nor advances its
	/// reload counter. StopCannon and the Stun coroutines clear it.
	/// </summary>
	private bool cannonPaused;
	/// <summary>
	/// Guards against starting a second BaseDefense coroutine; BaseDefense sets it true on entry
	/// and false once no approaching colliders remain.
	/// </summary>
	public bool defending;
	/// <summary>
	/// Counted down to zero in Update; BaseDefense only asks its AI for help while it is zero.
	/// </summary>
	public float timeUntilHelp;
	/// <summary>
	/// Time of the last frame with attackers present, which FadeOutAttackLoop measures from.
	/// </summary>
	private float _lastAttackTime;
	/// <summary>
	/// Fill fractions at which the bar-progress sounds play; built in StartBase.
	/// </summary>
	private float[] _baseBarSoundTriggerPoints;
	/// <summary>
	/// Seconds per unit; GenerateUnitsPerSecond reads its reciprocal, and the level setup methods
	/// write it from GameValues.UnitGenerationRateBaseByLvl.
	/// </summary>
	private float _generateUnitInterval = 1000f;

	private Transform _transform;
	/// <summary>
	/// Caches the Transform after the first lookup; an exception during the lookup yields null
	/// instead of propagating.
	/// </summary>
	public new Transform transform 
	{
		get 
		{ 
			try
			{
				if (_transform == null)
				{
					_transform = GetComponent<Transform>();
				}
				return _transform; 
			}
			catch
			{
				return null;
			}
		}
	}

	private AudioSource _audioSource;
	/// <summary>
	/// Caches the AudioSource on first use; every PlaySoundEffect and loop call goes through it.
	/// </summary>
	public new AudioSource audio {
		get {
			if (_audioSource == null)
			{
				_audioSource = GetComponent<AudioSource>();
			}
			return _audioSource;
		}
	}

	[SerializeField]
	private UILabel txtAmmoAmount;
	[SerializeField]
	private BaseLifePercentageDisplay lifePercentageDisplay;

	/// <summary>
	/// Creates the lists, the three birth particles and the child references that SetUpPvpBase,
	/// StartBase and SetHealthColor later use, and sizes the detection trigger from
	/// GameController.DetectionSize.
	/// </summary>
	private void Awake()
    {
		gunLabel.enabled = false;
        myUnits = new List<BasicUnit>();

		birthParticle = new ParticleSystem[3];
		for (int i =0; i<3; i++)
		{
			birthParticle[i] =  ((GameObject)Instantiate(LookAndFeelController.Instance.newUnitBirth, 
				  transform.position, transform.rotation)).GetComponent<ParticleSystem>();
			birthParticle[i].transform.parent = transform;
			// The birth particles are tagged "Particle" while parented under the base.
			birthParticle[i].tag = "Particle";
		}
		_approachingEnemyColliders = new List<Collider2D>(); 
		unitDetectionZone.radius = GameController.Instance.DetectionSize;
		neighbors = new List<Base>();
		// Not serialized, so no prefab holds them: found among the base's children.
		berserkSprite = transform.FindChild("BerserkSprite").gameObject;
		defenderSprite = transform.FindChild("DefenderSprite").gameObject;
		cannonIcon = transform.FindChild("CannonIcon").gameObject;
		laserIcon = laserSprite.transform.FindChild("LaserIcon").gameObject;
		shieldIcon = transform.FindChild("ShieldIconSprite").gameObject;
    }

	/// <summary>
	/// Shows the area in which the base notices enemy units.
	/// </summary>
	private void DrawCircle()
	{
		// Invoked one second after StartBase when showBaseDetectionArea is on, and draws the
		// circle at the detection trigger's radius.
		DrawSelectionCircle circle = GetComponent<DrawSelectionCircle>();
		circle.UpdateSelectionCircle(transform.position, unitDetectionZone.radius);
		circle.RevealSelectionCircle();
	}

	/// <summary>
	/// The base swells for a moment as it gives birth to a unit.
	/// </summary>
	private IEnumerator BasePopAnimation()
	{
		baseSprite.transform.localScale = startScale * 1.1f;
		yield return new WaitForSeconds(.1f);
		baseSprite.transform.localScale = startScale;
	}

	/// <summary>
	/// The only per-frame work: the help cooldown counts down and is clamped at zero.
	/// </summary>
	private void Update()
	{
		timeUntilHelp -= Time.deltaTime;
		if (timeUntilHelp <= 0)
		{
			timeUntilHelp = 0;
		}
	}

	/// <summary>
	/// These wrappers send with AllViaServer, so the server relays the call to every client
	/// including the sender, and all of them run the marked method in the order the server relays
	/// it.
	/// </summary>
	public void StartCannonRPC()
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("StartCannon", PhotonTargets.AllViaServer);
	}

	public void StartLaserRPC()
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("StartLaser", PhotonTargets.AllViaServer);

	}

	public void StopCannonRPC()
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("StopCannon", PhotonTargets.AllViaServer);
	}

	public void SendDeathRPC()
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("AcceptDeathRPC", PhotonTargets.AllViaServer);
	}

	/// <summary>
	/// A PvP base of its prefab's colour as PvpSpawner spawns it: placed, levelled, owned and given its
	/// starting units, as a level's bases are. Base.Start returns early on the master, so the master
	/// starts the base here.
	/// </summary>
	[RPC]
	public void SetUpPvpBase(Vector3 startPos, int maxLevel, int baseIndex, int startingLevel, int startingUnits)
	{
		// Placement runs first so that maxLevel is in place before StartControlledBase picks
		// requiredForGrow; the starting units come after the base is controlled.
		PlacePvpBase(startPos, maxLevel, baseIndex, startingLevel);
		StartControlledBase(startingLevel);
		LoadStartingUnit(startingUnits);
		StartPvpBaseOnMaster();
	}

	[RPC]
	public void SetUpUnalignedPvpBase(Vector3 startPos, int maxLevel, int baseIndex)
	{
		// Placed at level 0 and left Unaligned, so it produces nothing until some team captures
		// it.
		PlacePvpBase(startPos, maxLevel, baseIndex, 0);
		SetUnaligned();
		StartPvpBaseOnMaster();
	}

	void PlacePvpBase(Vector3 startPos, int maxLevel, int baseIndex, int startingLevel)
	{
		transform.position = startPos;
		this.maxLevel = maxLevel;
		BaseIndex = baseIndex;
		baseLevel = startingLevel;
		// whichTeam plus one gives Blue 0, Red 1, Green 2, Orange 3 and any other colour 5.
		teamIdentifier = whichTeam() + 1;
		// The master listed it when spawning it; the other players list it here.
		if (!GameController.Instance.normalBases.Contains(this))
		{
			GameController.Instance.normalBases.Add(this);
		}
	}

	void StartPvpBaseOnMaster()
	{
		// Mirrors the early return in Start: only the online master runs StartBase from here;
		// every other client runs it from Start.
		if (GameController.Instance.onlineMode && PhotonNetwork.isMasterClient)
		{
			StartBase();
		}
	}

	[RPC]
	public void AcceptDeathRPC()
	{
		if (GameController.Instance.gameInProgress)
		{
			GameController.Instance.endGameDelayTime = .5f;
			Base thisBase = GetComponent<Base>();
			thisBase.productionMode = ProductionMode.Halted;
			PvpController.Instance.ZapUnits();
			thisBase.Health = 0;
			if (thisBase.BaseState == State.OnTeam)
			{
				thisBase.BaseDeath(thisBase.colorBar2.color);
				thisBase.currentBaseState = Base.State.Unaligned;
			}
		}
	}

	[RPC]
		public void StartCannon()
		{
			if (GameController.Instance.counterOn)
			{
				levelLabel.enabled = false;
			}
			cannonIcon.SetActive(true);
			defenseType = DefenseType.Cannon;
			float scale = 1.15f;
			float fontScale = .2f;
			if (maxLevel == 2)
			{
				scale = .8f;
				fontScale = .15f;
			}
			if (maxLevel == 1)
			{
				scale = .5f;
				fontScale = .1f;
			}
			cannon.transform.localScale = new Vector3(scale,scale,scale);
			gunLabel.transform.localScale = new Vector3(fontScale, fontScale, fontScale);

			StartCoroutine("CannonRoutine");
		}

	[RPC]
		public void StartShield()
		{
			if (GameController.Instance.counterOn)
			{
				levelLabel.enabled = false;
			}
			shieldIcon.SetActive(true);
			IsUsingShield = true;
			float scale = 1.15f;
			float fontScale = .2f;
			if (maxLevel == 2)
			{
				scale = .8f;
				fontScale = .15f;
			}
			if (maxLevel == 1)
			{
				scale = .5f;
				fontScale = .1f;
			}
			cannon.transform.localScale = new Vector3(scale,scale,scale);
			gunLabel.transform.localScale = new Vector3(fontScale, fontScale, fontScale);
		}

	[RPC]
		public void StartLaser()
		{
			laserIcon.SetActive(true);
			defenseType = DefenseType.Laser;
			float scale = 1.15f;
			float fontScale = .2f;
			if (maxLevel == 2)
			{
				scale = .8f;
				fontScale = .15f;
			}
			if (maxLevel == 1)
			{
				scale = .5f;
				fontScale = .1f;
			}
			cannon.transform.localScale = new Vector3(scale,scale,scale);
			gunLabel.transform.localScale = new Vector3(fontScale, fontScale, fontScale);

			StartCoroutine("CannonRoutine");
		}

	[RPC]
		public IEnumerator StunLaser(){
			yield return new WaitForSeconds(PowersValues.LaserStunDuration);
			cannonPaused = false;
			laserSprite.gameObject.GetComponent<TweenAlpha>().enabled = false;
			laserSprite.gameObject.GetComponent<UISprite>().alpha = 1;
			
		}
	[RPC]
		public IEnumerator StunCannon(){
			yield return new WaitForSeconds(PowersValues.CannonStunDuration);
			cannonPaused = false;
			cannonSprite.gameObject.GetComponent<TweenAlpha>().enabled = false;
			cannonSprite.gameObject.GetComponent<UISprite>().alpha = 1;			
		}

	private bool usingPowerWithoutTimer;
	
	[RPC]
		public void StopCannon()
		{
			if (GameController.Instance.counterOn)
			{
				levelLabel.enabled = true;
			}
			gunLabel.enabled = false;
			basePowerLoop.Stop();
			cannonPaused = false;
			cannonSprite.gameObject.GetComponent<TweenAlpha>().enabled = false;
			cannonSprite.gameObject.GetComponent<UISprite>().alpha = 1;
			laserSprite.gameObject.GetComponent<TweenAlpha>().enabled = false;
			laserSprite.gameObject.GetComponent<UISprite>().alpha = 1;

			if (defenseType == DefenseType.Cannon)
			{
				cannonExplode.gameObject.SetActive(true);
				cannonExplode.GunExplosion();
			}else if (defenseType == DefenseType.Laser)
			{
				laserExplode.gameObject.SetActive(true);
				laserExplode.GunExplosion();
			}

			if (cannon != null)
			{
				usingPowerWithoutTimer = false;
				cannonIcon.SetActive(false);
				laserIcon.SetActive(false);
				hideCurrentAmmoLabel();
				defenseType = DefenseType.None;
			}
			AudioClip snd = SoundProviderScriptCustom.GetSound("gunDeath");
			AudioPlayback.PlaySoundEffect(snd);

			StopCoroutine("CannonRoutine");
			if (IconBackgroundPicker.Instance.usingIcons)
			{
				if (GameController.Instance.onlineMode == false)
				{
					if (Team == "Blue")
					{
						iconSprite.gameObject.SetActive (true);
					}
				}
				else
				{
					iconSprite.gameObject.SetActive (true);
				}
			}
		}
	
	[RPC]
		public void RescaleCannon()
		{
			float scale = 1.15f;
			if (maxLevel == 2)
			{
				scale = .8f;
			}
			if (maxLevel == 1)
			{
				scale = .5f;
			}
			cannon.transform.localScale = new Vector3(scale,scale,scale);
		}

	/// <summary>
	/// The label only appears at 5 rounds or fewer; above that it keeps whatever state it had.
	/// </summary>
	private void displayCurrentAmmoLabel()
	{
		if (_currentAmmo <= 5)
		{
			txtAmmoAmount.fontSize = 23;
			txtAmmoAmount.text = _currentAmmo.ToString();
			txtAmmoAmount.gameObject.SetActive(true);
		}
	}

	private void hideCurrentAmmoLabel()
	{
		txtAmmoAmount.text = string.Empty;
		txtAmmoAmount.gameObject.SetActive(false);
	}
	


	[RPC]
		private IEnumerator CannonRoutine(){//makes the power wear out, then the base is back to normal.
		iconSprite.gameObject.SetActive(false);
		// Power duration in seconds for the timed case; the laser replaces it with laserTimer.
		float bigTimer = 40f;
		float timer = 0;
		
		float fireCounter = 0;
		
		float newTimer = 0;
		float[] ranges = new float[3];

		float[] rateOfFire = new float[3];
		float turnTime = 10f;
		
		GameObject targetCannon;
		GameObject targetPoint;


		
		Stack<GameObject> shellSpit = new Stack<GameObject>();
		
		UISprite powerimage = cannonIcon.GetComponent<UISprite>();
		Color origColor = Color.white;

		// Both cannon and laser set usingPowerWithoutTimer, so for them the ammunition, not the
		// timer, ends the power. The cannon's huge fireCounter makes its first aimed shot fire at
		// once.
		switch (defenseType)
			{
				case DefenseType.Cannon:
				targetCannon = cannonSprite;
				targetPoint = cannonTip;
				turnTime = GameController.Instance.cannonTurnRate;
                Debug.Log("Need to update range with a new system");
				ranges = GameController.Instance.cannonRange;
				rateOfFire = GameController.Instance.cannonFireRate;
				basePowerLoop.clip = SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.cannonTurnSound);
				cannonFireClip = SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.cannonFireSound);
				shellSpit = GameController.Instance.cannonFireStack;
				powerimage = cannonIcon.GetComponent<UISprite>();
				fireCounter = 1000000;
				_currentAmmo = PowersValues.CannonAmmoSupply;
				usingPowerWithoutTimer = true;
				break;
				case DefenseType.Laser:
				targetCannon = laserSprite;
				targetPoint = laserIcon;
				turnTime = GameController.Instance.laserTurnRate;
                Debug.Log("Need to update range with new system");
				ranges = GameController.Instance.laserRange;
				rateOfFire = GameController.Instance.laserFireRate;
				basePowerLoop.clip = SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.laserTurnSound);
				cannonFireClip = SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.laserFireSound);
				shellSpit = GameController.Instance.laserFireStack;

				powerimage = laserIcon.GetComponent<UISprite>();
				bigTimer = GameController.Instance.laserTimer;
				_currentAmmo = PowersValues.LaserAmmoSupply;
				usingPowerWithoutTimer = true;
				break;
				// With no defense type: fixed ranges of 500, 750 and 1000 by level and a 40-second
				// timer; rateOfFire stays all zero, so any reload count passes.
				default:
				targetCannon = cannonSprite;
				targetPoint = cannonTip;
				turnTime = 10;
				ranges[0] = 500;
				ranges[1] = 750;
				ranges[2] = 1000;
				
				basePowerLoop.clip = SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.cannonTurnSound);
				cannonFireClip = SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.cannonFireSound);
				shellSpit = GameController.Instance.cannonFireStack;
				
				powerimage = cannonIcon.GetComponent<UISprite>();
				bigTimer = 40f;
				break;
			}
		
		
		
		
		powerimage.color = origColor;
		
		bool hasTarget = false;
		float dist = 0f;
		float destRot = 0f;
		float curRot;
		bool pointedAtTarget = false;
		float angleToTarget;
		float divRot;
		if (usingPowerWithoutTimer)
		{
			displayCurrentAmmoLabel();
		}

		while (timer<bigTimer){
			pointedAtTarget = false;
			hasTarget = false;
			if (defenseType == DefenseType.Cannon)
			{
				Base bestTarget = null;
				float bestDistance = float.MaxValue;

				// Ranges are indexed by level minus one, so a level-1 base reads ranges[0].
				float range = ranges[baseLevel-1];

				// The cannon aims only at enemy-owned bases within range, never at unaligned bases
				// or units.
				List<Base> normBases = GameController.Instance.normalBases.Where(b => Vector3.Distance(transform.position, b.transform.position) <= range && b.Team != Team && b.currentBaseState != State.Unaligned).ToList();
				normBases.Sort((a,b) => Vector3.Distance(transform.position,a.transform.position).CompareTo(Vector3.Distance(transform.position,b.transform.position)));

				// Shielded bases first; OrderBy keeps the distance order among equals, which Sort need not.
				normBases = normBases.OrderBy(n => n, Comparer<Base>.Create((a,b) => {
					if (a.IsUsingShield && b.IsUsingShield){
						return 0;
					}else if (a.IsUsingShield && b.IsUsingShield == false){
						return -1;
					}else if (a.IsUsingShield == false && b.IsUsingShield){
						return 1;
					}
					return 0;
				})).ToList();
				
				// The nearest shielded base wins if there is one; otherwise the nearest base: a
				// shielded base at 400 beats an unshielded one at 100.
				hasTarget = normBases.ToArray().Length > 0;
				if (hasTarget)
				{
					bestTarget = normBases.First();

                 	cannonTarget = bestTarget.gameObject; 

				}
			}
			else
			{
				// The laser picks the nearest enemy unit anywhere, and that unit only counts as a
				// target if it is inside this level's range.
				BasicUnit unitTarget = FindNearestEnemyUnit();
				if (unitTarget != null)
				{
                  	cannonTarget = unitTarget.gameObject;  
					dist = Vector3.Distance(transform.position, cannonTarget.transform.position);
					if (dist <= ranges[baseLevel-1])
					{
						hasTarget = true;
					}
				}
			}

			if (!hasTarget)
			{
				newTimer += Time.deltaTime*10;	
			}else
			{
				// Gives the z rotation that points the gun sprite at the target: 0 when the target
				// is straight above, -90 when it is straight to the right, since dx = 0 and -dy >
				// 0 give atan2(0, positive) = 0.
				destRot = Mathf.Atan2(transform.position.x - cannonTarget.transform.position.x, (transform.position.y - cannonTarget.transform.position.y) * -1) * Mathf.Rad2Deg;
				curRot = targetCannon.transform.localEulerAngles.z;
				
				angleToTarget = Mathf.DeltaAngle( curRot,destRot);
				if (angleToTarget <0)
				{
					angleToTarget = angleToTarget*-1;
				}
				// The gun counts as aimed within 5 degrees either side.
				if (angleToTarget < 5)
				{
					pointedAtTarget = true; 

				}
				
				// The fraction of the remaining angle turned this frame: with turnTime 10 and 40
				// degrees left, t = 0.25; any gap of 10 degrees or less snaps fully, and a zero
				// gap gives infinity, which clamps to 1.
				divRot = turnTime/angleToTarget;
				float t = Mathf.Clamp(divRot, 0f, 1f);
				
				
				destRot = Mathf.LerpAngle(curRot,destRot,t);
				targetCannon.transform.localEulerAngles = new Vector3(0,0,destRot);
				
				// All four must hold: reload elapsed for this level, aimed, not paused, and a
				// bullet left in the shared pool.
				if (fireCounter >= rateOfFire[baseLevel-1] && pointedAtTarget && !cannonPaused && GameController.Instance.bulletStack.Count > 0)
				{
					if (defenseType == DefenseType.Laser || defenseType == DefenseType.Cannon)
					{
						_currentAmmo--;
						displayCurrentAmmoLabel();
					}

					AudioPlayback.PlaySoundEffect(cannonFireClip);

					var bullet = GameController.Instance.bulletStack.Pop();

					bullet.transform.position = targetPoint.transform.position;
					bullet.transform.localEulerAngles =  new Vector3(0,0,destRot);
					bullet.SetActive(true);

					// The bullet gets this level's range, the base position, the team and the
					// defense type name, so it can limit its flight and tell friend from foe.
					bullet.GetComponent<CannonBullet>().StartBullet(ranges[baseLevel-1], transform.position, Team,defenseType.ToString(), this);
					
					// Only the cannon ejects a shell casing, taken from the pool when one is
					// available.
					if (defenseType != DefenseType.Laser)
					{
						if (shellSpit.Count > 0)
						{
							var newShell = shellSpit.Pop();
							
							newShell.transform.position = targetPoint.transform.position;
							newShell.transform.localEulerAngles = new Vector3(0,0,destRot);
							newShell.SetActive(true);
							newShell.GetComponent<DestroyParticle>().RunParticle(colorBar1.color);
						}
					}
					
					fireCounter = 0;
				}
				// Running out of ammunition ends the power on the next loop check.
				if (usingPowerWithoutTimer && _currentAmmo == 0)
				{
					timer = bigTimer;
				}
				
			}
			
			// In the last three seconds the gun label shows the whole seconds left, rounded up
			// (2.3 shows "3"). The icon pulses between 75% and 50% grey, since the sine term keeps
			// the blend between 0.5 and 1, and the pulse speeds up as the time left shrinks.
			if ((bigTimer- timer) <=3)
			{
				float fontElapse = Mathf.Sin(Time.time/(bigTimer-timer+.4f))/4 + 0.75f;
				origColor = Color.Lerp(Color.white, Color.grey, fontElapse);
				levelLabel.enabled = false;
				gunLabel.enabled = true;
				gunLabel.text = Mathf.CeilToInt(bigTimer-timer).ToString();
				powerimage.color = origColor;
			}

			// timer only advances for timed powers; the reload counter is frozen while the gun is
			// paused.
			if (!usingPowerWithoutTimer) 
			{
				timer += Time.deltaTime;
			}
			if (!cannonPaused)
			{
				fireCounter += Time.deltaTime;
			}

			
			
			yield return null;
		}

		// Reached only when the loop ends by itself, and StopCannon then tidies up; stopping the
		// coroutine by name from elsewhere skips it.
		if (timer >= bigTimer || usingPowerWithoutTimer) 
		{
			StopCannon();
		}
	}
	
	/// <summary>
	/// A linear scan of allCurrentUnits that skips destroyed entries and own-team units; it returns
	/// null when no enemy exists, and units 9999 or farther away are never chosen.
	/// </summary>
	private BasicUnit FindNearestEnemyUnit()
	{
		BasicUnit closestTarget = null;
		float closestDist = 9999f;
		foreach(BasicUnit b in GameController.Instance.allCurrentUnits)
		{
			if (b == null)
			{
				continue;
			}
			float dist = Vector3.Distance(b.transform.position, transform.position);
			if (b.GetComponent<BasicUnit>() != null)
			{
				if (b.GetComponent<BasicUnit>().Team != Team)
				{
					if (dist < closestDist)
					{
						closestTarget = b.GetComponent<BasicUnit>();
						closestDist = dist;
					}
				}
			}
			
		}
		return closestTarget;
	}

	/// <summary>
	/// A unit replaces the current pick only if it is both closer than the pick and of equal or
	/// higher level, so the scan order matters: level 1 at 5 seen before level 3 at 8 keeps the
	/// level-1 unit, while the reverse order keeps the level-3 one.
	/// </summary>
	private BasicUnit FindStrongestEnemyInRange(float distanceToCheck)
	{
		BasicUnit closestTarget = null;
		float closestDist = distanceToCheck;
		
		int highestLevel = 0;
		
		foreach(BasicUnit b in GameController.Instance.allCurrentUnits)
		{
			if (b == null)
			{
				continue;
			}
			float dist = Vector3.Distance(b.transform.position, transform.position);
			if (b.GetComponent<BasicUnit>() != null)
			{
				if (b.GetComponent<BasicUnit>().Team != Team)
				{
					if (dist < closestDist)
					{
						if (b.GetComponent<BasicUnit>().level >= highestLevel)
						{
							closestTarget = b.GetComponent<BasicUnit>();
							highestLevel = b.GetComponent<BasicUnit>().level;
							closestDist = dist;
						}
					}
				}
			}
			
		}

		return closestTarget;
	}
	
	public void StopProductionRoutineRPC()
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("StopProductionRoutine", PhotonTargets.AllViaServer);
	}
	
	[RPC]
		public void StopProductionRoutine()
		{
			basePowerLoop.Stop();
			if (productionMode == ProductionMode.Berserk)
			{
				AudioPlayback.PlaySoundEffect(SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.berserkerDeactivate));
			}
			berserkSprite.SetActive(false);
			defenderSprite.SetActive(false);
			
			if (IconBackgroundPicker.Instance.usingIcons)
			{
				if (GameController.Instance.onlineMode == false)
				{
					if (Team == "Blue")
					{
						iconSprite.gameObject.SetActive (true);
					}
				}
				else
				{
					iconSprite.gameObject.SetActive (true);
				}
			}
			StopLoop();
			productionMode = ProductionMode.Normal;
			StopCoroutine("ChangeProductionBack");
			
		}
	
	
	/// <summary>
	/// ChangeProduction is sent first because StartProductionRoutine reads the productionMode that
	/// ChangeProduction sets.
	/// </summary>
	public void StartProductionRoutineRPC(string production)
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("ChangeProduction", PhotonTargets.AllViaServer, production);
		view.RPC("StartProductionRoutine", PhotonTargets.AllViaServer);
	}
	
	[RPC]
		public void ChangeProduction(string production)
		{
			if (production == ((DragAndDropPowerup.PowerupEnum.berserker).ToString()))
			{
				productionMode = ProductionMode.Berserk;
			}
			if (production == "defender")
			{
				productionMode = ProductionMode.Defender;
			}
		}
	
	[RPC]
		public void StartProductionRoutine()
		{
			iconSprite.gameObject.SetActive(false);
			berserkSprite.SetActive(false);
			defenderSprite.SetActive(false);
			
			if (baseLevel == 1)
			{
				berserkSprite.transform.localScale = new Vector3(.015f,.015f,.015f);
				defenderSprite.transform.localScale = new Vector3(.015f,.015f,.015f);
			}
			if (baseLevel == 2)
			{
				berserkSprite.transform.localScale = new Vector3(.027f,.027f,.027f);
				defenderSprite.transform.localScale = new Vector3(.027f,.027f,.027f);
			}if (baseLevel == 3)
			{
				berserkSprite.transform.localScale = new Vector3(.04f,.04f,.04f);
				defenderSprite.transform.localScale = new Vector3(.04f,.04f,.04f);
			}
			if (productionMode == ProductionMode.Berserk)
			{
				berserkSprite.SetActive(true);
				productionScaleTween = berserkSprite.GetComponent<TweenScale>();
				productionScaleTween.@from = new Vector3(berserkSprite.transform.localScale.x, berserkSprite.transform.localScale.y, berserkSprite.transform.localScale.z);
				productionScaleTween.to = new Vector3(berserkSprite.transform.localScale.x*1.25f, berserkSprite.transform.localScale.y*1.25f, berserkSprite.transform.localScale.z*1.25f);
			}
			StartCoroutine("ChangeProductionBack");
		}
	
		/// <summary>
		/// Runs basePowerupTimer seconds. Past the halfway point the pulse tween is replayed every
		/// frame with duration timer divided by elapsed time, so it quickens from 2 toward 1 second
		/// (timer 10: 1.67 at 6 s, 1.11 at 9 s). It ends with the same cleanup as
		/// StopProductionRoutine.
		/// </summary>
		public IEnumerator ChangeProductionBack(){
			float newTimer = 0;
			if (productionScaleTween != null) 
			{
				productionScaleTween.enabled = false;
				productionScaleTween.duration = 1;
			}
			while (newTimer<GameController.Instance.basePowerupTimer) 
			{
				newTimer += Time.deltaTime; 
				if (((newTimer*2f) > (GameController.Instance.basePowerupTimer)) && productionScaleTween != null) {
					productionScaleTween.enabled = true;
					productionScaleTween.duration = GameController.Instance.basePowerupTimer/newTimer;
					productionScaleTween.PlayForward();
				}
				yield return null; 
			}
			
			
			
			basePowerLoop.Stop();
			if (productionMode == ProductionMode.Berserk)
			{
				AudioPlayback.PlaySoundEffect(SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.berserkerDeactivate));
			}
			berserkSprite.SetActive(false);
			defenderSprite.SetActive(false);
			
			
			if (IconBackgroundPicker.Instance.usingIcons)
			{
				if (GameController.Instance.onlineMode == false)
				{
					if (Team == "Blue")
					{
						iconSprite.gameObject.SetActive (true);
					}
				}
				else
				{
					iconSprite.gameObject.SetActive (true);
				}
			}
			StopLoop();
			// A base halted during the power stays halted.
			if (productionMode != ProductionMode.Halted)
			{
				productionMode = ProductionMode.Normal;
			}
		}
	
	private void Start()
	{
		// On the online master StartBase and the visual setup below are both skipped here; the
		// master gets StartBase from the PvP setup RPCs instead.
		if (GameController.Instance.onlineMode == true && PhotonNetwork.isMasterClient == true)
		{
			return;
		}
		StartBase();

		splat.renderer.material = GameController.Instance.splatMat;

		// The health flash is a copy of wallRing under the base sprite, on layer 17, driven by an
		// added BaseFlashing component and kept active with its sprite disabled.
		var newFlash = (GameObject)GameObject.Instantiate(wallRing.gameObject);
		newFlash.transform.SetParent(baseSprite.gameObject.transform, true);
		newFlash.transform.localScale = new Vector3(1,1,1);
		healthFlash = newFlash.GetComponent<UISprite>();
		newFlash.layer = 17;
		flashingScript = healthFlash.gameObject.AddComponent<BaseFlashing>();
		flashingScript.parentBase = this;
		flashingScript.sprite = healthFlash;
		healthFlash.gameObject.SetActive(true);
		healthFlash.enabled = false;

		// The field is replaced by its own instance, which LowerHealth later plays as a particle
		// system when a gun is hit.
		destroyedGunSpill = (GameObject)GameObject.Instantiate(destroyedGunSpill);
		destroyedGunSpill.transform.SetParent(transform);
		destroyedGunSpill.transform.position = transform.position;
	}
	
	public void StartBase()
	{
        
		// Needs a "HealthBar_Holder" object with a "Panel" child in the scene; all three bars are
		// parented there, one unit nearer the camera than the base.
		GameObject panel = GameObject.Find("HealthBar_Holder").transform.FindChild("Panel").gameObject;

        Vector3 hpPosition = new Vector3(transform.position.x, transform.position.y , transform.position.z - 1.0f);

        spawnedBar1 = Instantiate(energyBar1, hpPosition, transform.rotation) as GameObject;
        spawnedBar2 = Instantiate(energyBar2, hpPosition, transform.rotation) as GameObject;
        spawnedBar3 = Instantiate(energyBar3, hpPosition, transform.rotation) as GameObject;

        spawnedBar1.transform.parent = panel.transform;
        spawnedBar2.transform.parent = panel.transform;
        spawnedBar3.transform.parent = panel.transform;
		
		lifeBar1 = spawnedBar1.transform.FindChild("filled progress bar").GetComponent<EnergyBar>();
		lifeBar2 = spawnedBar2.transform.FindChild("filled progress bar").GetComponent<EnergyBar>();
		lifeBar3 = spawnedBar3.transform.FindChild("filled progress bar").GetComponent<EnergyBar>();
		
		lifeBar1.animationEnabled = true;
		lifeBar2.animationEnabled = true;
		lifeBar3.animationEnabled = true;
		lifeBar1.SetValueMin(0);
		lifeBar2.SetValueMin(0);
		lifeBar3.SetValueMin(0);
		
		colorBar1= spawnedBar1.transform.FindChild("Energy Bar Anchor").GetComponent<EnergyBarToolkitNGUIAnchor>();
		colorBar2= spawnedBar2.transform.FindChild("Energy Bar Anchor").GetComponent<EnergyBarToolkitNGUIAnchor>(); 
		colorBar3= spawnedBar3.transform.FindChild("Energy Bar Anchor").GetComponent<EnergyBarToolkitNGUIAnchor>(); 
		
		// Needs colorBar1 to colorBar3 found just above and the birth particles from Awake.
		SetHealthColor(Team);
		
		// The bars start hidden; AdjustHealthBar shows them when health changes.
		spawnedBar1.SetActive(false);
		spawnedBar2.SetActive(false);
		spawnedBar3.SetActive(false);

		baseSprite.gameObject.SetActive(false);

		// A level-0 base gets the unaligned sprite name, zero health and a first growth target of
		// 5.
		if (baseLevel == 0)
		{
			baseSprite.spriteName = "Unaligned_Level_" + maxLevel.ToString();

			baseHealth = 0;
			requiredForGrow = 5;
			lifeBar1.animValueF = 0;
		}else
		{
			// Sprite names take the form team, level, max level: Red at level 2 of 3 gives
			// "Red_Level_2_3".
			baseSprite.spriteName = Team + "_Level_" + baseLevel.ToString() + "_" + maxLevel.ToString();
		}

        if (baseLevel == 1)
        {
            // Health starts at the level's own threshold. requiredForGrow is the next threshold,
            // or the current one when already at maxLevel: with thresholds 10 and 25 and maxLevel
            // 3, a level-1 base starts at 10 and needs 25.
            baseHealth = growToLevel1;
            if (baseLevel < maxLevel)
            {
                requiredForGrow = growToLevel2;
            }else
            {
                requiredForGrow = growToLevel1;
            }
            _generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[0];
			lifeBar1.animValueF = 1;
        }

        if (baseLevel == 2)
        {
            baseHealth = growToLevel2;
            if (baseLevel < maxLevel)
            {
                requiredForGrow = growToLevel3;
            }else
            {
                requiredForGrow = growToLevel2;
            }
            _generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[1];
            unitCollisionZone.radius = growSize2;
			lifeBar1.animValueF = 1;
			lifeBar2.animValueF = 1;
        }

        if (baseLevel == 3)
        {
			
            baseHealth = growToLevel3;
			_generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[2];
            unitCollisionZone.radius = growSize3;
			lifeBar1.animValueF = 1;
			lifeBar2.animValueF = 1;
			lifeBar3.animValueF = 1;
        }	
		baseSprite.gameObject.SetActive(true);

        if (GameController.Instance.showBaseDetectionArea)
        {
			Invoke("DrawCircle", 1.0f);
        }

        // Max health is the threshold of the top level this base can reach.
        if (maxLevel == 1) { maxHealth = growToLevel1; }
        if (maxLevel == 2) { maxHealth = growToLevel2; }
        if (maxLevel == 3) { maxHealth = growToLevel3; }

		startScale = new Vector3(1,1,1);

		// Captured after the level branches so it holds this level's collision radius.
		detectionSave = unitCollisionZone.radius;

		// Units tagged with this, such as "BlueUnit", are ignored by the trigger handlers.
		_teamUnitTag = Team + "Unit";
		if (LookAndFeelController.AttackLoopingSound != null)
		{
			attackLoopAudio.clip = LookAndFeelController.AttackLoopingSound;
		}
		// Trigger points are spread evenly inside (0, 1): with 3 sounds the segment is 1/4, giving
		// 0.25, 0.5 and 0.75; with none the array is empty.
		_baseBarSoundTriggerPoints = new float[LookAndFeelController.BaseBarProgressSounds.Length];
		float soundSegment = 1.0f/(LookAndFeelController.BaseBarProgressSounds.Length+1);
		for(int i=0;i<LookAndFeelController.BaseBarProgressSounds.Length; i++)
		{
			_baseBarSoundTriggerPoints[i] = ((i+1)*soundSegment);
		}

		spawnDest = transform.position;
		if (_elementSelector == null)
		{
			// Without an assigned selector, it is found through the "ElementSelector" tag.
			GameObject go = GameObject.FindGameObjectWithTag("ElementSelector");
			_elementSelector = go.GetComponent<ElementSelector>();
		}

		// Player icons only appear on offline Blue bases, scaled 0.01 per level.
		if (GameController.Instance.onlineMode == false && Team == "Blue")
		{
			if (IconBackgroundPicker.Instance.usingIcons)
			{
				iconSprite.gameObject.SetActive(true);
				iconSprite.atlas = IconBackgroundPicker.Instance.icon.atlas;
				iconSprite.spriteName = IconBackgroundPicker.Instance.icon.spriteName;
				iconSprite.transform.localScale = new Vector3(.01f*baseLevel,.01f*baseLevel,1);
			}else
			{
				iconSprite.gameObject.SetActive(false);
			}
		}

		SetOwnName();
    }

	private void lifePercentageLabelAppear()
	{
	}

	/// <summary>
	/// Passes MaxLevel to Appear and this base's own Team to the label.
	/// </summary>
	private void setLifePercentageLabel(float life, string team)
	{
		lifePercentageDisplay.Appear(MaxLevel);
		lifePercentageDisplay.SetLifePercentageLabel(life, Team);
	}

	private void SetOwnName()
	{
		// Names the object by colour and position, for example "Blue Base at (1.0, 2.0, 0.0)";
		// SetHealthColor renames it after each colour change.
		gameObject.name = BaseColor + " Base at " + transform.position.ToString();
	}

	private void showLifeFullMessage(int level)
	{
		lifePercentageDisplay.SetLifeFullMessage(level);
	}
	
	/// <summary>
	/// The first bar uses the n-prefixed colour at level 0 and the level-1 colour once the base has
	/// a level; the birth particles take the level-1 colour, and colorNoAlpha is the second bar's
	/// colour made transparent. An unmatched string such as "Unaligned" changes no colour.
	/// </summary>
	private void SetHealthColor(string teamColor)
	{
		switch (teamColor)
		{
		case "Blue":
			colorBar1.color = GameController.Instance.nblueHealth;
			if (baseLevel >0) { colorBar1.color = GameController.Instance.blueHealth[0]; }
			colorBar2.color = GameController.Instance.blueHealth[1];
			colorBar3.color = GameController.Instance.blueHealth[2];
			birthParticle[0].startColor = GameController.Instance.blueHealth[0];
			birthParticle[1].startColor = GameController.Instance.blueHealth[0];
			birthParticle[2].startColor = GameController.Instance.blueHealth[0];
			
			colorNoAlpha = colorBar2.color;
			colorNoAlpha.a = 0;
			break;
		case "Red":
			colorBar1.color = GameController.Instance.nredHealth;
			if (baseLevel >0) { colorBar1.color = GameController.Instance.redHealth[0]; }
			colorBar2.color = GameController.Instance.redHealth[1];
			colorBar3.color = GameController.Instance.redHealth[2];
			birthParticle[0].startColor = GameController.Instance.redHealth[0];
			birthParticle[1].startColor = GameController.Instance.redHealth[0];
			birthParticle[2].startColor = GameController.Instance.redHealth[0];
			
			colorNoAlpha = colorBar2.color;
			colorNoAlpha.a = 0;
			break;
		case "Green":
			colorBar1.color = GameController.Instance.ngreenHealth;
			if (baseLevel >0) { colorBar1.color = GameController.Instance.greenHealth[0]; }
			colorBar2.color = GameController.Instance.greenHealth[1];
			colorBar3.color = GameController.Instance.greenHealth[2];
			birthParticle[0].startColor = GameController.Instance.greenHealth[0];
			birthParticle[1].startColor = GameController.Instance.greenHealth[0];
			birthParticle[2].startColor = GameController.Instance.greenHealth[0];
			
			colorNoAlpha = colorBar2.color;
			colorNoAlpha.a = 0;
			break;
		case "Orange":
			colorBar1.color = GameController.Instance.norangeHealth;
			if (baseLevel >0) { colorBar1.color = GameController.Instance.orangeHealth[0]; }
			colorBar2.color = GameController.Instance.orangeHealth[1];
			colorBar3.color = GameController.Instance.orangeHealth[2];
			birthParticle[0].startColor = GameController.Instance.orangeHealth[0];
			birthParticle[1].startColor = GameController.Instance.orangeHealth[0];
			birthParticle[2].startColor = GameController.Instance.orangeHealth[0];
			
			colorNoAlpha = colorBar2.color;
			colorNoAlpha.a = 0;
			break;
		}

		
		SetOwnName();
	}

	/// <summary>
	/// Waits twenty one-second steps; count is always zero after the loop, so the bars are always
	/// hidden at the end.
	/// </summary>
	private IEnumerator ShowProgressBar()
	{
		float count = 20;
		
		while (count > 0)
		{
			yield return new WaitForSeconds(1);
			count--;
		}
		
		if (count <= 0)
		{
			spawnedBar1.SetActive(false);	
			spawnedBar2.SetActive(false);	
			spawnedBar3.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Expects baseLevel to be already raised; RaiseHealth increments it before calling here.
	/// </summary>
	public void GrowSize() //handles morphing to different levels
	{
		RescaleCannon();
		if (GameController.Instance.onlineMode) {
			PhotonView view = PhotonView.Get(this);
			view.RPC("RescaleCannon", PhotonTargets.Others);
		}
		Vector3 sizeOfBase = startScale;
		float sizeOfDetection = detectionSave;

		if (GameController.Instance.baseUsesParticleDeath)
		{
			StartCoroutine("GrowParticle");
		}

		if (baseLevel == 2)
		{

			// Reaching level 2 on the offline "Level 1" advances that tutorial.
			if (GameController.Instance.currentLevel != null && GameController.Instance.onlineMode == false && GameController.Instance.currentLevel.levelFileName == "Level 1")
			{
				GameController.Instance.ProgressTutorial(0, 10);
			}

			sizeOfBase = sizeOfBase * growSize2;

			sizeOfDetection = sizeOfDetection * growSize2;

			// The collision radius is set straight to the level's grow size, not scaled from the
			// saved radius.
			unitCollisionZone.radius = growSize2;
		}

		if (baseLevel == 3)
		{
			sizeOfBase = sizeOfBase * growSize3;

			sizeOfDetection = sizeOfDetection * growSize3;

			unitCollisionZone.radius = growSize3;
		}

        PlaySoundEffect(LookAndFeelController.BaseGrowSound);
	}

	/// <summary>
	/// One burst per level from the team's pool, 0.3 s apart, so level 3 gives three bursts over
	/// about 0.9 s; an empty pool skips the burst but still waits.
	/// </summary>
	private IEnumerator GrowParticle(){
		for (int i =0; i<baseLevel;i++){
			switch(Team){
			case "Blue":
				if (GameController.Instance.blueBaseGrowthStack.Count > 0)
				{
					var particleToUse = GameController.Instance.blueBaseGrowthStack.Pop();
					particleToUse.transform.position = this.gameObject.transform.position;
					particleToUse.SetActive(true);
					particleToUse.GetComponent<DestroyParticle>().RunParticle(colorBar1.color);
				}
				break;
			case "Red": 
				if (GameController.Instance.redBaseGrowthStack.Count > 0)
				{
					var particleToUse = GameController.Instance.redBaseGrowthStack.Pop();
					particleToUse.transform.position = this.gameObject.transform.position;
					particleToUse.SetActive(true);
					particleToUse.GetComponent<DestroyParticle>().RunParticle(colorBar1.color);
				}
				break;
			case "Orange":
				if (GameController.Instance.orangeBaseGrowthStack.Count > 0)
				{
					var particleToUse = GameController.Instance.orangeBaseGrowthStack.Pop();
					particleToUse.transform.position = this.gameObject.transform.position;
					particleToUse.SetActive(true);
					particleToUse.GetComponent<DestroyParticle>().RunParticle(colorBar1.color);
				}
				break;
			case "Green":
				if (GameController.Instance.greenBaseGrowthStack.Count > 0)
				{
					var particleToUse = GameController.Instance.greenBaseGrowthStack.Pop();
					particleToUse.transform.position = this.gameObject.transform.position;
					particleToUse.SetActive(true);
					particleToUse.GetComponent<DestroyParticle>().RunParticle(colorBar1.color);
				}
				break;
			}
			yield return new WaitForSeconds(.3f);
			
		}
	}

	private void ShrinkSize()
	{
		// The level drops before anything else, so every branch below describes the new level:
		// dropping to 1 gives two death particles and a collision radius of 1; dropping to 2 gives
		// one particle and requiredForGrow = growToLevel3.
		baseLevel --;
		
		Vector3 sizeOfBase = startScale;
		
		float sizeOfDetection = detectionSave;
		
		int deathParticles = 0;
		
		if (baseLevel == 1)
		{
			deathParticles = 2;

			_generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[0];
			requiredForGrow = growToLevel2;

			sizeOfBase = sizeOfBase/growSize2;
			
			sizeOfDetection = sizeOfDetection/growSize2;

			unitCollisionZone.radius = 1;
		}
		
		if (baseLevel == 2)
		{
			deathParticles = 1;
			_generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[1];
			requiredForGrow = growToLevel3;
			
			sizeOfDetection = sizeOfDetection/growSize3;

            unitCollisionZone.radius = growSize2;
		}
		
		for (int i = 0; i< deathParticles;i++)
		{
			if (GameController.Instance.baseDeathStack.Count > 0)
			{
				var deathParticle = GameController.Instance.baseDeathStack.Pop();
				deathParticle.GetComponent<DestroyParticle>().RunParticle(colorBar1.color);
				deathParticle.transform.position = transform.position;
			}
		}

		if (BaseState == State.OnTeam)
		{
			PlaySoundEffect(LookAndFeelController.BaseShrinkSound);
		}
		iconSprite.transform.localScale = new Vector3(.01f*baseLevel,.01f*baseLevel,1);

	}
	
	/// <summary>
	/// Only level-0 bases get a sprite change, to the unaligned name for their max level.
	/// </summary>
	private void Initialize()
	{
		if (baseLevel == 0)
		{
			baseSprite.spriteName = "Unaligned_Level_" + maxLevel.ToString();
		}
	}

    public void FixSprite()
    {
        if (baseLevel == 0)
        {
            baseSprite.spriteName = "Unaligned_Level_" + maxLevel.ToString();
        }
        else
        {
            baseSprite.spriteName = Team + "_Level_" + baseLevel.ToString() + "_" + maxLevel.ToString();
        }
    }

    /// <summary>
    /// Any colour but "Unaligned" restarts the base as controlled at level 1 with that colour's
    /// tactics; "Unaligned" instead drops every tracked attacker. The rest sets bar colours,
    /// sprite, icon, growth particles, ambience and tutorial steps, with a capture sound for Blue
    /// while the game runs.
    /// </summary>
    public void SetTeam(string teamColor) //Set the team identifier
    {
        BaseColor = teamColor;
        teamIdentifier = whichTeam() + 1;

		_teamUnitTag = teamColor + "Unit";
		
		if (teamColor != "Unaligned")
        {
            StartControlledBase(1);
			Tactics = GameController.Instance.GetTactics(BaseColor);
		}
		
		
		switch (teamColor)
		{
		case "Blue":
			colorBar1.color = GameController.Instance.blueHealth[0];
			colorBar2.color = GameController.Instance.blueHealth[1];
			colorBar3.color = GameController.Instance.blueHealth[2];
			break;
		case "Green":
			colorBar1.color = GameController.Instance.greenHealth[0];
			colorBar2.color = GameController.Instance.greenHealth[1];
			colorBar3.color = GameController.Instance.greenHealth[2];
			break;
		case "Red":
			colorBar1.color = GameController.Instance.redHealth[0];
			colorBar2.color = GameController.Instance.redHealth[1];
			colorBar3.color = GameController.Instance.redHealth[2];
			break;
		case "Orange":
			colorBar1.color = GameController.Instance.orangeHealth[0];
			colorBar2.color = GameController.Instance.orangeHealth[1];
			colorBar3.color = GameController.Instance.orangeHealth[2];
			break;
		case "Unaligned":
			_approachingEnemyColliders.Clear();
			break;
		}

		if (teamColor == "Unaligned")
		{
			baseSprite.spriteName = "Unaligned_Level_" + maxLevel.ToString();
		}
		else
		{
			if (GameController.Instance.onlineMode == false && teamColor == "Blue")
			{
				if (IconBackgroundPicker.Instance.usingIcons)
				{
					iconSprite.gameObject.SetActive(true);
					iconSprite.atlas = IconBackgroundPicker.Instance.icon.atlas;
					iconSprite.spriteName = IconBackgroundPicker.Instance.icon.spriteName;
					iconSprite.transform.localScale = new Vector3(.01f*baseLevel,.01f*baseLevel,1);
				}else
				{
					iconSprite.gameObject.SetActive(false);
				}
			}

			if (GameController.Instance.baseUsesParticleDeath)
			{
				StartCoroutine("GrowParticle");
			}
		}
		
		
		AudioPlayback.SetAmbience();

		// Capturing or losing a base advances the tutorial while step 2 is shown; while step 7 or
		// 8 is shown, only a capture does.
		if (GameController.Instance.tutorial1[2].activeSelf)
		{
			GameController.Instance.ProgressTutorial(0, 7);
		}

		if (GameController.Instance.tutorial1[7].activeSelf || GameController.Instance.tutorial1[8].activeSelf)
		{
			if (teamColor != "Unaligned")
			{
				GameController.Instance.ProgressTutorial(0, 7);
			}
		}
		
		if (!GameController.Instance.IsGameOver())
		{
			if (BaseColor == "Blue")
			{
				PlaySoundEffect(SoundProviderScriptCustom.GetSound(LookAndFeelController.Instance.lookToUse.captureBaseSound));
			}
		}
	}

	/// <summary>
	/// Hits sent through this wrapper always carry damageCausedByCannon = false.
	/// </summary>
	public void LowerHealthRPC(string color, float lowerAmount, Vector3 unitPos)
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("LowerHealth", PhotonTargets.AllViaServer, color, lowerAmount, unitPos, false);
	}

	[RPC]
	public void LowerHealth(string color, float lowerAmount, Vector3 unitPos, bool damageCausedByCannon = false)
	{
		if (lowerAmount < 0)
		{
			RaiseHealth(color, -lowerAmount, unitPos);
		}
		else
		{
			ParticleSystem spill;

			if (GameController.Instance.damageParticleStack.Count > 0)
			{
				var damagefx = GameController.Instance.damageParticleStack.Pop();
				damagefx.transform.position = transform.position;
				damagefx.GetComponent<DestroyParticle>().RunParticle(colorBar2.color);
			}

			// paused guns from bullets or missles, this won't do anything against a defender
			if (defenseType != DefenseType.None)
			{
				spill = destroyedGunSpill.GetComponent<ParticleSystem>();
				switch(defenseType)
				{
					case DefenseType.Cannon:
						if (!cannonPaused)
						{
							cannonPaused = true;
							
							cannonSprite.gameObject.GetComponent<TweenAlpha>().enabled = true;
							PlaySoundEffect(LookAndFeelController.Instance.lookToUse.CannonAttackedSound[0].audioClip);
							StopCannon();
							spill.renderer.sharedMaterial = spillingBulletsMaterials[0];
							spill.Play();	
						}
						break;
					case DefenseType.Laser:
						if (!cannonPaused)
						{	
							cannonPaused = true;
							laserSprite.gameObject.GetComponent<TweenAlpha>().enabled = true;
							PlaySoundEffect(LookAndFeelController.Instance.lookToUse.CannonAttackedSound[0].audioClip);
							StopCannon();
							spill.renderer.sharedMaterial = spillingBulletsMaterials[0];
							spill.Play();
						}
						break;
				}

			}

			// The first matching defender in allCurrentUnits absorbs the whole hit, cut to an int
			// (2.7 becomes 2), and the method returns, so the base loses nothing and no swirl is
			// drawn.
			foreach (BasicUnit b in GameController.Instance.allCurrentUnits)
			{
				// trying to always affect a defend unit first
				if (b.Team == Team && b.currentState != BasicUnit.State.Deactivating && b.homeBase == this && b.power == BasicUnit.Power.Defender)
				{
					b.Downgrade((int)lowerAmount);
					return;
				}
			}

			// On a neutral base, colours contest one shared health pool: the first hitter takes
			// over the bar colours, other colours wear the pool down, and the holding colour
			// builds it up.
			if (currentBaseState == State.Unaligned)
			{
				if (BaseColor == "Unaligned"){ SetHealthColor(color);}
				
				// Another colour drains the pool; at zero it becomes the contesting colour.
				if (BaseColor != color)
				{
					baseHealth -= lowerAmount;

					AdjustHealthBar();
					
					if (baseHealth <= 0)
					{
						baseHealth = 0;
						
						BaseColor = color;
						_teamUnitTag = color + "Unit";
						
						SetHealthColor(BaseColor);
					}
				}
				// This is a separate check, so a colour that just flipped the pool also adds its
				// whole hit: health 2 hit by Red for 3 drops to 0, flips to Red, then rises to 3.
				if (BaseColor == color)
				{
					baseHealth += lowerAmount;
					AdjustHealthBar();
					// Reaching growToLevel1 captures the base: Blue gets the "PlayerBase" tag,
					// others "Base", and SetTeam makes it controlled at level 1.
					if (baseHealth >= growToLevel1)
					{
						if (BaseColor == "Blue")
						{
							gameObject.tag = "PlayerBase";
						}else
						{
							gameObject.tag = "Base";
						}
						Tactics = GameController.Instance.GetTactics(BaseColor);
						SetTeam(color);
					}				
				}
			}
			
			else
			{
				// A shielded base takes no health loss; the shield handler takes the hit instead.
				if (IsUsingShield)
				{
					shieldIcon.GetComponent<PowerUpShieldHandler>().Damage(damageCausedByCannon, lowerAmount <= 0);
					return;
				}else
				{
					// Hits in the base's own colour are ignored here; friendly filling comes
					// through RaiseHealth.
					if (BaseColor != color)
					{
						baseHealth -= lowerAmount;
						if (GameController.Instance.onlineMode == false)
						{
							onDamageTaken.Invoke ();
						}
						
						AdjustHealthBar();
						
						// Both checks run in one call, so one heavy hit on a level-3 base that
						// falls below growToLevel1 shrinks it twice, to level 1.
						if (baseLevel == 3 && baseHealth <= growToLevel2)
						{
							ShrinkSize();
						}
						
						
						if (baseLevel == 2 && baseHealth <= growToLevel1)
						{
							ShrinkSize();
						}
						
						// Loss order matters. The state turns Unaligned and BaseDeath reports the
						// old Team before SetTeam("Unaligned") clears it, and wasPlayerBase is
						// read first for the same reason.
						if (baseHealth <= 0)
						{
							bool wasPlayerBase = BaseColor == "Blue";
							currentBaseState = State.Unaligned;
							BaseDeath(colorBar2.color);
							
							SetTeam("Unaligned");

							if (wasPlayerBase)
							{
								PlaySoundEffect(LookAndFeelController.LoseBaseSound);
							}

                            spawnDest = transform.position;
							iconSprite.gameObject.SetActive(false);
							
							// After SetTeam cleared the owner, the attacker becomes the contesting
							// colour on the now-neutral base at zero health. GenerateUnits keeps
							// running but skips every tick while the state is Unaligned.
							BaseColor = color;
							_teamUnitTag = color + "Unit";

							baseHealth = 0;
							
							SetHealthColor(BaseColor);
						}
					}
				}
			}
			
			// The swirl effect is skipped on SD resolution.
			if (!ResolutionSwitchController.Instance.isSD)
			{
				SetBaseSwirlRotation(unitPos, color);
			}
		}
	}
	
	/// <summary>
	/// Tells the losing AI it lost the base, lets nearby units capture it, shuts down the gun and
	/// production overlays, plays one death particle, removes any line streak, and cancels a
	/// spawn-destination drag that started on this base.
	/// </summary>
	private void BaseDeath(Color deathColor)
	{
        ConquerMessage cMessage = new ConquerMessage();
        cMessage.previousTeam = Team;
        cMessage.currentTeam = string.Empty;
        cMessage.referredBase = this;
        EnemyAIControl.Instance.sendAIMessage(Team, cMessage);

		StopCoroutine("HealthBarsOff");
		// Restarted so that a second death within a second gets the full one-second hide.
		StartCoroutine("HealthBarsOff");
		
		foreach (BasicUnit unitTarget in EnemyAIControl.Instance.GetCloseUnits(this))
		{
			unitTarget.CaptureBase(this);
		}

		StopCannon();
		GameController.Instance.BaseDied(Team, this.gameObject, deathColor);
		
		berserkSprite.SetActive(false);
		defenderSprite.SetActive(false);
		productionMode = ProductionMode.Normal;

		if (GameController.Instance.baseDeathStack.Count > 0)
		{
			for (int i = 0; i < 1; i++)
			{
				var deathParticle = GameController.Instance.baseDeathStack.Pop();
				deathParticle.transform.position = transform.position;
				deathParticle.GetComponent<DestroyParticle>().RunParticle(deathColor);
			}
		}
		
		if (GameController.Instance.counterOn)
		{
			levelLabel.enabled = true;
			levelLabel.text = baseHealth.ToString();
			if (baseHealth == 0)
			{
				levelLabel.enabled = false;
			}
		}

		if (baseStreak != null)
		{
			if (baseStreak.vectorObject != null)
			{
				Destroy(baseStreak.vectorObject);
			}
			baseStreak = null;
		}

		if (_elementSelector._settingSpawnDestination)
		{
			if (_elementSelector.selectedBase != null && _elementSelector.selectedBase == this)
			{
				_elementSelector._dragStartPoint = _elementSelector.InputPosition;
				_elementSelector.TurnOffMoveTo();
			}
		}
		
		iconSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides all three bars and, for one second, stops newly started HealthBar coroutines from
	/// showing them again.
	/// </summary>
	private IEnumerator HealthBarsOff()
	{
			healthBarsOff = true;
			spawnedBar1.SetActive(false);
			spawnedBar2.SetActive(false);
			spawnedBar3.SetActive(false);
			yield return new WaitForSeconds(1);
			healthBarsOff = false;
	}
	
	public void PlayDeathSplat(Color color){
		StartCoroutine("DeathSplat", color);
	} 
	
	public void PlayBaseSplat(Color color){
		StartCoroutine("baseSplat", color);
	} 
	
	/// <summary>
	/// Scales the splat from 0 to 8 over a 2.4 s tween while its timer runs at double speed, about
	/// 1.2 s, raising _Cutoff from 0 to 1. A timeScale of 0 ends the loop at once, since deltaTime
	/// would stay 0 and the timer would never fall.
	/// </summary>
	private IEnumerator DeathSplat(Color explosionColor)
	{
		tweenSplat.ResetToBeginning();
		splat.gameObject.transform.localScale = new Vector3(0,0,0);
		splat.gameObject.SetActive(true);
		
		splat.renderer.material.SetColor("_Color", explosionColor);
		
		yield return null;
		
		float timer = 1.2f*2;
		splat.transform.parent.transform.localEulerAngles = new Vector3(0,0,Random.Range(0,359));
		tweenSplat.duration = 1.2f*2;
		tweenSplat.from = new Vector3 (0,0,0);
		tweenSplat.to = new Vector3 (8,8,8);
		tweenSplat.PlayForward();
		
		
		while (timer >0)
		{
			if (Time.timeScale == 0)
			{
				timer = 0;
			}

			splat.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(1,0,timer/(1.2f*2)));
			timer -= Time.deltaTime*2;
			yield return null;
		}
		splat.gameObject.SetActive(false);
		
	}
	
	
	/// <summary>
	/// Staged by level. Level 2 and up first play a short burst from scale 5 (timer 1 at 8x speed,
	/// about 0.125 s), and level 3 adds one from 6 (2.4 at 8x, 0.3 s). Every level ends with a 1.2
	/// s stage during which _Cutoff rises from 0.3 to 1.
	/// </summary>
	private IEnumerator baseSplat(Color explosionColor)
	{
		splat.gameObject.SetActive(true);
		float timer = 1;
		
		
		if (baseLevel == 1)
		{
			tweenSplat.from = new Vector3 (4,4,4);
		}
		
		if (baseLevel >= 2)
		{
			yield return null;
			tweenSplat.from = new Vector3 (5,5,5);
			splat.transform.parent.transform.localEulerAngles = new Vector3(0,0,Random.Range(0,359));
			tweenSplat.ResetToBeginning();
			tweenSplat.duration = 1;
			tweenSplat.PlayForward();
			
			while (timer >0)
			{
				if (Time.timeScale == 0)
				{
					timer = 0;
				}

				splat.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(1,.3f,timer/(1.2f*2)));
				splat.renderer.material.SetColor("_Color", explosionColor);
				timer -= Time.deltaTime*8;
				yield return null;
			}
		}
		if (baseLevel == 3)
		{
			yield return null;
			tweenSplat.from = new Vector3 (6,6,6);
			splat.transform.parent.transform.localEulerAngles = new Vector3(0,0,Random.Range(0,359));
			timer = 1.2f*2;
			tweenSplat.ResetToBeginning();
			tweenSplat.duration = 1;
			tweenSplat.PlayForward();
			
			while (timer >0)
			{
				if (Time.timeScale == 0)
				{
					timer = 0;
				}

				splat.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(1,.3f,timer/(1.2f*2)));
				splat.renderer.material.SetColor("_Color", explosionColor);
				timer -= Time.deltaTime*8;
				yield return null;
			}
		}
		yield return null;
		
		timer = 1.2f*2;
		splat.transform.parent.transform.localEulerAngles = new Vector3(0,0,Random.Range(0,359));
		tweenSplat.ResetToBeginning();
		tweenSplat.duration = 1.2f*2;
		tweenSplat.PlayForward();
		
		while (timer >0)
		{
			if (Time.timeScale == 0)
			{
				timer = 0;
			}
			
			splat.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(1,.3f,timer/(1.2f*2)));
			splat.renderer.material.SetColor("_Color", explosionColor);
			timer -= Time.deltaTime*2;
			yield return null;
		}
		
		splat.gameObject.SetActive(false);
	}

	public void RaiseHealthRPC(string color, float raiseAmount, Vector3 unitPos)
	{
		PhotonView view = PhotonView.Get(this);
		view.RPC("RaiseHealth", PhotonTargets.AllViaServer, color, raiseAmount, unitPos);
	}

	[RPC]
	public void RaiseHealth(string color, float raiseAmount, Vector3 unitPos)
	{
		if (GameController.Instance.tutorial1[10].activeSelf)
		{
			GameController.Instance.ProgressTutorial(0, 7);
			Analytics.gua.sendAppScreenHit("TutorialFilltheBase");
		}
		
		if (baseHealth < maxHealth)
		{
			baseHealth += Mathf.RoundToInt(raiseAmount);
			AdjustHealthBar();
			
			// At most one level per call, even when one heal passes two thresholds; GrowSize runs
			// after the increment.
			if (baseHealth >= requiredForGrow && baseLevel < maxLevel)
			{
				baseLevel++;
				GrowSize();
								
				if (baseLevel == 2)
				{
                    _generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[1];
					if (spawnedBar1 != null)
					{ spawnedBar1.SetActive(false); }

					requiredForGrow = growToLevel3;
				}
				// No requiredForGrow change at level 3; further growth is blocked by baseLevel <
				// maxLevel.
				if (baseLevel == 3) 
				{
					if (spawnedBar2 != null)
					{ spawnedBar2.SetActive(false); }
                    _generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[2];
				}

				if (IconBackgroundPicker.Instance.usingIcons)
				{
					if (GameController.Instance.onlineMode == false && Team == "Blue")
					{
						iconSprite.gameObject.SetActive(true);
						iconSprite.atlas = IconBackgroundPicker.Instance.icon.atlas;
						iconSprite.spriteName = IconBackgroundPicker.Instance.icon.spriteName;
						iconSprite.transform.localScale = new Vector3(.01f*baseLevel,.01f*baseLevel,1);
					}
				}else
				{
					iconSprite.gameObject.SetActive(false);
				}
			}

			// Callers pass an infinite x position to skip the swirl.
			if (!ResolutionSwitchController.Instance.isSD && unitPos.x != Mathf.Infinity)
			{
				SetBaseSwirlRotation(unitPos, color);
			}
		}
	}

	private Color sendColor;
	/// <summary>
	/// The angle is 0 when the unit is directly below the base and 90 when it is directly to the
	/// right; an unknown colour reuses the previous sendColor.
	/// </summary>
	private void SetBaseSwirlRotation(Vector3 unitPos, string color)
	{
		if (color == "Blue") {sendColor = GameController.Instance.blueHealth[0];}
		if (color == "Red") {sendColor = GameController.Instance.redHealth[0];}
		if (color == "Green") {sendColor = GameController.Instance.greenHealth[0];}
		if (color == "Orange") {sendColor = GameController.Instance.orangeHealth[0];}
		
		float dest;
		
		dest = Mathf.Atan2((transform.position.x - unitPos.x)*-1, transform.position.y - unitPos.y) * Mathf.Rad2Deg;  
		
		GameController.Instance.StartSwirl(sendColor, dest, baseLevel, this.gameObject.transform.position, color);
	}

	/// <summary>
	/// Sets the unaligned sprite for level 0, shows the health counter when counters are on (hidden
	/// at zero), and marks the base Unaligned.
	/// </summary>
	public void SetUnaligned() {
        Initialize();
        if (GameController.Instance.counterOn)
		{
			levelLabel.enabled = true;
			levelLabel.text = baseHealth.ToString();
			if (baseHealth == 0)
			{
				levelLabel.enabled = false;
			}
		}
		currentBaseState = State.Unaligned;    
	}
	
	
	
	/// <summary>
	/// Unaligned bases track nothing. Any collider other than own-team units and powerups is
	/// recorded once and starts BaseDefense unless it is already running.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D c)
	{
		if (Team == "Unaligned")
		{
			return;
		}
		
		if (c.gameObject.tag != _teamUnitTag && c.gameObject.tag != "Powerup")
		{
			if (_approachingEnemyColliders.Contains(c) == false)
			{
				_approachingEnemyColliders.Add(c);
			}
			
			if (defending == false && c.tag != "Powerup")
			{
				StartCoroutine("BaseDefense");
			}
		}
	}
	
	private void OnTriggerExit2D(Collider2D c)
	{
		if (Team == "Unaligned")
		{
			return;
		}
		
		if (c.gameObject.tag != _teamUnitTag && c.gameObject.tag != "Powerup")
		{
			if (_approachingEnemyColliders.Contains(c))
			{
				_approachingEnemyColliders.Remove(c);
			}
		}
	}
	
	private void RequestHelp(Base requestee)
	{
		requestee.OnHelpRequestReceived(this);
	}

	/// <summary>
	/// Reinforces only with units actually present, and sends toSend of them through the AI
	/// controller.
	/// </summary>
	private void OnHelpRequestReceived(Base attackee)
	{
		if (willReinforceDuringAttack(attackee) && myUnitCount > 0)
		{
			EnemyAIControl.Instance.SendUnits(attackee.transform.position, toSend, this);
		}
	}

	/// <summary>
	/// True only for another base of the same colour whose AI personality exists and whose
	/// maxReinforcementDistanceOnAttack exceeds the distance between the two bases.
	/// </summary>
	public bool willReinforceDuringAttack(Base attackedBase)
	{
		float distFromAttack = Vector3.Distance(transform.position, attackedBase.transform.position);
		return 
			BaseColor == attackedBase.BaseColor 
			&&
			EnemyAIControl.Instance.personalities.ContainsKey(BaseColor)
			&& 
			EnemyAIControl.Instance.personalities[BaseColor].maxReinforcementDistanceOnAttack > distFromAttack
			&&
			attackedBase != this;
	}
	
	public void EnemyDestroyed(Collider2D enemyUnitCollider)
	{
		if (_approachingEnemyColliders.Contains(enemyUnitCollider))
		{
			_approachingEnemyColliders.Remove(enemyUnitCollider);
		}
	}
	
	
	/// <summary>
	/// Runs once per frame while attackers are tracked: it prunes stale entries, lets weak or
	/// berserk attackers claim the base, assigns idle defenders, asks the AI for help, and drives
	/// the attack audio loop. It ends when the list empties.
	/// </summary>
	private IEnumerator BaseDefense()
	{
		defending = true;

		while(defending)
		{
			if (_approachingEnemyColliders.Count > 0)
			{
				List<BasicUnit> defensiveUnits = EnemyAIControl.Instance.GetCloseUnits(this);
				
				int numberOfApproachingEnemies = 0;
				
				
				for (int i = 0; i < _approachingEnemyColliders.Count; i++)
				{
					// Entries that are destroyed, inactive or more than DetectionSize plus 2 away
					// are removed one per frame; the scan stops after the removal, so later
					// entries wait for the next frame.
					if(_approachingEnemyColliders[i] == null || !_approachingEnemyColliders[i].gameObject.activeSelf || (Vector3.Distance(_approachingEnemyColliders[i].transform.position, this.transform.position) - 2) > GameController.Instance.DetectionSize) 
					{
						_approachingEnemyColliders.RemoveAt(i);
						break;
					}
					
					BasicUnit enemyUnit = _approachingEnemyColliders[i].GetComponent<BasicUnit>();
					if (enemyUnit != null)
					{
						// Meeting an own-team unit also ends this frame's scan.
						if (enemyUnit.Team == Team)
						{
							break;
						}

						if (enemyUnit.power == BasicUnit.Power.Berserk)
						{
							enemyUnit.CaptureBase(this);
						}

						// Berserk attackers, and idle attackers with no power, are told to capture
						// this base.
						if (enemyUnit.currentState == BasicUnit.State.Idle && enemyUnit.power == BasicUnit.Power.None)
						{
							enemyUnit.CaptureBase(this);
						}
						// Threat is counted in unit levels, so two level-2 attackers count as 4.
						numberOfApproachingEnemies += enemyUnit.Level;
						
						// Idle, non-berserk defenders are assigned until their summed levels reach
						// the attacker's level: against level 3, defenders of levels 1, 1 and 2
						// give 2, then 4, and the loop stops.
						int assignedDefenders = 0;
						// time for damage with defenders
						for (int j = 0; j < defensiveUnits.Count; j++)
						{
							BasicUnit defenderUnit = defensiveUnits[j];
							
							if (!defenderUnit.enemyUnitTarget)
							{
								if (defenderUnit.power != BasicUnit.Power.Berserk)
								{
									defenderUnit.DefendBaseAgainst(enemyUnit);
									
									assignedDefenders += defenderUnit.Level;
									
									if (assignedDefenders >= enemyUnit.Level)
									{
										break;
									}
								}
							}
							
							if (!enemyUnit || Vector3.Distance(enemyUnit.transform.position, transform.position) > GameController.Instance.DetectionSize)
							{
								// Damn, guess we won this round
								break;
							}
						}
						// Grows once per attacker per frame, so three attackers fill the help
						// interval three times as fast.
						defenseCounter += Time.deltaTime;
					}
				}
				
				// Only AI-owned bases ask for help, and only when outnumbered in levels, off
				// cooldown, and not already pending with their AI player.
				if (Team != "Blue")
				{
					if (defenseCounter > helpRequestInterval) 
					{
						if (numberOfApproachingEnemies > myUnitCount)
						{
							if (timeUntilHelp <= 0)
							{
								AIPlayer player = EnemyAIControl.Instance.getAIPlayer(Team);
								if (player != null && !player.basePendingOfDefense(this)) {
									HelpMessage message = new HelpMessage();
									message.referredBase = this;
									message.threatLevel = numberOfApproachingEnemies;
									message.defensiveLevel = defensiveUnits.Count;
									EnemyAIControl.Instance.sendAIMessage(Team,message);
									defenseCounter = 0;
								}
							}
						}
					}
				}
				
				if (numberOfApproachingEnemies > 0)
				{
					if (!GameController.GamePaused)
					{
						if (!attackLoopAudio.isPlaying)
						{
							attackLoopAudio.loop = true;
							attackLoopAudio.volume = AudioPlayback.sndFxLevel;
							if (LookAndFeelController.AttackStartSound != null)
							{
								if (LookAndFeelController.AttackStartSound != null)
								{
									attackLoopAudio.PlayOneShot(LookAndFeelController.AttackStartSound,AudioPlayback.SoundFxLevel);
								}
							}
							
							// The loop starts halfway through the start sound (seconds), or at once without one.
							attackLoopAudio.PlayDelayed(
								LookAndFeelController.AttackStartSound != null ? LookAndFeelController.AttackStartSound.length*.5f : 0f
								);
						}
						else
						{
							// Gradually push to full volume.
							float targetLevel = AudioPlayback.sndFxLevel;
							attackLoopAudio.volume = Mathf.Lerp(attackLoopAudio.volume, targetLevel, Time.deltaTime*2.0f);
						}
					}
					
					// Stamps the time of the last frame with attackers present, so
					// FadeOutAttackLoop measures from here.
					_lastAttackTime = Time.time;
				}
				else if (attackLoopAudio.isPlaying && numberOfApproachingEnemies == 0)
				{
					FadeOutAttackLoop();
				}
			}
			else
			{
				if (attackLoopAudio.isPlaying)
				{
					FadeOutAttackLoop();
				}
				
				// The loop condition is checked after the yield, so the coroutine ends on the next
				// frame.
				defending = false;
			}  
			yield return null;
		}
	}

	/// <summary>
	/// The fade strength is twice the seconds since the last attack: at 0.25 s each call moves the
	/// volume halfway to 0, and from 0.5 s on the source stops.
	/// </summary>
	private void FadeOutAttackLoop()
	{
		float fadeRate = (Time.time - _lastAttackTime) * 2.0f;
		attackLoopAudio.volume = Mathf.Lerp(attackLoopAudio.volume, 0, fadeRate);
		if (fadeRate >= 1.0f)
		{
			attackLoopAudio.Stop();
		}
	}

	/// <summary>
	/// Adds to the static tick count that every base shares and reports whether the allowance has
	/// been used up.
	/// </summary>
	private bool DefenseLoopOverTimeLimit(long elapsedTicks)
	{
		baseDefenseLoopTickCount += elapsedTicks;
		return (baseDefenseLoopTickCount) >= GameController.Instance.baseDefenseLoopTickAllowance;
	}
	
	/// <summary>
	/// Level 1 or 2 set the growth target (left unchanged at maxLevel) and the production interval;
	/// level 3 changes neither. GenerateUnits is stopped before being started so only one copy
	/// runs, and the owning AI is told of the capture except for Blue in online play.
	/// </summary>
	public void StartControlledBase(int level) {
		
		Initialize();
		
		baseLevel = level;
		
		if (baseLevel == 1)
		{ 
			if (baseLevel < maxLevel)
			{
				requiredForGrow = growToLevel2;}
            _generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[0];
		}
		if (baseLevel == 2)
		{ 
			if (baseLevel < maxLevel)
			{requiredForGrow = growToLevel3;}
            _generateUnitInterval = 1.0f/GameValues.UnitGenerationRateBaseByLvl[1];
		}
		
		StopCoroutine("GenerateUnits");
		StartCoroutine("GenerateUnits");
		currentBaseState = State.OnTeam;

		if (BaseColor == "Blue" && GameController.Instance.onlineMode)
		{

		}
		else
		{
			ConquerMessage cMessage = new ConquerMessage();
			cMessage.referredBase = this;
			cMessage.currentTeam = BaseColor;
			EnemyAIControl.Instance.sendAIMessage(BaseColor, cMessage);
		}
		
		if (GameController.Instance.counterOn)
		{
			levelLabel.enabled = true;
			levelLabel.text = baseHealth.ToString();
			if (baseHealth == 0)
			{
				levelLabel.enabled = false;
			}
		}

		Tactics = GameController.Instance.GetTactics(BaseColor);
	}

	/// <summary>
	/// Unlike StartControlledBase, this does not stop a running GenerateUnits first, so each call
	/// starts another copy.
	/// </summary>
	public void StartMakingUnits()
	{
		StartCoroutine("GenerateUnits");
	}

	public void StopMakingUnits()
	{
		StopCoroutine("GenerateUnits");
	}
	
	/// <summary>
	/// A random 0.5 to 1.5 s start delay staggers the bases. Each second the rate is added to a
	/// running total, whole units are spawned and the fraction carries: at 0.4 per second the third
	/// second reaches 1.2, spawns one and keeps 0.2. One pop and one sound play per tick whatever
	/// the count.
	/// </summary>
	private IEnumerator GenerateUnits() {
		yield return new WaitForSeconds(Random.Range(.5f,1.5f));
		while (true) {
			if (currentBaseState != State.Unaligned) {
				_generatedUnits += UnitsGeneratedPerSecond;
				if (_generatedUnits >= 1) {
					int unitsToSpawn = Mathf.FloorToInt(_generatedUnits);
					_generatedUnits -= unitsToSpawn;
					StartCoroutine("BasePopAnimation");
					for (int i = 0; i < unitsToSpawn; i++)
						GameController.Instance.CreateUnit(this, spawnDest, baseLevel);
					PlaySpawnSound(baseLevel);
				}
			}
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Fractional carry between GenerateUnits ticks.
	/// </summary>
	public float _generatedUnits = 0;

	/// <summary>
	/// Indexes 3 and above are ignored, since Awake creates exactly three birth particles.
	/// </summary>
	public void BirthPlay(Vector3 birthPos, int index)
	{
		if (index < birthParticle.Length)
		{
			birthParticle[index].gameObject.transform.position = birthPos;
			birthParticle[index].Play();
		}
	}
	
	/// <summary>
	/// Level 1 or below uses set A, level 2 set B, higher levels set C. Offline, Blue gets the
	/// player sounds and every other team the opponent sounds; online, this always uses the player
	/// sounds.
	/// </summary>
	private void PlaySpawnSound(int level)
	{
		// Do different sounds if this is a PVP match
		if (GameController.Instance.onlineMode == false)
		{
			if (Team == "Blue")
			{
				if (level <= 1)
				{
					PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsA[Random.Range(0,LookAndFeelController.PlayerUnitBirthSoundsA.Length)]);
				}
				else if (level == 2)
				{
					PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsB[Random.Range(0,LookAndFeelController.PlayerUnitBirthSoundsB.Length)]);
				}
				else 
				{
					PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsC[Random.Range(0,LookAndFeelController.PlayerUnitBirthSoundsC.Length)]);
				}
			}
			else
			{
				if (level <= 1)
				{
					PlaySoundEffect(LookAndFeelController.OpponentUnitBirthSoundsA[Random.Range(0,LookAndFeelController.OpponentUnitBirthSoundsA.Length)]);
				}
				else if (level == 2)
				{
					PlaySoundEffect(LookAndFeelController.OpponentUnitBirthSoundsB[Random.Range(0,LookAndFeelController.OpponentUnitBirthSoundsB.Length)]);
				}
				else 
				{
					PlaySoundEffect(LookAndFeelController.OpponentUnitBirthSoundsC[Random.Range(0,LookAndFeelController.OpponentUnitBirthSoundsC.Length)]);
				}
			}
		}else{
			if (level <= 1)
			{
				PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsA[Random.Range(0,LookAndFeelController.PlayerUnitBirthSoundsA.Length)]);
			}
			else if (level == 2)
			{
				PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsB[Random.Range(0,LookAndFeelController.PlayerUnitBirthSoundsB.Length)]);
			}
			else 
			{
				PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsC[Random.Range(0,LookAndFeelController.PlayerUnitBirthSoundsC.Length)]);
			}
		}
	}

	[RPC]
	private void PlayerEnemySpawnSound(int level)
	{
		if (level <= 1)
		{
			PlaySoundEffect(LookAndFeelController.OpponentUnitBirthSoundsA[Random.Range(0,LookAndFeelController.OpponentUnitBirthSoundsA.Length)]);
		}
		else if (level == 2)
		{
			PlaySoundEffect(LookAndFeelController.OpponentUnitBirthSoundsB[Random.Range(0,LookAndFeelController.OpponentUnitBirthSoundsB.Length)]);
		}
		else 
		{
			PlaySoundEffect(LookAndFeelController.OpponentUnitBirthSoundsC[Random.Range(0,LookAndFeelController.OpponentUnitBirthSoundsC.Length)]);
		}
	}
	
	/// <summary>
	/// Any exception from the selector check is swallowed and no circle is shown.
	/// </summary>
	public void ShowBaseCircle()
	{
		StopCoroutine("ShowBaseSelection");
		
		try
		{
			if (_elementSelector.CheckIfMoveTo())
			{
				StartCoroutine("ShowBaseSelection");
			}
		}
		catch
		{
		}
	}
	
	public void HideBaseCircle()
	{
		StopCoroutine("ShowBaseSelection");

		DrawSelectionCircle selectionCircle = GetComponent<DrawSelectionCircle>();
		selectionCircle.HideSelectionCircle();
		SelectingCircle.instance.HideSelectionCircle();
		
	}
	
	private IEnumerator ShowBaseSelection()
	{
		// The circle is shown outside "Level 6" when a level is loaded, and always in online play;
		// after half a second it hides unless units are selected.
		bool outsideOfTutorial = (GameController.Instance.currentLevel != null && GameController.Instance.currentLevel.levelFileName != "Level 6");
		bool onlineNow = GameController.Instance.onlineMode;
		if (outsideOfTutorial || onlineNow)
		{
			SelectingCircle circle = SelectingCircle.instance;
			circle.transform.position = transform.position;
			circle._radius = 5f;
			circle.SendMessage("CreatePoints");
			circle.RevealSelectionCircle();
			yield return new WaitForSeconds(.5f);
			if (GameController.Instance._selectedUnits.Count == 0)
			{
				SelectingCircle.instance.HideSelectionCircle();
			}
		}
	}
		
		
	public void LoadStartingUnit(int amt)
	{
		if (GameController.Instance.CreateUnit(this, transform.position, amt))
		{
		}
	}
	
	/// <summary>
	/// A sound plays when the fill crosses its trigger point in either direction: with points 0.25,
	/// 0.5 and 0.75, moving from 0.4 to 0.6 plays only the 0.5 sound.
	/// </summary>
	void CheckHealthBarSoundTrigger(float hp, float prevHp)
	{
		for(int i=0;i<_baseBarSoundTriggerPoints.Length;i++)
		{
			if ((hp >= _baseBarSoundTriggerPoints[i] && prevHp <= _baseBarSoundTriggerPoints[i])
			    || (hp <= _baseBarSoundTriggerPoints[i] && prevHp >= _baseBarSoundTriggerPoints[i]))
			{
				PlaySoundEffect(LookAndFeelController.BaseBarProgressSounds[i]);
			}
		}
	}

	/// <summary>
	/// Any earlier streak is destroyed first, so a base holds one streak at a time, parented to it
	/// on layer 15.
	/// </summary>
	public void CreateLineStreak(Vector3[] points, Material linemat, float width)
	{
		if (baseStreak != null)
		{
			if (baseStreak.vectorObject != null)
			{
				Destroy(baseStreak.vectorObject);
			}
			baseStreak = null;
		}

		baseStreak = new VectorLine("baseStreak", points, linemat, width, LineType.Continuous);
		baseStreak.Draw3D();
		baseStreak.ResetTextureScale();
		
		baseStreak.vectorObject.transform.parent = this.gameObject.transform;
		baseStreak.vectorObject.layer = 15;
	}

	public void DestroyLineStreak()
	{
		if (baseStreak != null)
		{
			if (baseStreak.vectorObject != null)
			{
				Destroy(baseStreak.vectorObject);
			}
			baseStreak = null;
		}
	}

	/// <summary>
	/// The sprite follows health thresholds, not baseLevel. Each health bar covers its own band, so
	/// with thresholds 10 and 25, health 18 animates only bar 2, toward (18-10)/15 = 0.53. Health
	/// exactly at a threshold animates the bars on both sides of it, and health 0 animates none.
	/// </summary>
	public void AdjustHealthBar() //calculates where to put the progress bar based on where it is in the levels
	{
		
		if (BaseState == State.Unaligned)
		{
			baseSprite.spriteName = "Unaligned_Level_" + maxLevel.ToString();
		}else
		{
			if (baseHealth >= growToLevel3)
			{
				baseSprite.spriteName = Team + "_Level_3_" + maxLevel.ToString();
			}else if (baseHealth >= growToLevel2)
			{
				baseSprite.spriteName = Team + "_Level_2_" + maxLevel.ToString();
			}else
			{
				baseSprite.spriteName = Team + "_Level_1_" + maxLevel.ToString();
			}
		}

		if (baseHealth <= growToLevel1 && maxLevel >= 1 && baseHealth > 0)
		{
			if (GameController.Instance.counterOn)
			{
				// The health counter only takes the level label's place while no gun countdown is
				// showing.
				if (gunLabel.enabled == false)
				{
				levelLabel.enabled = true;
				levelLabel.text = baseHealth.ToString();
				if (baseHealth == 0)
				{
					levelLabel.enabled = false;
				}
				}
			}

			if (spawnedBar1 != null)
			{
				StopCoroutine("HealthBar1");
				StartCoroutine("HealthBar1");
			}
		}
		
		if (baseHealth <= growToLevel2 && baseHealth >= growToLevel1 && maxLevel >= 2)
		{
			if (GameController.Instance.counterOn)
			{
				if (gunLabel.enabled == false)
				{
				levelLabel.enabled = true;
				levelLabel.text = baseHealth.ToString();
				if (baseHealth == 0)
				{
					levelLabel.enabled = false;
				}
				}
			}

			if (spawnedBar2 != null)
			{
				StopCoroutine("HealthBar2");
				StartCoroutine("HealthBar2");
			}
		}
		
		if (baseHealth <= growToLevel3 && baseHealth >= growToLevel2 && maxLevel >= 3)
		{
			if (GameController.Instance.counterOn)
			{
				if (gunLabel.enabled == false)
				{
				levelLabel.enabled = true;
				levelLabel.text = baseHealth.ToString();
				if (baseHealth == 0)
				{
					levelLabel.enabled = false;
				}
				}
			}

			if (spawnedBar3 != null)
			{
				StopCoroutine("HealthBar3");
				StartCoroutine("HealthBar3");
			}
		}
	}
	


	/// <summary>
	/// Tweens bar 1 to baseHealth / growToLevel1 over about a third of a second (fadeCounter gains
	/// 3 per second). The loop ends once Lerp, which clamps t, returns exactly the end value. Bar 2
	/// is emptied, since health sits below its band.
	/// </summary>
	private IEnumerator HealthBar1()
	{
		
		healthvalue1 = -1;
		float prevHp = 0;
		
		if (healthBarsOff == false)
		{
			spawnedBar1.gameObject.SetActive(true);
		}
		starthp1 = lifeBar1.animValueF;
		endhp1 = baseHealth / growToLevel1;
		
		prevHp = starthp1;
		
		lifeBar2.animValueF = 0;
		
		float fadeCounter = 0f;
		while(healthvalue1 != endhp1)
		{
			healthvalue1 = Mathf.Lerp(starthp1, endhp1, fadeCounter);
			lifeBar1.animValueF = healthvalue1;
			setLifePercentageLabel(lifeBar1.animValueF, Team);
			// Sounds play only for owned bases: the shrink sound when the previous fill was
			// exactly full, otherwise the trigger points.
			if (BaseState == State.OnTeam)
			{
				if (prevHp == 1)
				{
					PlaySoundEffect(LookAndFeelController.BaseShrinkSound);
				}
				else
				{
					if (_baseBarSoundTriggerPoints.Length > 0)
					{
						CheckHealthBarSoundTrigger(healthvalue1, prevHp);
					}
				}
			}
			prevHp = healthvalue1;
			yield return null;
			fadeCounter += Time.deltaTime*3;
		}
		
		// Filling the bar completely restores the level sprite name, hides the bar and shows the
		// full message.
		if (healthvalue1 >= 1)
		{
			baseSprite.spriteName = Team + "_Level_" + baseLevel.ToString() + "_" + maxLevel.ToString();

			spawnedBar1.SetActive(false);
			
			iconSprite.transform.localScale = new Vector3(.01f*baseLevel, .01f*baseLevel, 1);
			if (baseLevel > 1)
			{
				PlaySoundEffect(LookAndFeelController.BaseGrowSound);
			}
			
			showLifeFullMessage(1);
			StopCoroutine("HealthBar1");
		}
	}
	
	/// <summary>
	/// Bar 2's fill is health's position within its band: with thresholds 10 and 25, health 18
	/// gives 8/15 = 0.53. Bar 3 is emptied.
	/// </summary>
	private IEnumerator HealthBar2() {
		
		healthvalue2 = -1;
		float prevHp = 0;
		
		if (healthBarsOff == false)
		{
			spawnedBar2.gameObject.SetActive(true);
		}

		starthp2 = lifeBar2.animValueF;
		endhp2 = (baseHealth - growToLevel1) / (growToLevel2 - growToLevel1);
		prevHp = starthp2;
		
		lifeBar3.animValueF = 0;
		
		float fadeCounter = 0f;

		while(healthvalue2 != endhp2) {
			healthvalue2 = Mathf.Lerp(starthp2, endhp2, fadeCounter);
			lifeBar2.animValueF = healthvalue2;
			setLifePercentageLabel(lifeBar2.animValueF, Team);
			if (BaseState == State.OnTeam)
			{
				if (prevHp == 1)
				{
					PlaySoundEffect(LookAndFeelController.BaseShrinkSound);
				}
				else
				{
					if (_baseBarSoundTriggerPoints.Length > 0)
					{
						CheckHealthBarSoundTrigger(healthvalue2, prevHp);
					}
				}
			}
			prevHp = healthvalue2;
			yield return null;
			fadeCounter += Time.deltaTime*3;
		}
		
		if (healthvalue2 >= 1) {
			
			baseSprite.spriteName = Team + "_Level_" + baseLevel.ToString() + "_" + maxLevel.ToString();

			iconSprite.transform.localScale = new Vector3(.01f*baseLevel, .01f*baseLevel, 1);
			PlaySoundEffect(LookAndFeelController.BaseGrowSound);
			spawnedBar2.SetActive(false);
			showLifeFullMessage(2);
			StopCoroutine("HealthBar2");
		}
	}
	
	/// <summary>
	/// Fill is (health - growToLevel2) / (growToLevel3 - growToLevel2); this is the top band, so no
	/// higher bar needs emptying.
	/// </summary>
	private IEnumerator HealthBar3() {
		healthvalue3 = -1;
		float prevHp = 0;
		if (healthBarsOff == false)
		{
			spawnedBar3.gameObject.SetActive(true);
		}
		
		starthp3 = lifeBar3.animValueF;
		endhp3 = (baseHealth - growToLevel2) / (growToLevel3 - growToLevel2);
		prevHp = starthp3;
		
		float fadeCounter = 0f;
		
		while(healthvalue3 != endhp3) {
			healthvalue3 = Mathf.Lerp(starthp3, endhp3, fadeCounter);
			lifeBar3.animValueF = healthvalue3;
			setLifePercentageLabel(lifeBar3.animValueF, Team);
			if (BaseState == State.OnTeam)
			{
				if (prevHp == 1)
				{
					PlaySoundEffect(LookAndFeelController.BaseShrinkSound);
				}
				else
				{
					if (_baseBarSoundTriggerPoints.Length > 0)
					{
						CheckHealthBarSoundTrigger(healthvalue3, prevHp);
					}
				}
			}
			prevHp = healthvalue3;
			yield return null;
			fadeCounter += Time.deltaTime*3;
		}
		
		if (healthvalue3 >= 1) {
			
			baseSprite.spriteName = Team + "_Level_" + baseLevel.ToString() + "_" + maxLevel.ToString();

			iconSprite.transform.localScale = new Vector3(.01f*baseLevel, .01f*baseLevel, 1);
			PlaySoundEffect(LookAndFeelController.BaseGrowSound);
			spawnedBar3.SetActive(false);
			showLifeFullMessage(3);
			StopCoroutine("HealthBar3");
		}
	}

	public void PlaySoundEffect(SoundEffect snd)
	{
		// The clip volume is the effect's relative volume scaled by the global effects level.
		audio.PlayOneShot(snd.audioClip,snd.relativeVolume * AudioPlayback.sndFxLevel);
	}

	public void PlaySoundEffect(AudioClip clip)
	{
		audio.PlayOneShot(clip, AudioPlayback.sndFxLevel);
	}

	public void StartLoop(SoundEffect snd)
	{
		audio.loop = true;
		PlaySoundEffect(snd);
	}

	public void StopLoop()
	{
		audio.loop = false;
		audio.Stop();
	}


	
	
	
	/// <summary>
	/// Blue -1, Red 0, Green 1, Orange 2, anything else 4; PlacePvpBase and SetTeam add 1 to get
	/// teamIdentifier.
	/// </summary>
	public int whichTeam() { //Which team its on
		
		int team=0;
		
		switch(Team){
		case "Blue":
			team = -1;
			break;
		case "Red": 
			team = 0;
			break;
		case "Green":
			team = 1;
			break;
		case "Orange":
			team = 2;
			break;
			
		default:
			team = 4;
			break;
		}
		return team;                                          
	}


	/// <summary>
	/// The comparison is negated so larger garrisons sort first: 8 against 3 gives -1.
	/// </summary>
	public int CompareTo(Base otherBase)
	{
		if (myUnitCount.CompareTo(otherBase.myUnitCount) != 0)
		{
			return myUnitCount.CompareTo(otherBase.myUnitCount) * -1;
		}
		
		// guaranteeing a constant arrangement of some kind is also important, but has no metric to choose from
		return 0;
	}
}
