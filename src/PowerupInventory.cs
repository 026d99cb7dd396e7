/*
 * Runs the powerup tray and applies powerups that the player drops onto the battlefield. Awake
 * stores the component in a static instance so other code can reach it. UseItem is the main path:
 * it strips spaces from the power name and asks PowersInfoBarDisplay whether the power may be
 * used. It then finds the base under the drop point with a 2D overlap test on layer mask 1.
 * Reinforcements, berserker, cannon, shield and laser are handled inline; any other power flagged
 * unifiedDeployment goes to OnPowerupUsed, which spawns its prefab and calls its deployment
 * script. Each accepted use spends either a stored charge, through SubtractInventory and
 * PlayerPrefs, or a free charge. Update steps the effects held in the static activeEffects list
 * each frame, and CheckUnlock switches powerups on when the current level matches their unlock
 * level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mad;
using Vectrosity;
using DG.Tweening;

//Handles the Tray of all powerups in the Selection Level
public class PowerupInventory : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake with no guard, so if two of these components wake, the last one to run
	/// Awake is the one that Instance returns.
	/// </summary>
	private static PowerupInventory instance;

	public static PowerupInventory Instance { get { return instance; } }

	[SerializeField]
	private Transform transformPowers;

	[SerializeField]
	private UILabel labelBtnShowPowers;

	[SerializeField]
	private GameObject descriptionWindow;

	[SerializeField]
	private GameObject powersTransform;

	public List<string> powerupInv;
	public List<int> purchaseAmt;
	public List<int> maxAmt;
	/// <summary>
	/// PowerPurchaseAmt reads purchaseAmt only at positions 0, 3, 4 and 8, so that list needs at
	/// least nine entries whenever the laser amount is asked for.
	/// </summary>
	public List<DragAndDropPowerup> selectionCost;

	public GameObject invTab1;
	public GameObject invTab2;

	public GameObject firstPurchaseTutorialShadow;

	public List<DragAndDropPowerup> powersInScene = new List<DragAndDropPowerup>();
	public InvOpenController invOpenScript;
	public UIGrid invGrid1;
	public UIGrid invGrid2;

	public bool draggingPowerup;
	/// <summary>
	/// The five per-power flags are set by CheckUnlock. Together they decide whether the in-game
	/// powers bar is shown and whether ClearDescriptionBox shows the play-to-unlock object.
	/// </summary>
	public bool reinforcementsOn;
	public bool berserkOn;
	public bool laserOn;
	public bool cannonOn;
	public bool shieldOn;
	public string changePowerUnlock;
	public bool changePowerOn;

	public float[] powerupCountdownCounters = new float[4];
	public bool[] powerupActive = new bool[4];

	//Level Unlock Strings
	public string unlockReinforce;
	public string unlockBerserk;
	public string unlockCannon;
	public string unlockLaser;
	public string unlockShield;

	public UIButton swapToStarStore;
	public Camera gameCamera;
	
	[SerializeField]
	private TweenPosition animateSprite;

	[SerializeField]
	private TweenPosition unitFly;

	[SerializeField]
	private UILabel negative;

	[SerializeField]
	private UILabel positive;

	[SerializeField]
	private GameObject flyTo;

	[SerializeField]
	private GameObject unitFlyOb;
	
	[SerializeField]
	private GameObject counterInUseText;

	[SerializeField]
	private GameObject onePowerOnly;

	[SerializeField]
	public GameObject[] popUpPowerTutorial;

	[SerializeField]
	public GameObject[] itemSlot1;

	[SerializeField]
	public GameObject[] itemSlot2;

	[SerializeField]
	public GameObject[] redPowers;

	[SerializeField]
	public GameObject[] orangePowers;

	[SerializeField]
	public GameObject[] greenPowers;

	[SerializeField]
	public GameObject[] reinforceUnlockObs;

	[SerializeField]
	public GameObject[] defenderUnlockObs;

	[SerializeField]
	public GameObject[] berserkUnlockObs;

	[SerializeField]
	private TweenPosition counterInUsePosTween;

	[SerializeField]
	private TweenPosition onePowerPosTween;

	[SerializeField]
	private TweenAlpha counterInUseAlpTween;

	[SerializeField]
	private TweenAlpha onePowerAlpTween;
		
	[SerializeField]
	public Camera levelSelectCam;

	[SerializeField]
	public Camera levelCam;
	
	public UILabel infoWindowName;
	public UILabel infoWindowDescription;
	public UILabel infoWindowInventoryAMT;

	public UISprite[] refSprites;
	public UISprite infoWindowIcon;
	public UISprite infoWindowLock;

	/// <summary>
	/// Passed as the level argument of every unit that reinforcements creates, in both
	/// single-player and online play.
	/// </summary>
	public int levelOfReinforceUnits = 1;

	public TweenScale prePurchaseStarScale;
	public TweenScale infoWindowNotEnoughStarsScale;

	public DragAndDropPowerup currentPrePower;
	public DragAndDropPowerup currentlyDraggedPower;
	public GameObject EnemyPowerHolder;
	public GameObject PreLevelPowersHolder;
	
	/// <summary>
	/// In this class it is read only by ReturnIconToTrayIfTargetWrong, as the point from which a
	/// rejected icon flies back to the tray.
	/// </summary>
	[HideInInspector] public Vector3 lastUsedPowerupLocation;

	public DragAndDropPowerup reinforcements;
	public DragAndDropPowerup shield;
	public DragAndDropPowerup berserker;
	public DragAndDropPowerup laser;
	public DragAndDropPowerup cannon;

	public VectorLine gunRadiusLine;
	/// <summary>
	/// Kept as a field by HoldReinforce; it holds the last base picked, or null when the player
	/// owned no base at the time of that call.
	/// </summary>
	private Base randomBase;
	
	/// <summary>
	/// These static lists are shared by every instance. Update runs each entry of activeEffects
	/// once per frame and then removes any entry found in effectsDoneThisFrame.
	/// </summary>
	public static List<DeployablePowerup> activeEffects = new List<DeployablePowerup>();
	public static List<DeployablePowerup> effectsDoneThisFrame = new List<DeployablePowerup>();
	/// <summary>
	/// Every display prefab that OnPowerupUsed instantiates is added here; nothing in this class
	/// removes entries.
	/// </summary>
	public static List<GameObject> activePowerupPrefabsInScene = new List<GameObject>();

	public SoundEffect soundOnTargetInapplicable;

	public GameObject DragPanel;

	public FirstTimePurchaseTutorial forcedPurchaseTutorial;
	private bool isShowingPowersPanel = false;

	public Action<int> OnSuccessfullyBoughtPowerup;
	/// <summary>
	/// The single-player reinforcements branch invokes this and then sets it to null, so its
	/// subscribers fire on the first successful deployment only.
	/// </summary>
	public Action OnReinforcementsSuccessfullyDeployed;

	public void ListenerHideInfoBtn()
	{
		descriptionWindow.SetActive(false);
		powersTransform.gameObject.SetActive(true);
	}

	/// <summary>
	/// The label shows the action the button will perform next. While the panel is hidden it reads
	/// "Done &lt;" and the flag flips to true; the next press restores the label and clears the
	/// flag.
	/// </summary>
	public void ListenerBtnShowPowers()
	{
		if (!isShowingPowersPanel)
		{
			labelBtnShowPowers.text = "Done <";
		}
		else
		{
			labelBtnShowPowers.text = "Select new Powers >";
		}
		isShowingPowersPanel = !isShowingPowersPanel; 
	}

	/// <summary>
	/// Sets instance before anything else. Building gunRadiusLine requires
	/// ElementSelector.instance, with its circle points and material, to exist already when this
	/// Awake runs.
	/// </summary>
	private void Awake()
	{
		Debug.Log("***POWERUP INVENTORY G.O. NAME :: " + this.gameObject.name);
		instance = this;
		if (invTab1 != null)
			invTab1.SetActive(false);

		// A continuous 20-unit-wide line with welded joins, drawn through the base circle points.
		gunRadiusLine = new VectorLine("GunRadius", ElementSelector.instance.baseCirclePoints, ElementSelector.instance.gunLineMaterial, 20f, LineType.Continuous);
		gunRadiusLine.joins = Joins.Weld;
	}

	/// <summary>
	/// A stored ForcedPurchaseCompleted key means the forced purchase tutorial was finished in an
	/// earlier session, so it is closed at once. Offline, the pre-level powers are collected,
	/// including inactive children because of the true argument.
	/// </summary>
	void Start()
	{
		//Checking if the forced purchase tutorial is done
		if(PlayerPrefs.HasKey("ForcedPurchaseCompleted"))
		{
			forcedPurchaseTutorial.FinishTutorial();
		}

		if (!GameController.Instance.onlineMode)
		{
			powersInScene.AddRange(PreLevelPowersHolder.GetComponentsInChildren<DragAndDropPowerup>(true));
		}
	}

	public void RepositionGrids()
	{
		if (invGrid1 != null)
			invGrid1.Reposition();
	}

	/// <summary>
	/// Only children that are active in the hierarchy are switched off. The children stay in the
	/// grids, so they can be reactivated later.
	/// </summary>
	public void ClearAllItems()
	{
		if (invGrid1 != null)
			foreach (Transform child in invGrid1.gameObject.transform)
			{
				if (child.gameObject.activeInHierarchy)
					child.gameObject.SetActive(false);
			}

		if (invGrid2 != null)
			foreach (Transform child in invGrid2.gameObject.transform)
			{
				if (child.gameObject.activeInHierarchy)
					child.gameObject.SetActive(false);
			}
	}

	/// <summary>
	/// RemoveCharges receives the name as given, spaces included, while the PlayerPrefs key uses
	/// the space-free form. A missing key reads as 0, so spending 1 from it stores -1.
	/// SubtractFreePower is also called here, so callers must not call it again.
	/// </summary>
	public void SubtractInventory(string name, int amt, DragAndDropPowerup powerUpDrag)
	{
		Debug.Log("Power successfully used! ::: " + name);
		PowersInfoBarDisplay.StaticInstance.RemoveCharges(name);
		name = name.Replace(" ", string.Empty);
		PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) - amt);
		powerUpDrag.SubtractFreePower();		
	}

	/// <summary>
	/// Picks one of the player's bases at random and, when there is one, spawns one unit there and
	/// flies the icon from the input position to the base.
	/// </summary>
	public void HoldReinforce()
	{
		// Keeps only bases on the player's team that are in the OnTeam state. The integer
		// Random.Range excludes its upper bound, so with 3 bases the index is 0, 1 or 2; with
		// none, randomBase is null and nothing happens.
		List<Base> ownBases = GameController.Instance.normalBases.FindAll(b => b.Team == GameController.Instance.GetPlayerTeam && b.BaseState == Base.State.OnTeam);
		randomBase = ownBases.Count > 0 ? ownBases[UnityEngine.Random.Range(0, ownBases.Count)] : null;
		if (randomBase != null)
		{
            // Creates a single unit at the chosen base, then starts the icon at the current input
            // position and tweens it toward that base.
            GameController.Instance.CreateUnit(randomBase, randomBase.transform.position, 1);
            unitFlyOb.transform.localPosition = ElementSelector.instance.InputPosition;            
            unitFlyOb.SetActive(true);
            unitFly.to = randomBase.transform.localPosition;
            unitFly.from = ElementSelector.instance.InputPosition;
            // Resetting before PlayForward makes the tween replay from its start even if an
            // earlier flight is still running or has already finished.
            unitFly.ResetToBeginning();
            unitFly.PlayForward();
        }
	}

	/// <summary>
	/// When CanUsePower refuses the power, the method returns before anything is spent or
	/// broadcast. Only the incoming name is lowercased, so each match relies on the enum member
	/// name or literal being all lowercase. A name that matches no branch and is not flagged
	/// unifiedDeployment does nothing beyond the tutorial step.
	/// </summary>
	public void UseItem(string name, Vector3 pos, Vector3 itemPos, bool freeItem, DragAndDropPowerup powerUsed)
	{
		name = name.Replace(" ", string.Empty);
		if(!PowersInfoBarDisplay.StaticInstance.CanUsePower(name))
			return;
		
		//used to remove tutorial when the user makes any purchase on the first level
		GameController.Instance.tutorial1[21].SetActive(false);

		//Reinforcements applies only to Friendly occupied Base
		if (name.ToLower() == DragAndDropPowerup.PowerupEnum.reinforcements.ToString() && Physics2D.OverlapPoint(pos, 1) != null)
		{
			// This repeats the overlap query from the condition above and takes the hit collider's
			// GameObject as the candidate owner.
			GameObject owner = Physics2D.OverlapPoint(pos, 1).transform.gameObject;

			//there could be 2 raycasts overlapping
			if (owner.name == "SelectBase")
			{
				// A hit on the SelectBase child is moved up to its parent, which carries the Base
				// component.
				owner = owner.transform.parent.gameObject;
			}

			Base powerupBase;

			//Raycast sometime picks up the icon sprite on the base instead of the base itself
			if (owner.name == "ShieldIconSprite")
			{
				// A hit on the shield icon resolves to the base that the shield handler belongs
				// to.
				powerupBase = owner.GetComponent<PowerUpShieldHandler>().motherBase;
			}
			else
			{
				powerupBase = owner.GetComponent<Base>();
			}

			//_Single Player_
			//Check if powerup is being used by the player side
			//Check If base is not neutral
			if (!GameController.Instance.onlineMode && powerupBase.Team == "Blue" && powerupBase.BaseState != Base.State.Unaligned)
			{
                if (OnReinforcementsSuccessfullyDeployed != null)
                {
                    OnReinforcementsSuccessfullyDeployed();
					/// forcing Reinforcements use only once
                    OnReinforcementsSuccessfullyDeployed = null;
                }

                // ReinforcementsAmount units are created at the base, each at
                // levelOfReinforceUnits, before the icon flight and the birth sound.
                for (int i = 0; i < PowersValues.ReinforcementsAmount; i++)
				{	
					GameController.Instance.CreatePowerupUnit("Blue", owner.transform.position,levelOfReinforceUnits);
				}

				unitFlyOb.transform.localPosition = owner.transform.position;
				unitFlyOb.SetActive(true);
				unitFly.to = owner.transform.position;
				unitFly.from = itemPos;
				unitFly.ResetToBeginning();
				unitFly.PlayForward();
				// Picks one of the player unit birth sounds uniformly at random; the integer
				// Random.Range never returns the array length.
				this.PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsC[UnityEngine.Random.Range(0, LookAndFeelController.PlayerUnitBirthSoundsC.Length)]);

				// A paid use goes through SubtractInventory, which also spends a free charge; a
				// free use spends only the free charge.
				if (!freeItem)
				{
					SubtractInventory(DragAndDropPowerup.PowerupEnum.reinforcements.ToString(), 1, powerUsed);						
				}
				else
				{
					powerUsed.SubtractFreePower();						
				}
			}

			//_Multiplayer_
			//Check if powerup is being used by the player side
			//Check If base is not neutral
			if (GameController.Instance.onlineMode)
			{
				// Online, the base qualifies if the hit object's name contains the local player's
				// colour, or if the base's team is that colour and the base is not Unaligned.
				if (owner.name.Contains(PvpController.Instance.PlayerColor(PvpController.Instance.Player)) || ((powerupBase.Team == PvpController.Instance.PlayerColor(PvpController.Instance.Player))&& powerupBase.BaseState != Base.State.Unaligned))
				{
					for (int i = 0; i < PowersValues.ReinforcementsAmount; i++)
					{	
							GameController.Instance.CreatePowerupUnit(PvpController.Instance.PlayerColor(PvpController.Instance.Player), owner.transform.position,levelOfReinforceUnits);
					}

					unitFlyOb.transform.localPosition = owner.transform.position;
					unitFlyOb.SetActive(true);
					unitFly.to = owner.transform.position;
					unitFly.from = itemPos;
					unitFly.ResetToBeginning();
					unitFly.PlayForward();
					this.PlaySoundEffect(LookAndFeelController.PlayerUnitBirthSoundsC[UnityEngine.Random.Range(0, LookAndFeelController.PlayerUnitBirthSoundsC.Length)]);

					if (!freeItem)
					{
						SubtractInventory(DragAndDropPowerup.PowerupEnum.reinforcements.ToString(), 1, powerUsed);						
					}
					else
					{
						powerUsed.SubtractFreePower();						
					}
				}
			}

			// Sent whenever a collider was hit, whether or not the reinforcements were applied.
			// The team field is always "Blue".
			PowerUpMessage pum = new PowerUpMessage();
			pum.powerUp = "reinforcements";
			pum.referredBase = powerupBase;
			pum.team = "Blue";
			EnemyAIControl.Instance.broadcastAIMessage(pum);
		}

		//Berserk applies only to Friendly occupied Base
		else if (name.ToLower() == DragAndDropPowerup.PowerupEnum.berserker.ToString() && Physics2D.OverlapPoint(pos, 1) != null)
		{
			GameObject owner = Physics2D.OverlapPoint(pos, 1).transform.gameObject;

			//there could be 2 raycasts overlapping
			if (owner.name == "SelectBase")
			{
				owner = owner.transform.parent.gameObject;
			}

			Base powerupBase;

			//Raycast sometime picks up the icon sprite on the base instead of the base itself
			if (owner.name == "ShieldIconSprite")
			{
				powerupBase = owner.GetComponent<PowerUpShieldHandler>().motherBase;
			}
			else
			{
				powerupBase = owner.GetComponent<Base>();
			}

			//_Single Player_
			//check if powerup is being used by the player side
			//Check If base is not neutral
			if (!GameController.Instance.onlineMode && powerupBase.Team == "Blue" && powerupBase.BaseState != Base.State.Unaligned)
			{
				// The production mode is changed only between a Stop and a Start of the production
				// routine: first to Berserk, then back to Normal once the extra units exist. The
				// sequence runs within this single call.
				powerupBase.StopProductionRoutine();
				powerupBase.productionMode = Base.ProductionMode.Berserk;
				powerupBase.StartProductionRoutine();

                // BerserkUnitsAmount units are created immediately at the base's position, each at
                // level 1.
                for (int i = 0; i < PowersValues.BerserkUnitsAmount; i++)
				{
					GameController.Instance.CreateUnit(powerupBase, powerupBase.gameObject.transform.position, 1);
				}
				powerupBase.StopProductionRoutine();
				powerupBase.productionMode = Base.ProductionMode.Normal;
				powerupBase.StartProductionRoutine();
				this.PlaySoundEffect(powerUsed.soundOnActivation);

				if (!freeItem)
				{
					SubtractInventory(DragAndDropPowerup.PowerupEnum.berserker.ToString(), 1, powerUsed);						
				}
				else
				{
					powerUsed.SubtractFreePower();						
				}				
			}

			//_Multiplayer_
			//check if powerup is being used by the player side
			//Check If base is not neutral
			if (GameController.Instance.onlineMode)
			{
				if (owner.name.Contains(PvpController.Instance.PlayerColor(PvpController.Instance.Player)) || ((powerupBase.Team == PvpController.Instance.PlayerColor(PvpController.Instance.Player))&& powerupBase.BaseState != Base.State.Unaligned))
				{
					// The online path uses the RPC versions of the same stop and start sequence;
					// each start receives the mode as a string.
					powerupBase.StopProductionRoutineRPC();
					powerupBase.productionMode = Base.ProductionMode.Berserk;
					powerupBase.StartProductionRoutineRPC(DragAndDropPowerup.PowerupEnum.berserker.ToString());

                    for (int i = 0; i < PowersValues.BerserkUnitsAmount; i++)
					{
						GameController.Instance.CreateUnit(powerupBase, powerupBase.gameObject.transform.position, 1);
					}

					powerupBase.StopProductionRoutineRPC();
					powerupBase.productionMode = Base.ProductionMode.Normal;
					powerupBase.StartProductionRoutineRPC(Base.ProductionMode.Normal.ToString());
					this.PlaySoundEffect(powerUsed.soundOnActivation);

					if (!freeItem)
					{
						SubtractInventory(DragAndDropPowerup.PowerupEnum.berserker.ToString(), 1, powerUsed);						
					}
					else
					{
						powerUsed.SubtractFreePower();						
					}				
                }
			}

			PowerUpMessage pum = new PowerUpMessage();
			pum.powerUp = "berserker";
			pum.referredBase = powerupBase;
			pum.team = "Blue";
			EnemyAIControl.Instance.broadcastAIMessage(pum);
		}

		//Cannon applies only to Friendly occupied Base
		else if (name.ToLower() == "cannon" && Physics2D.OverlapPoint(pos, 1) != null)
		{
			GameObject owner = Physics2D.OverlapPoint(pos, 1).transform.gameObject;

			//there could be 2 raycasts overlapping
			if (owner.name == "SelectBase")
			{
				owner = owner.transform.parent.gameObject;
			}

			Base powerupBase;

			//Raycast sometime picks up the icon sprite on the base instead of the base itself
			if (owner.name == "ShieldIconSprite")
			{
				powerupBase = owner.GetComponent<PowerUpShieldHandler>().motherBase;
			}
			else
			{
				powerupBase = owner.GetComponent<Base>();
			}

			//_Single Player_
			//check if powerup is being used by the player side
			//Check If base is not neutral
			if (!GameController.Instance.onlineMode && powerupBase.Team == "Blue" && powerupBase.BaseState != Base.State.Unaligned)
			{
				// Stopping before starting restarts the cannon, so a base that already has one
				// begins it again.
				powerupBase.StopCannon();
				powerupBase.StartCannon();

				if (!freeItem)
				{
					SubtractInventory("cannon", 1, powerUsed);						
				}
				else
				{
					powerUsed.SubtractFreePower();						
				}				
			}

			//_Multiplayer_
			//Check if powerup is being used by the player side
			//Check If base is not neutral
			if (GameController.Instance.onlineMode)
			{
				if (owner.name.Contains(PvpController.Instance.PlayerColor(PvpController.Instance.Player)) || ((powerupBase.Team == PvpController.Instance.PlayerColor(PvpController.Instance.Player))&& powerupBase.BaseState != Base.State.Unaligned))
				{
					powerupBase.StopCannonRPC();
					powerupBase.StartCannonRPC();

					if (!freeItem)
					{
						SubtractInventory("cannon", 1, powerUsed);						
					}
					else
					{
						powerUsed.SubtractFreePower();						
					}				
				}
			}

			PowerUpMessage pum = new PowerUpMessage();
			pum.powerUp = "cannon";
			pum.referredBase = powerupBase;
			pum.team = "Blue";
			EnemyAIControl.Instance.broadcastAIMessage(pum);
		}

		//Shield applies only to Friendly occupied Base
		else if (name.ToLower() == "shield" && Physics2D.OverlapPoint(pos, 1) != null)
		{
			GameObject owner = Physics2D.OverlapPoint(pos, 1).transform.gameObject;

			//there could be 2 raycasts overlapping
			if (owner.name == "SelectBase")
			{
				owner = owner.transform.parent.gameObject;
			}

			Base powerupBase;

			//Raycast sometime picks up the icon sprite on the base instead of the base itself
			if (owner.name == "ShieldIconSprite")
			{
				powerupBase = owner.GetComponent<PowerUpShieldHandler>().motherBase;
			}
			else
			{
				powerupBase = owner.GetComponent<Base>();
			}

			//_Single Player_
			//check if powerup is being used by the player side
			//Check If base is not neutral
			if (!GameController.Instance.onlineMode && powerupBase.Team == "Blue" && powerupBase.BaseState != Base.State.Unaligned)
			{
				// Shield has only this offline branch. Online, nothing is applied or spent,
				// although the AI message below is still broadcast.
				powerupBase.StartShield();

				if (!freeItem)
				{
					SubtractInventory("shield", 1, powerUsed);						
				}
				else
				{
					powerUsed.SubtractFreePower();						
				}				
			}

			PowerUpMessage pum = new PowerUpMessage();
			pum.powerUp = "shield";
			pum.referredBase = powerupBase;
			pum.team = "Blue";
			EnemyAIControl.Instance.broadcastAIMessage(pum);
		}

		//Laser applies only to Friendly occupied Base
		else if (name.ToLower() == "laser")
		{
			// Unlike the other inline powers, laser tests for a hit inside its branch. A drop on
			// empty space therefore still takes this branch, and nothing is spent and no message
			// is sent.
			if (Physics2D.OverlapPoint(pos, 1) != null)
			{
				GameObject owner = Physics2D.OverlapPoint(pos, 1).transform.gameObject;

				//there could be 2 raycasts overlapping
				if (owner.name == "SelectBase")
				{
					owner = owner.transform.parent.gameObject;
				}

				Base powerupBase;

				//Raycast sometime picks up the icon sprite on the base instead of the base itself
				if (owner.name == "ShieldIconSprite")
				{
					powerupBase = owner.GetComponent<PowerUpShieldHandler>().motherBase;
				}
				else
				{
					powerupBase = owner.GetComponent<Base>();
				}

				//_Single Player_
				//check if powerup is being used by the player side
				//Check If base is not neutral
				if (!GameController.Instance.onlineMode && powerupBase.Team == "Blue" && powerupBase.BaseState != Base.State.Unaligned)
				{
					// Any cannon on the base is stopped before the laser starts.
					powerupBase.StopCannon();
					powerupBase.StartLaser();

					if (!freeItem)
					{
						SubtractInventory("laser", 1, powerUsed);						
					}
					else
					{
						powerUsed.SubtractFreePower();						
					}				
				}

				//_Multiplayer_
				//Check if powerup is being used by the player side
				//Check If base is not neutral
				if (GameController.Instance.onlineMode)
				{
					if (owner.name.Contains(PvpController.Instance.PlayerColor(PvpController.Instance.Player)) || ((powerupBase.Team == PvpController.Instance.PlayerColor(PvpController.Instance.Player))&& powerupBase.BaseState != Base.State.Unaligned))
					{
						// Online, a base whose defenseType is Cannon rejects the laser, and no
						// charge is spent.
						if(powerupBase.defenseType != Base.DefenseType.Cannon)
						{
						powerupBase.StopCannonRPC();
						powerupBase.StartLaserRPC();

						if (!freeItem)
						{
							SubtractInventory("laser", 1, powerUsed);						
						}
						else
						{
							powerUsed.SubtractFreePower();						
						}				
					}
				}
				}

				// For laser the AI message is broadcast only when a collider was hit.
				PowerUpMessage pum = new PowerUpMessage();
				pum.powerUp = "laser";
				pum.referredBase = powerupBase;
				pum.team = "Blue";
				EnemyAIControl.Instance.broadcastAIMessage(pum);
			}
		}
        // Generic power up handler
		else if (powerUsed.unifiedDeployment)
		{
			Base targetBase = CheckWhatBasePowerupHit(pos);
			bool validBase = targetBase != null;
			bool friendlyBase = false;
			bool enemyBase = false;
			if (validBase)
			{
				friendlyBase = targetBase.Team == GameController.Instance.GetPlayerTeam;
				enemyBase = (targetBase.Team != GameController.Instance.GetPlayerTeam) && targetBase.currentBaseState != Base.State.Unaligned;
			}
		
			bool acceptableBase = false;

			if (powerUsed.appliesTo == DragAndDropPowerup.AppliesTo.AnyThing)
			{
				acceptableBase = true;
			}

			if (powerUsed.appliesTo == DragAndDropPowerup.AppliesTo.FriendlyBases)
			{
				if (validBase && friendlyBase)
				{
					acceptableBase = true;
				}			
			}

			if (powerUsed.appliesTo == DragAndDropPowerup.AppliesTo.EnemyBases)
			{
				if (validBase && enemyBase)
				{
					acceptableBase = true;
				}
			}
				
			// Powers with any other appliesTo value, such as Unspecified, never pass this check.
			if (acceptableBase)
			{
				OnPowerupUsed(name, pos, itemPos, freeItem, powerUsed, targetBase);
			}
		}
	}

	/// <summary>
	/// LevelSelector.newPowerupUnlockedThisLevel is reset first, so after the call it reports only
	/// unlocks made by this call. Each unlock happens once, because its flag is tested. If several
	/// unlock strings equal the same level file name, all of those powers unlock together.
	/// </summary>
	public void CheckUnlock()
	{
		LevelSelector.newPowerupUnlockedThisLevel = false;	
	
		if(GameController.Instance.currentLevel.levelFileName == Instance.unlockReinforce && !Instance.reinforcementsOn)
		{
			Instance.reinforcementsOn = true;
			GameController.Instance.reinforceUnlockEndGame.SetActive(true);
			GameController.Instance.reinforceUnlockEndGame.transform.localScale = new Vector3(1f,1f,1f);	
			LevelSelector.newPowerupUnlockedThisLevel = true;
			// The firstpower key is written only the first time any power unlocks; later unlocks
			// leave it as it is.
			if(!PlayerPrefs.HasKey("firstpower"))
			{
				PlayerPrefs.SetInt("firstpower",1);
			}
		}

		if(GameController.Instance.currentLevel.levelFileName == Instance.unlockShield && !Instance.shieldOn)			
		{
			Instance.shieldOn = true;
			GameController.Instance.shieldUnlockEndGame.SetActive(true);
			GameController.Instance.shieldUnlockEndGame.transform.localScale = new Vector3(1f,1f,1f);
			LevelSelector.newPowerupUnlockedThisLevel = true;
			if(!PlayerPrefs.HasKey("firstpower"))
			{
				PlayerPrefs.SetInt("firstpower",1);
			}
		}

		if(GameController.Instance.currentLevel.levelFileName == Instance.unlockBerserk && !Instance.berserkOn)
		{
			Instance.berserkOn = true;
			GameController.Instance.berserkUnlockEndGame.SetActive(true);
			GameController.Instance.berserkUnlockEndGame.transform.localScale = new Vector3(1f,1f,1f);
			LevelSelector.newPowerupUnlockedThisLevel = true;
			if(!PlayerPrefs.HasKey("firstpower"))
			{
				PlayerPrefs.SetInt("firstpower",1);
			}
		}

		if(GameController.Instance.currentLevel.levelFileName == Instance.unlockLaser && !Instance.laserOn)
		{
			Instance.laserOn = true;
			GameController.Instance.laserUnlockEndGame.SetActive(true);
			GameController.Instance.laserUnlockEndGame.transform.localScale = new Vector3(1f,1f,1f);
			LevelSelector.newPowerupUnlockedThisLevel = true;
			if(!PlayerPrefs.HasKey("firstpower"))
			{
				PlayerPrefs.SetInt("firstpower",1);
			}
		}

		if(GameController.Instance.currentLevel.levelFileName == Instance.unlockCannon && !Instance.cannonOn)
		{
			Instance.cannonOn = true;
			GameController.Instance.cannonUnlockEndGame.SetActive(true);
			GameController.Instance.cannonUnlockEndGame.transform.localScale = new Vector3(1f,1f,1f);
			LevelSelector.newPowerupUnlockedThisLevel = true;
			if(!PlayerPrefs.HasKey("firstpower"))
			{
				PlayerPrefs.SetInt("firstpower",1);
			}
		}
		// powerset is stored as 1 whenever this call unlocked at least one power.
		if(LevelSelector.newPowerupUnlockedThisLevel)
		{
			PlayerPrefs.SetInt("powerset",1);
		}
		// changePowerOn is only switched on here; no end-game object is shown for it.
		if(GameController.Instance.currentLevel.levelFileName == instance.changePowerUnlock && !Instance.changePowerOn)
		{
			Instance.changePowerOn = true;
		}

		// The slot grid is rebuilt after the flags change, so equipped slots reflect the new
		// unlocks.
		Instance.UpdateSlotGridFromPlayerPrefs();		

		//Show the powerup info bar only when user has unlocked at least 1 powerup
		if(Instance.laserOn || Instance.reinforcementsOn || Instance.shieldOn || Instance.cannonOn || Instance.berserkOn)
		{
			GameController.Instance.powersInfoBarDisplay.gameObject.SetActive(true);
			IngamePowersFeed.StaticInstance.gameObject.SetActive(true);
		}
	}

	public void PlaySoundEffect(SoundEffect snd)
	{
		// The clip's own relative volume is multiplied by the global effects level; for example,
		// 0.5 × 0.8 gives 0.4. It plays on this object's AudioSource.
		audio.PlayOneShot(snd.audioClip, snd.relativeVolume * AudioPlayback.sndFxLevel);
	}

	public void PlaySoundEffect(string tag)
	{
		// Plays the sound looked up by tag at the global effects level, with no per-clip scaling.
		audio.PlayOneShot(SoundProviderScriptCustom.GetSound(tag), AudioPlayback.sndFxLevel);
	}

	public void PlayPowerupLoop(DragAndDropPowerup powerup) 
	{
		// Each call creates a separate looping AudioSource at the main camera's position, parented
		// to it, and keeps no reference to it. Its volume is the clip's relative volume times the
		// effects level.
		GameObject lpSound = new GameObject();
		lpSound.name = "Active Powerup Soundsource";
		lpSound.AddComponent<PowerupSoundsourceTerminate>();
		lpSound.AddComponent<AudioSource>();
		lpSound.audio.loop = true;
		lpSound.transform.parent = Camera.main.transform;
		lpSound.transform.localPosition = new Vector3(0,0,0);
		lpSound.audio.volume = powerup.soundLoopWhenActive.relativeVolume * AudioPlayback.sndFxLevel;
		lpSound.audio.clip = powerup.soundLoopWhenActive.audioClip;
		lpSound.audio.Play();
	}

	/// <summary>
	/// Shows the "one power only" notice at position, restarting both tweens so repeated calls
	/// replay them.
	/// </summary>
	public void OnlyOnePower(Vector3 position)
	{
		onePowerOnly.transform.position = position;
		onePowerOnly.SetActive(true);
		onePowerAlpTween.ResetToBeginning();
		onePowerAlpTween.PlayForward();
		onePowerPosTween.ResetToBeginning();
		onePowerPosTween.PlayForward();
	}

	public void UpdateSlotGridFromPlayerPrefs()
	{
        // Runs in two passes: each child of transformPowers checks its own pre-power state by
        // name, and then saved slots are equipped.
        Debug.Log("* Updates the previously session powerups:: This should happen only in the beginning of the project!");

		foreach (Transform child in transformPowers)
		{
			DragAndDropPowerup newPowerUnlock = child.GetComponent<DragAndDropPowerup>();
			if(newPowerUnlock != null)
			{
				newPowerUnlock.CheckPrePowerUp(child.name);
			}
		}

		// The slot key is POWERUP_SLOT joined with the slot index, and its value is a child index
		// under powersTransform. A negative value marks an empty slot and is skipped; a stored
		// index past the last child makes GetChild fail.
		for (int i = 0; i < itemSlot2.Length; i++) 
		{
			if(PlayerPrefs.HasKey(PlayerPrefsKeys.POWERUP_SLOT + i))
			{
				int powerIndex = PlayerPrefs.GetInt(PlayerPrefsKeys.POWERUP_SLOT + i);
				
				if(powerIndex >= 0)
				{
					itemSlot2[i].GetComponent<DragAndDropPowerup>().EquipSlot(powersTransform.transform.GetChild(powerIndex).GetComponent<DragAndDropPowerup>(), false);
				
				}
			}
		}
	}

	/// <summary>
	/// Effects are removed only after the loop, because changing a List while foreach walks it
	/// throws InvalidOperationException. Clearing the list afterwards keeps the same removals from
	/// being repeated.
	/// </summary>
	void Update()
	{
		//instead of an update on each powerup, I keep a list of active powerups here.
		foreach(DeployablePowerup effect in activeEffects)
		{
			effect.Run(Time.deltaTime);
		}
		
		foreach(DeployablePowerup doneeffect in effectsDoneThisFrame)
		{
			activeEffects.Remove(doneeffect);
		}
		
		effectsDoneThisFrame.Clear();
	}

	/// <summary>
	/// Reinforcements, berserker, laser and cannon map to FriendlyBases; every other name, shield
	/// included, gets Unspecified. The initial AnyThing is always overwritten before the return.
	/// </summary>
	public DragAndDropPowerup.AppliesTo InterpretPower(string powerup)
	{
		DragAndDropPowerup.AppliesTo appliesTo = DragAndDropPowerup.AppliesTo.AnyThing;
		string name = powerup.Replace(" ", string.Empty);

		if (name.ToLower() == DragAndDropPowerup.PowerupEnum.reinforcements.ToString())
		{
			appliesTo = DragAndDropPowerup.AppliesTo.FriendlyBases;
		}
		else if (name.ToLower() == DragAndDropPowerup.PowerupEnum.berserker.ToString())
		{
			appliesTo = DragAndDropPowerup.AppliesTo.FriendlyBases;
		}
		else if (name.ToLower() == "laser")
		{
			appliesTo = DragAndDropPowerup.AppliesTo.FriendlyBases;
		}
		else if (name.ToLower() == "cannon")
		{
			appliesTo = DragAndDropPowerup.AppliesTo.FriendlyBases;
		}
		else
		{
			appliesTo = DragAndDropPowerup.AppliesTo.Unspecified;
		}
		return appliesTo;
	}

	/// <summary>
	/// The checks are separate ifs, and at most one can match. Any unlisted name, shield included,
	/// returns 0.
	/// </summary>
	public int PowerPurchaseAmt(string powerup)
	{
		int amt = 0;

		string name = powerup.Replace(" ", string.Empty);
	
		if(name.ToLower() == DragAndDropPowerup.PowerupEnum.reinforcements.ToString())
		{
			amt = purchaseAmt[0];
		}
		if(name.ToLower() == DragAndDropPowerup.PowerupEnum.berserker.ToString())
		{
			amt = purchaseAmt[3];
		}
		if(name.ToLower() == "cannon")
		{
			amt = purchaseAmt[4];
		}
		if(name.ToLower() == "laser")
		{
			amt = purchaseAmt[8];
		}
		return amt;
	}

	/// <summary>
	/// baseLevel counts from 1, so level 2 cannon reads cannonRange[1]. Level 0, or a name other
	/// than cannon or laser in any case, returns 0. Spaces are not stripped here.
	/// </summary>
	public float GetGunRange(string power, int baseLevel)
	{
		float newRange = 0f;
		
		if (baseLevel != 0)
		{	
			if(power.ToLower() == "cannon")
			{
				newRange = GameController.Instance.cannonRange[baseLevel-1];
			}
			if(power.ToLower() == "laser")
			{
				newRange = GameController.Instance.laserRange[baseLevel-1];
			}
		}
		
		return newRange;
	}

	/// <summary>
	/// Returns null when nothing is hit or the hit object has no Base component. Unlike UseItem, it
	/// does not map a hit on the shield icon to its base.
	/// </summary>
	public Base CheckWhatBasePowerupHit(Vector3 pos)
	{
		if (Physics2D.OverlapPoint(pos, 1) != null)
		{
			GameObject powerUpTarget = Physics2D.OverlapPoint(pos, 1).transform.gameObject;

			//there could be 2 raycasts overlapping
			if (powerUpTarget.name == "SelectBase")
			{
				powerUpTarget = powerUpTarget.transform.parent.gameObject;
			}

			return powerUpTarget.GetComponent<Base>();
		}

		// No base hit
		return null;
	}

	/// <summary>
	/// The display prefab, when present, is spawned at the drop point, scaled uniformly by size,
	/// and tracked in the static list. The deployer then receives the target base, which may be
	/// null, the point and the spawned object, which is null when there is no prefab. A charge is
	/// spent even when no deployment script is found.
	/// </summary>
	public void OnPowerupUsed(string name, Vector3 pos, Vector3 itemPos, bool freeItem, DragAndDropPowerup powerUsed, Base targetBase)
	{
		GameObject newEffect = null;

		//The "display" prefab for the powerup
		if (powerUsed.prefab != null)
		{
			newEffect = Instantiate(powerUsed.prefab) as GameObject;
			newEffect.transform.position = pos;
			float size = powerUsed.size;
			newEffect.transform.localScale = new Vector3(size,size,size);
			activePowerupPrefabsInScene.Add(newEffect);
		}

		//Sound effect
		if (powerUsed.soundOnActivation != null)
		{
			PlaySoundEffect(powerUsed.soundOnActivation);
		}

		DeployablePowerup deployer = powerUsed.uniqueDeploymentScript;

		if (deployer != null)
		{
			deployer.Deploy(targetBase, pos, newEffect);
		}
		else
		{
			Debug.Log("No IDeployable found on powerup on gameobject " + powerUsed.gameObject);
		}
		
		if (!freeItem)
		{
			SubtractInventory(name, 1, powerUsed);
		}
		else
		{
			powerUsed.SubtractFreePower();
		}
	}

	public void ReturnIconToTrayIfTargetWrong(DragAndDropPowerup power, DragAndDropPowerup traySlot)
	{
		// Every call adds a new ReturnToTray component to the drag sprite. The sprite flies from
		// lastUsedPowerupLocation to the tray slot's world position and is switched back on.
		PlaySoundEffect(soundOnTargetInapplicable);

		ReturnToTray returnBehaviour = power.dragSprite.gameObject.AddComponent<ReturnToTray>();
		returnBehaviour.from = lastUsedPowerupLocation;
		returnBehaviour.to = traySlot.transform.position;
		power.dragSprite.SetActive(true);
	}

	public void ClearDescriptionBox()
	{
		// Blanks the info window. The play-to-unlock object is shown only when none of the five
		// powers is unlocked; the flags are read through the static instance rather than through
		// this object.
		infoWindowIcon.enabled = false;
		infoWindowName.text = string.Empty;
		infoWindowInventoryAMT.text = string.Empty;
		infoWindowLock.enabled = false;
		infoWindowDescription.text = string.Empty;

		PowerupInventory inventory = PowerupInventory.instance;

		bool active = inventory.reinforcementsOn
			|| inventory.berserkOn
			|| inventory.laserOn
			|| inventory.cannonOn
			|| inventory.shieldOn;

		GameController.Instance.playToUnlock.SetActive(!active);
	}
}
