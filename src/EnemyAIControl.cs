/*
 * Drives the computer-controlled teams from a scene-wide singleton. It keeps per-colour power
 * charges, refreshes every base's neighbour reports and unit tallies, passes units and messages to
 * child AIPlayer objects, and scores bases as attack targets. StartAI launches AITick, which waits
 * five seconds and then repeatedly calls AssignNeighbors(false), assignUnits and each player's
 * tick before waiting routineThinkSpeed seconds. AssignNeighbors(true) must run once beforehand so
 * each base has a neighbour list and a reports array to refill. CheckStrategy stores its chosen
 * report in the base's targetNeighbor and an attack size in toSend, and TakeAction reads both, so
 * a check must come before its action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

/// <summary>
/// EnemyAIControl handles AI for multiple players. Individual players are handled by 
/// the AIPlayer object. Attach EnemyAIControl to the same object to which GameController is attached

/// </summary>
public class EnemyAIControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake. The static ResetPowerupTimer and outside callers reach this component
    /// only through it, so it is null until Awake has run, and it points at the most recently
    /// awakened instance if several exist.
    /// </summary>
    public static EnemyAIControl Instance;
	[SerializeField]
	private UILabel debugTextLabel;
	private string debugTextParser = string.Empty;
    public Queue<string> debugText = new Queue<string>();
	/// <summary>
	/// Remaining charges of each power for each AI colour. CheckAIPower reads them and
	/// SubtractAIPower decrements them. TakeAction fires a power only when its count for the base's
	/// team is above zero. They are public but hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public int redLaser, redCannon, redBerserker, redReinforcements, redShield,
		greenLaser, greenCannon, greenBerserker, greenReinforcements, greenShield,
		orangeLaser, orangeCannon, orangeBerserker, orangeReinforcements, orangeShield;
    /// <summary>
    /// Attack size set by whichever Attack branch of CheckStrategy last succeeded, and read by
    /// TakeAction's Attack case. It is one shared value for all bases, so TakeAction for a base
    /// must follow that base's own successful check, or it sends a size computed for another
    /// target.
    /// </summary>
    private int toSend;
    public bool usingDebug;
    /// <summary>
    /// Seconds added each frame in Update while a game is running, and reset to zero whenever
    /// TakeAction performs a Capture. Once it reaches maximumAttackDelay, several Attack branches
    /// in CheckStrategy skip the test they would otherwise apply.
    /// </summary>
    public float attackDelayCounter = 0;
    /// <summary>
    /// Threshold in seconds compared against attackDelayCounter. With the default of 10, a team
    /// that has gone ten seconds without a Capture action may attack in those branches without
    /// their usual check.
    /// </summary>
    public float maximumAttackDelay = 10f;
    /// <summary>
    /// Seconds between AITick passes and between AIRoutine waits. CheckStrategy also adds it to a
    /// strategy's Timer on each delayed call, so Delay is measured in the same units. addAIPLayer
    /// copies it into each new player's tickTime only at creation.
    /// </summary>
    [SerializeField]
    public float routineThinkSpeed = 1;
    /// <summary>
    /// Measures time since an AI power was last spent. SubtractAIPower, ResetPowerupTimer and
    /// StartAIRoutine restart it from zero, and StopAIRoutine pauses it.
    /// </summary>
    private Stopwatch powerupTimer = new Stopwatch();
    /// <summary>
    /// Copy of the stopwatch in seconds, refreshed by Update only while a game is in progress.
    /// </summary>
    public float powerupTimerValue = 0;
    /// <summary>
    /// Seconds since the last power, or 0 whenever the stopwatch is stopped, so after StopAIRoutine
    /// every "more than 60 seconds" test in CheckStrategy is false. For example, 61500 elapsed
    /// milliseconds gives 61.5.
    /// </summary>
    public float timeSinceAILastPlayedPower => powerupTimer.IsRunning ? powerupTimer.ElapsedMilliseconds / 1000f : 0;
	/// <summary>
	/// Filled in Awake with one default AIPersonality for each of the keys "Red", "Green" and
	/// "Orange"; the keys are case-sensitive.
	/// </summary>
	public Dictionary<string, AIPersonality> personalities = new Dictionary<string, AIPersonality>();
    /// <summary>
    /// Instantiated by addAIPLayer for each team. Its root must carry an AIPlayer component,
    /// because addAIPLayer uses the result of GetComponent immediately.
    /// </summary>
    public GameObject playerPrefab;
    /// <summary>
    /// Ordered list of AI players, walked by Update, AITick and the message methods. A team can
    /// appear more than once if addAIPLayer is called twice for it.
    /// </summary>
    List<AIPlayer> players;
    /// <summary>
    /// Team-keyed lookup used by assignUnits. addAIPLayer, deactivateAIPlayer and stopAI keep it in
    /// step with players, but a repeated team keeps only its latest player here.
    /// </summary>
    Dictionary<string, AIPlayer> playerDict;

    /// <summary>
    /// Static entry point for restarting the power stopwatch from other classes. Any exception,
    /// such as a null Instance before Awake, is logged instead of thrown, so callers never see the
    /// failure.
    /// </summary>
    public static void ResetPowerupTimer() {
        try {
            Instance.powerupTimer.Reset();
            Instance.powerupTimer.Start();
        }
        catch(Exception e) {
            UnityEngine.Debug.LogError(e.ToString());
        }
    }
    /// <summary>
    /// Builds the player collections and the personality table during Awake, so other components
    /// can use Instance from their own Start.
    /// </summary>
    void Awake()
    {
        Instance = this;
        players = new List<AIPlayer>();
        playerDict = new Dictionary<string, AIPlayer>();
		personalities.Add("Red", new AIPersonality());
		personalities.Add("Green", new AIPersonality());
		personalities.Add("Orange", new AIPersonality());
    }

    /// <summary>
    /// Does nothing unless GameController reports a game in progress, so the attack-delay counter
    /// and the player reports freeze between games.
    /// </summary>
    void Update() {
        if(GameController.Instance.gameInProgress) {
            powerupTimerValue = powerupTimer.ElapsedMilliseconds / 1000f;
            attackDelayCounter += Time.deltaTime;
            // Each player is handed this frame's delta time through updateReports, in list order.
            for(int i = 0; i < players.Count; i++) {
                AIPlayer player = players[i];
                player.updateReports(Time.deltaTime);
            }
            
        }
    }

    /// <summary>
    /// Scores a base for AssignNeighbors' choice of highestPointBase: its maximum level, plus its
    /// current level when it belongs to a team, plus one for any defence. Example: maxLevel 3,
    /// owned at level 2 with a laser, gives 3 + 2 + 1 = 6; the same base unaligned and undefended
    /// gives 3.
    /// </summary>
    public int BaseValue(Base targetScan)
    {
        int tValue = 0;
        tValue += targetScan.maxLevel;
        if (targetScan.currentBaseState != Base.State.Unaligned)
        {
            tValue += targetScan.baseLevel;
        }
        if (targetScan.defenseType != Base.DefenseType.None)
        {
            tValue++;
        }
        return tValue;
    }

    /// <summary>
    /// Counts every base in normalBases whose BaseColor matches, including example itself and
    /// regardless of its state, so true means at least one other base shares the colour.
    /// CheckStrategy uses it so that pointPriority blocks off-priority targets only when the team
    /// has a second base.
    /// </summary>
    public bool DoesAIHaveAtLeastTwoBases(Base example)
    {
        string color = example.BaseColor;
        // Builds a list only to read its Count; the result is the number of matching bases.
        int count = (from b in GameController.Instance.normalBases
                     where b.BaseColor == color
                     select b).ToList().Count;
        return count > 1;
    }
    /// <summary>
    /// Sums the levels, not the number, of idle units on the base's team within DetectionSize.
    /// Example: idle units of level 1, 1 and 2 in range, plus a moving level 3 unit, give 4. Unlike
    /// GetCloseUnits, it does not skip null entries.
    /// </summary>
    public int GetCloseSameUnits(Base targetScan)
    {
        int count = 0;
        foreach(BasicUnit unit in GameController.Instance.allCurrentUnits)
        {
            // Only idle units count, so units that are already moving or fighting are left out of
            // the total.
            if (unit.Team == targetScan.Team && Vector3.Distance(unit.transform.position, targetScan.transform.position) <= GameController.Instance.DetectionSize && unit.currentState == BasicUnit.State.Idle)
            {
                count += unit.Level;
            }
        }
        return count;
    }
    /// <summary>
    /// Returns a new list of every non-null unit of the base's team within DetectionSize, whatever
    /// its state. Callers filter it further by target, power or team.
    /// </summary>
    public List<BasicUnit> GetCloseUnits(Base targetScan)
    {
        List<BasicUnit> foundUnits = new List<BasicUnit>();
        foreach (BasicUnit unit in GameController.Instance.allCurrentUnits)
        {
            if (unit != null && unit.Team == targetScan.Team && Vector3.Distance(unit.transform.position, targetScan.transform.position) <= GameController.Instance.DetectionSize)
            {
                foundUnits.Add(unit);
            }
        }
        return foundUnits;
    }
    /// <summary>
    /// Counterpart of GetCloseUnits for units whose team differs from the base's team, which
    /// includes units of every other side. It uses an indexed loop over the same allCurrentUnits
    /// list.
    /// </summary>
    public List<BasicUnit> getCloseEnemyUnits(Base targetScan)
    {
        List<BasicUnit> foundUnits = new List<BasicUnit>();
        for (int i = 0; i < GameController.Instance.allCurrentUnits.Count; i++)
        {
            BasicUnit unit = GameController.Instance.allCurrentUnits[i];
            if (unit != null && unit.Team != targetScan.Team && Vector3.Distance(unit.transform.position, targetScan.transform.position) <= GameController.Instance.DetectionSize)
            {
                foundUnits.Add(unit);
            }
        }
        return foundUnits;
    }
    /// <summary>
    /// Restarts the power stopwatch first, so even an unknown colour resets the "time since last
    /// power" clock, and then decrements the matching counter. The colour match ignores case, and a
    /// PowerType with no counter here changes nothing. TakeAction calls it only after CheckAIPower
    /// has returned a positive count for the same power.
    /// </summary>
    void SubtractAIPower(string baseColor, AIPowers.PowerType power) {
        powerupTimer.Reset();
        powerupTimer.Start();
		switch(baseColor.ToLower()) {
			case "red":
				if(power == AIPowers.PowerType.berserker) {
                    redBerserker--;
				}
				if(power == AIPowers.PowerType.laser) {
                    redLaser--;
                }
				if(power == AIPowers.PowerType.cannon) {
                    redCannon--;
				}
				if(power == AIPowers.PowerType.reinforcements) {
                    redReinforcements--;
				}
				if(power == AIPowers.PowerType.shield) {
                    redShield--;
				}
				break;
			case "green":
				if(power == AIPowers.PowerType.berserker) {
                    greenBerserker--;
				}
				if(power == AIPowers.PowerType.laser) {
                    greenLaser--;
                }
				if(power == AIPowers.PowerType.cannon) {
                    greenCannon--;
				}
				if(power == AIPowers.PowerType.reinforcements) {
                    greenReinforcements--;
				}
				if(power == AIPowers.PowerType.shield) {
                    greenShield--;
				}
				break;
			case "orange":
				if(power == AIPowers.PowerType.berserker) {
                    orangeBerserker--;
				}
				if(power == AIPowers.PowerType.laser) {
                    orangeLaser--;
                }
				if(power == AIPowers.PowerType.cannon) {
                    orangeCannon--;
				}
				if(power == AIPowers.PowerType.reinforcements) {
                    orangeReinforcements--;
				}
				if(power == AIPowers.PowerType.shield) {
                    orangeShield--;
				}
				break;
			default:
				break;
		}
	}
    /// <summary>
    /// Returns the charge count for a colour and power, matching the colour without regard to case.
    /// Unknown colours, and power types that have no counter, return 0, which TakeAction treats as
    /// having no charge.
    /// </summary>
    public int CheckAIPower(string baseColor, AIPowers.PowerType power) {
        int retValue = 0;
        switch(baseColor.ToLower()) {
            case "red":
				if(power == AIPowers.PowerType.berserker) {
                    retValue = redBerserker;
				}
				if(power == AIPowers.PowerType.laser) {
                    retValue = redLaser;
                }
				if(power == AIPowers.PowerType.cannon) {
                    retValue = redCannon;
				}
				if(power == AIPowers.PowerType.reinforcements) {
                    retValue = redReinforcements;
				}
				if(power == AIPowers.PowerType.shield) {
                    retValue = redShield;
				}
                break;
            case "green":
				if(power == AIPowers.PowerType.berserker) {
                    retValue = greenBerserker;
				}
				if(power == AIPowers.PowerType.laser) {
                    retValue = greenLaser;
                }
				if(power == AIPowers.PowerType.cannon) {
                    retValue = greenCannon;
				}
				if(power == AIPowers.PowerType.reinforcements) {
                    retValue = greenReinforcements;
				}
				if(power == AIPowers.PowerType.shield) {
                    retValue = greenShield;
				}
                break;
            case "orange":
				if(power == AIPowers.PowerType.berserker) {
                    retValue = orangeBerserker;
				}
				if(power == AIPowers.PowerType.laser) {
                    retValue = orangeLaser;
                }
				if(power == AIPowers.PowerType.cannon) {
                    retValue = orangeCannon;
				}
				if(power == AIPowers.PowerType.reinforcements) {
                    retValue = orangeReinforcements;
				}
				if(power == AIPowers.PowerType.shield) {
                    retValue = orangeShield;
				}
                break;
            default:
                retValue = 0;
                break;
        }
        return retValue;
    }
	/// <summary>
	/// Refreshes the per-base data that the strategy checks read. With levelStarting true, it first
	/// builds each base's neighbour list and sizes its reports array; with false, it reuses both.
	/// Then, for every base, it may send a help request to that base's AI player, tallies nearby
	/// friendly and enemy unit levels, and rebuilds each neighbour report, adding neighbour unit
	/// counts into the base's local friendly or enemy totals.
	/// </summary>
	public void AssignNeighbors(bool levelStarting)
	{
        foreach(Base b in GameController.Instance.NormalBases)
		{
			if(levelStarting) { //Determine bases within range on level start
                foreach(Base b2 in GameController.Instance.NormalBases) {
					float distance = Vector3.Distance(b.transform.position, b2.transform.position);
					// The list is only ever appended to, so it is expected to be empty when
					// levelStarting is true. A base is at distance 0 from itself, so every base
					// ends up in its own neighbour list; this is why CheckStrategy searches
					// neighbors for usingBase to find its own report.
					if(distance <= GameController.Instance.NeighborDistance) {
						b.neighbors.Add(b2);
					}
				}
				// One report slot per neighbour, so reports[z] describes neighbors[z]. Later calls
				// with false refill this array in place.
				b.reports = new Base.NeighborReport[b.neighbors.Count];
			}
			//HANDLE HEAL & GROW FLAG
			if(b.Team != GameController.Instance.GetPlayerTeam && b.BaseState != Base.State.Unaligned && b.baseHealth < b.MaxHealth) {
				// Only aligned bases not on the player's team, and below full health, get here.
				// The tests run in order and a later match overwrites an earlier one, so the
				// requiredForGrow deficit wins whenever health is below it. Example: a level 1
				// base with requiredForGrow 10 and baseHealth 4 gets threatLevel 6, which is
				// truncated to an int and sent only to its own team's player as a heal-or-grow
				// request.
				float threatLevel = 0;
				if(b.baseLevel == 1 && b.baseHealth > b.growToLevel1 && b.baseHealth < b.growToLevel2 && b.baseLevel < b.maxLevel)
				{
					threatLevel = b.growToLevel2 - b.baseHealth;
				}
				if(b.baseLevel == 2 && b.baseHealth > b.growToLevel2 && b.baseHealth < b.growToLevel3 && b.baseLevel < b.maxLevel)
				{
					threatLevel = b.growToLevel3 - b.baseHealth;
				}
				if(b.baseHealth < b.requiredForGrow && b.baseLevel < b.maxLevel)
				{
					threatLevel = b.requiredForGrow - b.baseHealth;
				}
				if(threatLevel > 0) {
					HelpMessage mHeal = new HelpMessage();
					mHeal.referredBase = b;
					mHeal.threatLevel  = (int) threatLevel;
					mHeal.healGrow = true;
					sendAIMessage(b.Team, mHeal);
				}
			}
			//Determine local friendly & enemy units
			int localFriendlyUnits = 0;
			// GetCloseUnits already keeps only units of the base's Team. This loop also requires
			// the unit's Team to equal BaseColor, sums the levels of those units, and marks each
			// one as near a base.
			List<BasicUnit> currentUnits = GetCloseUnits(b);
			for(int j = 0; j < currentUnits.Count; j++)
			{
				if(currentUnits[j] != null && currentUnits[j].Team == b.BaseColor) {
					localFriendlyUnits += currentUnits[j].Level;
					currentUnits[j].nearBase = true;
				}
			}
			// Enemy strength is likewise a sum of levels, not a head count.
			int nearbyEnemyUnits = 0;
			List<BasicUnit> currentEnemyUnits = getCloseEnemyUnits(b);
			for(int j = 0; j < currentEnemyUnits.Count; j++)
			{
				if(currentEnemyUnits[j] != null && currentEnemyUnits[j].Team != b.BaseColor) {
					nearbyEnemyUnits += currentEnemyUnits[j].Level;
				}
			}
			// localFriendlyUnits starts as this base's own nearby levels and grows below by each
			// same-team neighbour's UnitCount. localEnemyUnits is zeroed and grows by each other
			// neighbour's UnitCount. highestNeighbor is zeroed and then raised to the largest of
			// those counts.
			b.localFriendlyUnits = localFriendlyUnits;
			b.myUnitCount        = localFriendlyUnits; //This base's unit count
			b.myUnits			 = currentUnits;	   //The units that are in this base, used by the actual AI
			b.nearEnemyCount     = nearbyEnemyUnits;
			b.localEnemyUnits    = 0;
			b.highestNeighbor    = 0;
			// With no neighbours, highestPointBase keeps whatever it held from the previous pass.
			if (b.neighbors.Count > 0)
			{
				b.highestPointBase = b.neighbors[0];  //Used to calculate which base has the highest point value
			}
			//Determine reports for every individual neighbor
			try {
				// Reports copy the neighbours' localEnemyUnits and localFriendlyUnits. Neighbours
				// earlier in NormalBases have already been refreshed in this pass, while later
				// ones still hold last pass's values. Any NullReferenceException, such as a null
				// reports array or highestPointBase, abandons only the remaining reports of this
				// base, and the outer loop moves on.
				for(int z = 0; z < b.reports.Length; z++)
				{
					b.reports[z] = new Base.NeighborReport();
					b.reports[z].targetsEnemyUnits    = b.neighbors[z].localEnemyUnits;
					b.reports[z].targetsFriendlyUnits = b.neighbors[z].localFriendlyUnits;
					b.reports[z].targetsUnitCount     = b.neighbors[z].UnitCount;
					b.reports[z].targetsHealth        = b.neighbors[z].Health;
					// A neighbour counts as same team only when its Team equals this base's colour
					// and it is not unaligned, so an unaligned neighbour is never treated as
					// friendly.
					b.reports[z].sameTeam             = b.neighbors[z].Team == b.BaseColor && !(b.neighbors[z].BaseState == Base.State.Unaligned); 
					if(b.reports[z].sameTeam == false) {
						b.localEnemyUnits += b.neighbors[z].UnitCount;
						if(b.reports[z].targetsUnitCount > b.highestNeighbor) {
							b.highestNeighbor = b.reports[z].targetsUnitCount;
						}
						// Among neighbours not on this base's team, the one with the highest
						// BaseValue becomes highestPointBase. Ties keep the earlier one, and the
						// comparison starts from neighbors[0] even when that base is friendly.
						if(BaseValue(b.neighbors[z]) > BaseValue(b.highestPointBase)) {
							b.highestPointBase = b.neighbors[z];
						}
					} else {
						b.localFriendlyUnits += b.neighbors[z].UnitCount;
					}
					b.reports[z].reportingTarget      = b.neighbors[z];
				}
			} catch(NullReferenceException) {

			}
		}
	}
    /// <summary>
    /// Runs only in offline mode. It starts AIRoutine by name, so StopCoroutine with the same name
    /// can end it, and it restarts the power stopwatch from zero.
    /// </summary>
    public void StartAIRoutine() {
        if(!GameController.Instance.onlineMode) {
            StartCoroutine("AIRoutine");
            powerupTimer.Reset();
            powerupTimer.Start();
        }
    }

    /// <summary>
    /// Stops AIRoutine, every coroutine on each AI player, and the power stopwatch. Stop pauses
    /// without clearing, so the elapsed time is kept, but timeSinceAILastPlayedPower reports 0
    /// until the stopwatch is restarted.
    /// </summary>
    public void StopAIRoutine() {
        StopCoroutine("AIRoutine");
        foreach(AIPlayer player in players) {
            player.StopAllCoroutines();
        }
        powerupTimer.Stop();
    }
    /// <summary>
    /// After a three-second delay, the loop only waits routineThinkSpeed seconds per iteration
    /// while offline, and ends once onlineMode becomes true.
    /// </summary>
    IEnumerator AIRoutine() {
        yield return new WaitForSeconds(3.0f);
        while(!GameController.Instance.onlineMode) {
            yield return new WaitForSeconds(routineThinkSpeed);
		}
	}
    /// <summary>
    /// Announces the attack through SendMessage to every component on this GameObject that has
    /// AcceptAttackReport, with no error if none does. It then orders free units near origin to
    /// capture target: units on origin's team with no enemy or base target that are not Berserk or
    /// Defender. Levels are summed until the request is met, so the last unit may overshoot. A
    /// request of 5 with units of level 2, 2 and 3 sends all three, 7 levels.
    /// </summary>
    public void SendUnitsToCapture(Base origin, Base target, int unitsToSend)
    {
        int totalUnits = 0;
        EnemyAIPowerupController.AttackReport report = new EnemyAIPowerupController.AttackReport();
        report.attacker = origin;
        report.target = target;
        // The report goes out before any unit is ordered, whether or not an eligible unit is found
        // afterwards.
        gameObject.SendMessage("AcceptAttackReport", report, SendMessageOptions.DontRequireReceiver);
        foreach (BasicUnit unit in GetCloseUnits(origin))
        {
            if (unit.Team == origin.Team && unit.enemyUnitTarget == null && unit.baseTarget == null && unit.power != BasicUnit.Power.Berserk && unit.power != BasicUnit.Power.Defender)
            {
                unit.CaptureBase(target);
                totalUnits += unit.Level;
                // The check comes after the order, so a request of 0 or less still sends the first
                // eligible unit.
                if (unitsToSend - totalUnits <= 0)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Moves nearby units of the base's team that have no enemy target toward a position. It
    /// subtracts each unit's level from the request and stops once the request reaches zero or
    /// below, with the same overshoot as SendUnitsToCapture.
    /// </summary>
    public void SendUnits(Vector3 targetPosition, int unitsToSend, Base baseScript)
    {
        int totalUnits = 0;
        foreach(BasicUnit unit in GetCloseUnits(baseScript))
        {
            // Requires unit.power to be None, a stricter filter than SendUnitsToCapture's, which
            // admits any power except Berserk and Defender; units already heading for a base are
            // not excluded here.
            if(unit != null && unit.Team == baseScript.Team && unit.enemyUnitTarget == null && unit.power == BasicUnit.Power.None) {
                unit.SetMoveTarget(targetPosition);
                unitsToSend -= unit.Level;
                totalUnits += unit.Level;
                if (unitsToSend <= 0)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Sends eligible nearby units to merge into the base. The stop test runs after every non-null
    /// unit, eligible or not, so a request of 0 or less stops at the first non-null unit and merges
    /// it only if it qualifies.
    /// </summary>
    public void MergeUnits(Vector3 basePosition, int unitsToSend, Base baseScript)
    {
        foreach(BasicUnit unit in GetCloseUnits(baseScript))
        {
            if(unit != null) {
                if (unit.Team == baseScript.Team && unit.enemyUnitTarget == null && unit.power != BasicUnit.Power.Berserk && unit.power != BasicUnit.Power.Defender)
                {
                    unit.MergeToBase(basePosition, baseScript);
                    // Only the units that merge count towards the request.
                    unitsToSend -= unit.Level;
                }
                if (unitsToSend <= 0)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Carries out one strategy for a base. Flags are tried in a fixed order and only the first one
    /// set acts: Capture, Grow, HealBase, Reinforce, Attack, then the laser, cannon, berserker and
    /// reinforcements powers, each power only while its team has a charge. Capture, Reinforce and
    /// Attack use origin.targetNeighbor, so CheckStrategy must have chosen it for this base first.
    /// </summary>
    void TakeAction(Strategy tacToApply, Base origin)
    {
        if(tacToApply.Capture) {
            // A Capture restarts the attack-delay clock, which postpones the point where some
            // Attack branches drop their usual test.
            attackDelayCounter = 0;
            // A UnitsToSend of 0 means send everything idle nearby, measured by GetCloseSameUnits'
            // level total.
            if(tacToApply.UnitsToSend == 0) {
                SendUnitsToCapture(origin, origin.targetNeighbor.reportingTarget, GetCloseSameUnits(origin));
            } else {
                SendUnitsToCapture(origin, origin.targetNeighbor.reportingTarget, tacToApply.UnitsToSend);
            }
        }
        else if(tacToApply.Grow) {
            // Grow asks for requiredForGrow levels of merging units, and MergeUnits stops once
            // that many eligible levels have been sent.
            MergeUnits(origin.transform.position, origin.requiredForGrow, origin);
        }
        else if(tacToApply.HealBase) 
        {
            // Heal merges just enough levels to lift health to the threshold for the current
            // level. Example: level 2, growToLevel2 of 20 and baseHealth of 14.5 ask for (int)5.5
            // = 5 levels. Levels other than 1 to 3 do nothing.
            if(origin.baseLevel == 1) {
                MergeUnits(origin.transform.position, (int) (origin.growToLevel1 - origin.baseHealth), origin);
            } else if(origin.baseLevel == 2) {
                MergeUnits(origin.transform.position, (int) (origin.growToLevel2 - origin.baseHealth), origin);
            } else if(origin.baseLevel == 3) {
                MergeUnits(origin.transform.position, (int) (origin.growToLevel3 - origin.baseHealth), origin);
            }
        }
        else if(tacToApply.Reinforce) {
            if(tacToApply.UnitsToSend == 0) {
                SendUnits(origin.targetNeighbor.reportingTarget.gameObject.transform.position, GetCloseSameUnits(origin), origin);
            } else {
                SendUnits(origin.targetNeighbor.reportingTarget.gameObject.transform.position, tacToApply.UnitsToSend, origin);
            }
        }
        else if(tacToApply.Attack) {
            // Attack sends the size that CheckStrategy stored in toSend for the target it chose.
            SendUnitsToCapture(origin, origin.targetNeighbor.reportingTarget, toSend);
        }
        else if (tacToApply.laser && CheckAIPower(origin.Team, AIPowers.PowerType.laser) > 0)
        {
			// Each power first messages the player with the localized team name followed by the
			// localized description, both looked up in the current language's table. It then fires
			// the power and spends one charge.
			GameController.Instance.SendPlayerMessage(LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage][origin.Team] + LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage]["AI_used_laser"], origin.Team);
			origin.StartLaser();
            UnityEngine.Debug.Log("LASER USED!");
            SubtractAIPower(origin.Team, AIPowers.PowerType.laser);
        }
        else if (tacToApply.cannon && CheckAIPower(origin.Team, AIPowers.PowerType.cannon) > 0)
        {
			GameController.Instance.SendPlayerMessage(LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage][origin.Team] + LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage]["AI_used_cannon"], origin.Team);
            origin.StartCannon();
            SubtractAIPower(origin.Team, AIPowers.PowerType.cannon);
        }
        else if (tacToApply.berserker && CheckAIPower(origin.Team, AIPowers.PowerType.berserker) > 0)
        {
			GameController.Instance.SendPlayerMessage(LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage][origin.Team] + LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage]["AI_used_berserker"], origin.Team);
            CheckAIPower(origin.Team, AIPowers.PowerType.berserker);
            // Production is stopped, switched to Berserk and started again under the new mode
            // before the charge is spent.
            origin.StopProductionRoutine();
            origin.productionMode = Base.ProductionMode.Berserk;
            origin.StartProductionRoutine();
            SubtractAIPower(origin.Team, AIPowers.PowerType.berserker);
        }
        else if (tacToApply.reinforcements && CheckAIPower(origin.Team, AIPowers.PowerType.reinforcements) > 0)
        {
			GameController.Instance.SendPlayerMessage(LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage][origin.Team] + LocalizationManager.instance.languages[LocalizationManager.instance.currentLanguage]["AI_used_reinforcements"], origin.Team);
            // Three powerup units are created at the base, each with the same argument 5, before
            // one charge is spent.
            GameController.Instance.CreatePowerupUnit(origin.Team, origin.transform.position, 5);
            GameController.Instance.CreatePowerupUnit(origin.Team, origin.transform.position, 5);
            GameController.Instance.CreatePowerupUnit(origin.Team, origin.transform.position, 5);
            SubtractAIPower(origin.Team, AIPowers.PowerType.reinforcements);
        }
       
    }
    /// <summary>
    /// Decides whether a base should apply the strategy at index toCheck. For targeted strategies
    /// it records the chosen neighbour report in usingBase.targetNeighbor, and for Attack it also
    /// records the size in toSend. It waits out the strategy's Delay, rolls against Chance, then
    /// tests the first flag set (Capture, Grow, HealBase, Reinforce, Attack, then the power flags)
    /// against the tallies from AssignNeighbors. Only failures that reach the final lines reset
    /// Timer; any earlier return leaves it at or past Delay, so the next call skips the wait.
    /// </summary>
    bool CheckStrategy(int toCheck, Base usingBase) 
    {
        Strategy tempStrat = usingBase.Tactics[toCheck];
        // Delay gate: each early call adds routineThinkSpeed and fails. With Delay 3 and
        // routineThinkSpeed 1, calls at Timer 0, 1 and 2 fail, and the fourth call, at Timer 3,
        // goes on.
        if(tempStrat.Timer < tempStrat.Delay) {
            tempStrat.Timer += routineThinkSpeed;
            return false;
        }
        // Random.value lies between 0 and 1, so a Chance of 0.25 passes about one call in four. A
        // failed roll falls through to the Timer reset. The power branches below roll a second
        // time against their own adjusted thresholds.
        if(UnityEngine.Random.value < tempStrat.Chance) { 
            if(tempStrat.Capture == true) {
                // Relational operators bind tighter than ==, so this reads (idle levels >=
                // OwnUnits) == OwnUnitsGreaterThan. With the flag true, the base needs at least
                // OwnUnits idle levels; with it false, it needs fewer. Example: OwnUnits 5 with
                // the flag false passes only for 0 to 4 idle levels.
                if(GetCloseSameUnits(usingBase) >= tempStrat.OwnUnits == tempStrat.OwnUnitsGreaterThan)
                {
                    if(usingBase.reports != null) { //Prevents AI from crashing when they have two bases on game start
                        for(int z = 0; z < usingBase.reports.Length; z++)
                        {
                            // With pointPriority, reaching any neighbour other than
                            // highestPointBase while the team owns two or more bases ends the
                            // whole check with false, without the Timer reset, even if a later
                            // report would qualify.
                            if (tempStrat.bools.pointPriority)
                            {
                                if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                {
                                    if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                    {
                                        return false;
                                    }
                                }
                            }
                            // Capture only targets unaligned bases. With TargetUnits 0, the first
                            // one found is taken. Otherwise, the enemy levels reported near it
                            // minus this base's friendly total must not exceed TargetUnits.
                            // Example: 8 enemy levels against 5 friendly gives 3, which passes for
                            // TargetUnits 4 but not for 2.
                            if (usingBase.reports[z].reportingTarget.currentBaseState == Base.State.Unaligned)
                            {
                                if(tempStrat.TargetUnits == 0 ) {
                                    usingBase.targetNeighbor = usingBase.reports[z];
                                    return true;
                                } else {
                                    if(usingBase.reports[z].targetsEnemyUnits - usingBase.localFriendlyUnits <= tempStrat.TargetUnits) {
                                        usingBase.targetNeighbor = usingBase.reports[z];
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            } else if(tempStrat.Grow == true) {
                // The base is in its own neighbour list, so this selects its own report as
                // targetNeighbor; Grow acts on the base itself.
                for(int z = 0; z < usingBase.neighbors.Count; z++)
                {
                    if(usingBase.neighbors[z] == usingBase) {
                        usingBase.targetNeighbor = usingBase.reports[z];
                    }
                }
                // Grow is allowed only below maxLevel. With bools.self, the OwnUnits test is
                // skipped. In either case, moreThenHighestNeighbor requires more unit levels than
                // the strongest enemy neighbour; otherwise (localEnemyUnits > NeighborUnits) must
                // equal NeighborUnitsGreaterThan.
                if (usingBase.baseLevel < usingBase.maxLevel) {
                    if(tempStrat.bools.self == true) {
                        if(tempStrat.bools.moreThenHighestNeighbor == true) {
                            if(usingBase.myUnitCount > usingBase.highestNeighbor) {
                                return true;
                            }
                        } else if (usingBase.localEnemyUnits > tempStrat.NeighborUnits == tempStrat.NeighborUnitsGreaterThan) {
                            return true;
                        }
                    } else {
                        // Non-self variant: the same tests, but only after the OwnUnits test, read
                        // as (myUnitCount >= OwnUnits) == OwnUnitsGreaterThan.
                        if(usingBase.myUnitCount >= tempStrat.OwnUnits == tempStrat.OwnUnitsGreaterThan) {
                            if (tempStrat.bools.moreThenHighestNeighbor == true)
                            {
                                if (usingBase.myUnitCount > usingBase.highestNeighbor)
                                {
                                    return true;
                                }
                            }
                            else if (usingBase.localEnemyUnits > tempStrat.NeighborUnits == tempStrat.NeighborUnitsGreaterThan)
                            {
                                return true;
                            }
                        }
                    }
                }
            } else if(tempStrat.HealBase == true) {
                // Points targetNeighbor at the base's own report and sets its reportingTarget to
                // the base itself.
                for(int z = 0; z < usingBase.neighbors.Count; z++)
                {
                    if(usingBase.neighbors[z] == usingBase) {
                        usingBase.targetNeighbor = usingBase.reports[z];
                        usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                    }
                }
                // Heal succeeds when health is below the threshold for the current level:
                // growToLevel1, 2 or 3 for levels 1, 2 and 3. friendliesMoreThenEnemies also
                // demands more local friendly than enemy levels, and the non-self branch adds the
                // OwnUnits test. A level outside 1 to 3 never heals.
                if(tempStrat.bools.self == true) {
                    if(tempStrat.bools.friendliesMoreThenEnemies == true) {
                        if(usingBase.localFriendlyUnits > usingBase.localEnemyUnits) {
                            if (usingBase.baseLevel == 1)
                            {
                                if (usingBase.baseHealth < usingBase.growToLevel1)
                                {
                                    return true;
                                }
                            }
                            else if (usingBase.baseLevel == 2)
                            {
                                if (usingBase.baseHealth < usingBase.growToLevel2)
                                {
                                    return true;
                                }
                            }
                            else if (usingBase.baseLevel == 3)
                            {
                                if (usingBase.baseHealth < usingBase.growToLevel3)
                                {
                                    return true;
                                }
                            }
                        }
                    } else {
                        if (usingBase.baseLevel == 1)
                        {
                            if (usingBase.baseHealth < usingBase.growToLevel1)
                            {
                                return true;
                            }
                        }
                        else if (usingBase.baseLevel == 2)
                        {
                            if (usingBase.baseHealth < usingBase.growToLevel2)
                            {
                                return true;
                            }
                        }
                        else if (usingBase.baseLevel == 3)
                        {
                            if (usingBase.baseHealth < usingBase.growToLevel3)
                            {
                                return true;
                            }
                        }
                    }
                } else {
                    if(usingBase.myUnitCount >= tempStrat.OwnUnits == tempStrat.OwnUnitsGreaterThan) {
                        if (tempStrat.bools.friendliesMoreThenEnemies == true)
                        {
                            if (usingBase.localFriendlyUnits > usingBase.localEnemyUnits)
                            {
                                if (usingBase.baseLevel == 1)
                                {
                                    if (usingBase.baseHealth < usingBase.growToLevel1)
                                    {
                                        return true;
                                    }
                                }
                                else if (usingBase.baseLevel == 2)
                                {
                                    if (usingBase.baseHealth < usingBase.growToLevel2)
                                    {
                                        return true;
                                    }
                                }
                                else if (usingBase.baseLevel == 3)
                                {
                                    if (usingBase.baseHealth < usingBase.growToLevel3)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (usingBase.baseLevel == 1)
                            {
                                if (usingBase.baseHealth < usingBase.growToLevel1)
                                {
                                    return true;
                                }
                            }
                            else if (usingBase.baseLevel == 2)
                            {
                                if (usingBase.baseHealth < usingBase.growToLevel2)
                                {
                                    return true;
                                }
                            }
                            else if (usingBase.baseLevel == 3)
                            {
                                if (usingBase.baseHealth < usingBase.growToLevel3)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            } else if(tempStrat.Reinforce == true) {
                // Reinforce: a zero HighestNeighborUnits or a zero OwnUnits switches that gate
                // off. Otherwise, local enemy levels must be below HighestNeighborUnits and own
                // levels above OwnUnits.
                if(usingBase.localEnemyUnits < tempStrat.HighestNeighborUnits || tempStrat.HighestNeighborUnits == 0) {
                    if(usingBase.myUnitCount > tempStrat.OwnUnits || tempStrat.OwnUnits == 0) {
                        if(tempStrat.bools.moreThenHighestNeighbor) {
                            // Keeps a margin back: with highestNeighbor 6 and UnitsToSend 3, the
                            // base needs more than 9 unit levels before it sends any.
                            if(usingBase.myUnitCount > usingBase.highestNeighbor + tempStrat.UnitsToSend) {
                                float highestDefendFlag = 0;
                                bool reinforcingFriendly = false;
                                // Picks the same-team report whose base has the highest
                                // DefendFlag. While that maximum is still 0, each later same-team
                                // report replaces the choice, so with all flags at 0 the last
                                // same-team report wins. reinforcingFriendly reflects only the
                                // last reports examined, because any other-team report sets it
                                // back to false, so success also needs the final report to be
                                // same-team.
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    // In this branch, pointPriority returns false at the first
                                    // neighbour that is not highestPointBase, without the
                                    // two-bases test used in the branches below.
                                    if(tempStrat.bools.pointPriority) {
                                        if(usingBase.neighbors[z] != usingBase.highestPointBase) {
                                            return false;
                                        }
                                    }
                                    if(usingBase.reports[z].sameTeam) {
                                        if(usingBase.reports[z].reportingTarget.DefendFlag > highestDefendFlag) {
                                            usingBase.targetNeighbor = usingBase.reports[z];
                                            highestDefendFlag = usingBase.reports[z].reportingTarget.DefendFlag;
                                            reinforcingFriendly = true;
                                        } else if(highestDefendFlag == 0) {
                                            usingBase.targetNeighbor = usingBase.reports[z];
                                            highestDefendFlag = usingBase.reports[z].reportingTarget.DefendFlag;
                                            reinforcingFriendly = true;
                                        }
                                    } else {
                                        reinforcingFriendly = false;
                                    }
                                }
                                if(reinforcingFriendly == true) {
                                    return true;
                                }
                            }
                        } else if(tempStrat.bools.friendliesMoreThenEnemies) {
                            // Here the margin is measured against local enemy levels instead: for
                            // example, 4 enemy levels and UnitsToSend 3 need more than 7 own
                            // levels.
                            if(usingBase.myUnitCount > usingBase.localEnemyUnits + tempStrat.UnitsToSend) {
                                float highestDefendFlag = 0;
                                bool reinforcingFriendly = false;
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    // Here pointPriority blocks only when the team owns at least
                                    // two bases.
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                    if (usingBase.reports[z].sameTeam)
                                    {
                                        if (usingBase.reports[z].reportingTarget.DefendFlag > highestDefendFlag)
                                        {
                                            usingBase.targetNeighbor = usingBase.reports[z];
                                            highestDefendFlag = usingBase.reports[z].reportingTarget.DefendFlag;
                                            reinforcingFriendly = true;
                                        }
                                        else if (highestDefendFlag == 0)
                                        {
                                            usingBase.targetNeighbor = usingBase.reports[z];
                                            highestDefendFlag = usingBase.reports[z].reportingTarget.DefendFlag;
                                            reinforcingFriendly = true;
                                        }
                                    }
                                    else
                                    {
                                        reinforcingFriendly = false;
                                    }
                                }
                                if (reinforcingFriendly == true)
                                {
                                    return true;
                                }
                            }
                        } else {
                            // No margin test in this variant; only the report scan decides.
                            float highestDefendFlag = 0;
                            bool reinforcingFriendly = false;
                            for(int z = 0; z < usingBase.reports.Length; z++)
                            {
                                if (tempStrat.bools.pointPriority)
                                {
                                    if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                    {
                                        return false;
                                    }
                                }
                                if (usingBase.reports[z].sameTeam)
                                {
                                    if (usingBase.reports[z].reportingTarget.DefendFlag > highestDefendFlag)
                                    {
                                        usingBase.targetNeighbor = usingBase.reports[z];
                                        highestDefendFlag = usingBase.reports[z].reportingTarget.DefendFlag;
                                        reinforcingFriendly = true;
                                    }
                                    else if (highestDefendFlag == 0)
                                    {
                                        usingBase.targetNeighbor = usingBase.reports[z];
                                        highestDefendFlag = usingBase.reports[z].reportingTarget.DefendFlag;
                                        reinforcingFriendly = true;
                                    }
                                }
                                else
                                {
                                    reinforcingFriendly = false;
                                }
                            }
                            if (reinforcingFriendly == true)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else if(tempStrat.Attack) {
                // Attack has three sizing modes. fullCapture sizes the attack to match the
                // target's units plus health and ignores the OwnUnits gate. Otherwise the OwnUnits
                // gate applies: halfCapture asks for half that amount, and the last mode asks for
                // the full amount. Within each mode, moreThenHighestNeighbor, weakest or
                // friendliesMoreThenEnemies choose how the target is picked, and only aligned
                // bases not on this team qualify.
                if(tempStrat.bools.fullCapture) {
                    if(tempStrat.bools.moreThenHighestNeighbor) {
                        if(tempStrat.bools.friendliesMoreThenEnemies) {
                            // Takes the first aligned enemy report for which the base has at least
                            // the target's units plus health, or any such report once
                            // attackDelayCounter reaches maximumAttackDelay. The base also needs
                            // at least as many levels as its strongest enemy neighbour, and its
                            // local friendly levels must at least match the enemy levels.
                            for(int z = 0; z < usingBase.reports.Length; z++)
                            {
                                if (tempStrat.bools.pointPriority)
                                {
                                    if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                    {
                                        if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) || attackDelayCounter >= maximumAttackDelay)
                                {
                                    if(usingBase.myUnitCount >= usingBase.highestNeighbor) {
                                        if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                                            if(usingBase.reports[z].sameTeam == false) {
                                                if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                    usingBase.targetNeighbor = usingBase.reports[z];
                                                    // Full size: a target with 6 units and 9 health sets
                                                    // toSend to 15.
                                                    toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        } else 
                        {
                            // Same as the branch above, but without the local
                            // friendly-versus-enemy test.
                            for(int z = 0; z < usingBase.reports.Length; z++)
                            {
                                if (tempStrat.bools.pointPriority)
                                {
                                    if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                    {
                                        if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) || attackDelayCounter >= maximumAttackDelay)
                                {
                                    if(usingBase.myUnitCount >= usingBase.highestNeighbor) {
                                        if(usingBase.reports[z].sameTeam == false) {
                                            if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                usingBase.targetNeighbor = usingBase.reports[z];
                                                toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } else if(tempStrat.bools.weakest) {
                        if(tempStrat.bools.friendliesMoreThenEnemies) {
                            if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                                // 10000 is a starting value that any smaller targetsUnitCount
                                // replaces. The scan keeps the eligible enemy report with the
                                // fewest units, the earliest one on ties, and success is judged by
                                // whether the value has dropped below 10000.
                                int weakestCount = 10000;
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                            {
                                                return false;
                                            }
                                        }
                                    }
                                    if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) || attackDelayCounter >= maximumAttackDelay)
                                    {
                                        if(usingBase.reports[z].sameTeam == false) {
                                            if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                if(usingBase.reports[z].targetsUnitCount < weakestCount)
                                                {
                                                    usingBase.targetNeighbor = usingBase.reports[z];
                                                    toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                    weakestCount = usingBase.reports[z].targetsUnitCount;
                                                }
                                            }
                                        }
                                    }
                                }
                                if(weakestCount < 10000) {
                                    return true;
                                }
                            }
                        } else {
                            int weakestCount = 10000;
                            for(int z = 0; z < usingBase.reports.Length; z++)
                            {
                                if (tempStrat.bools.pointPriority)
                                {
                                    if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                    {
                                        if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) || attackDelayCounter >= maximumAttackDelay)
                                {
                                    if(usingBase.reports[z].sameTeam == false) {
                                        if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                            if(usingBase.reports[z].targetsUnitCount < weakestCount)
                                            {
                                                usingBase.targetNeighbor = usingBase.reports[z];
                                                toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                weakestCount = usingBase.reports[z].targetsUnitCount;
                                            }
                                        }
                                    }
                                }
                            }
                            if(weakestCount < 10000) {
                                return true;
                            }
                        }
                    } else if(tempStrat.bools.friendliesMoreThenEnemies) {
                        // In this branch the units-plus-health test has no attackDelayCounter
                        // bypass.
                        if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                            for(int z = 0; z < usingBase.reports.Length; z++)
                            {
                                if (tempStrat.bools.pointPriority)
                                {
                                    if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                    {
                                        if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                        {
                                            return false;
                                        }
                                    }
                                }
                                if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth))
                                {
                                    if(usingBase.reports[z].sameTeam == false) {
                                        if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                            usingBase.targetNeighbor = usingBase.reports[z];
                                            toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // Takes the first aligned enemy report with no strength test at all, so
                        // toSend may exceed what the base holds.
                        for(int z = 0; z < usingBase.reports.Length; z++)
                        {
                            if (tempStrat.bools.pointPriority)
                            {
                                if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                {
                                    if (DoesAIHaveAtLeastTwoBases(usingBase) == true)
                                    {
                                        return false;
                                    }
                                }
                            }
                            if (usingBase.reports[z].sameTeam == false)
                            {
                                if (usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned)
                                {
                                    usingBase.targetNeighbor = usingBase.reports[z];
                                    toSend = (int)(usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                    return true;
                                }
                            }
                        }
                    }
                } else if(usingBase.myUnitCount >= tempStrat.OwnUnits == tempStrat.OwnUnitsGreaterThan) {
                    // Half-capture uses half of units plus health both as the test and as toSend.
                    // Its pointPriority checks return false at the first off-priority neighbour,
                    // whatever the team's base count.
                    if(tempStrat.bools.halfCapture) {
                        if(tempStrat.bools.moreThenHighestNeighbor) {
                            if(tempStrat.bools.friendliesMoreThenEnemies) {
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2 || attackDelayCounter >= maximumAttackDelay)
                                    {
                                        if(usingBase.myUnitCount >= usingBase.highestNeighbor) {
                                            if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                                                if(usingBase.reports[z].sameTeam == false) {
                                                    if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                        usingBase.targetNeighbor = usingBase.reports[z];
                                                        // Half size: 6 units and 9 health give 7 after
                                                        // truncation.
                                                        toSend = (int) ((usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2);
                                                        return true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            } else 
                            {
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2 || attackDelayCounter >= maximumAttackDelay)
                                    {
                                        if(usingBase.myUnitCount >= usingBase.highestNeighbor) {
                                            if(usingBase.reports[z].sameTeam == false) {
                                                if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                    usingBase.targetNeighbor = usingBase.reports[z];
                                                    toSend = (int) ((usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2);
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        } else if(tempStrat.bools.weakest) {
                            if(tempStrat.bools.friendliesMoreThenEnemies) {
                                if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                                    int weakestCount = 10000;
                                    for(int z = 0; z < usingBase.reports.Length; z++)
                                    {
                                        if (tempStrat.bools.pointPriority)
                                        {
                                            if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                            {
                                                return false;
                                            }
                                        }
                                        if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2 || attackDelayCounter >= maximumAttackDelay)
                                        {
                                            if(usingBase.reports[z].sameTeam == false) {
                                                if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                    if(usingBase.reports[z].targetsUnitCount < weakestCount)
                                                    {
                                                        usingBase.targetNeighbor = usingBase.reports[z];
                                                        toSend = (int) ((usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2);
                                                        weakestCount = usingBase.reports[z].targetsUnitCount;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if(weakestCount < 10000) {
                                        return true;
                                    }
                                }
                            } else {
                                int weakestCount = 10000;
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2 || attackDelayCounter >= maximumAttackDelay)
                                    {
                                        if(usingBase.reports[z].sameTeam == false) {
                                            if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                if(usingBase.reports[z].targetsUnitCount < weakestCount)
                                                {
                                                    usingBase.targetNeighbor = usingBase.reports[z];
                                                    toSend = (int) ((usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2);
                                                    weakestCount = usingBase.reports[z].targetsUnitCount;
                                                }
                                            }
                                        }
                                    }
                                }
                                if(weakestCount < 10000) {
                                    return true;
                                }
                            }
                        } else if(tempStrat.bools.friendliesMoreThenEnemies) {
                            if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                                // Half-size pick once local friendly levels at least match enemy
                                // levels: the first aligned enemy report that passes the halved
                                // test or the delay bypass.
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2 || attackDelayCounter >= maximumAttackDelay)
                                    {
                                        if(usingBase.reports[z].sameTeam == false) {
                                            if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                usingBase.targetNeighbor = usingBase.reports[z];
                                                toSend = (int) ((usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2);
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        } else {
                            // Half-size first-match pick with no local friendly-versus-enemy
                            // comparison.
                            for(int z = 0; z < usingBase.reports.Length; z++)
                            {
                                if (tempStrat.bools.pointPriority)
                                {
                                    if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                    {
                                        return false;
                                    }
                                }
                                if (usingBase.myUnitCount >= (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2 || attackDelayCounter >= maximumAttackDelay)
                                {
                                    if(usingBase.reports[z].sameTeam == false) {
                                        if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                            usingBase.targetNeighbor = usingBase.reports[z];
                                            toSend = (int) ((usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth) / 2);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // Plain mode: there is no units-plus-health test, toSend gets the full
                        // units plus health, and pointPriority returns false at the first
                        // off-priority neighbour.
                        if(tempStrat.bools.moreThenHighestNeighbor) {
                            if(tempStrat.bools.friendliesMoreThenEnemies) {
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if(usingBase.myUnitCount >= usingBase.highestNeighbor) {
                                        // In this variant, the delay counter bypasses the local
                                        // friendly-versus-enemy test rather than a strength test.
                                        if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits || attackDelayCounter >= maximumAttackDelay) {
                                            if(usingBase.reports[z].sameTeam == false) {
                                                if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                    usingBase.targetNeighbor = usingBase.reports[z];
                                                    toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            } else 
                            {
                                // Full size, first aligned enemy report, needing only myUnitCount
                                // to be at least highestNeighbor.
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if(usingBase.myUnitCount >= usingBase.highestNeighbor) {
                                        if(usingBase.reports[z].sameTeam == false) {
                                            if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                usingBase.targetNeighbor = usingBase.reports[z];
                                                toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        } else if(tempStrat.bools.weakest) {
                            if(tempStrat.bools.friendliesMoreThenEnemies) {
                                if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                                    int weakestCount = 10000;
                                    for(int z = 0; z < usingBase.reports.Length; z++)
                                    {
                                        if (tempStrat.bools.pointPriority)
                                        {
                                            if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                            {
                                                return false;
                                            }
                                        }
                                        // Without a strength test, the weakest scan compares unit
                                        // counts before checking eligibility; the result is still
                                        // the eligible enemy report with the fewest units.
                                        if(usingBase.reports[z].targetsUnitCount < weakestCount) {
                                            if(usingBase.reports[z].sameTeam == false) {
                                                if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                    usingBase.targetNeighbor = usingBase.reports[z];
                                                    toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                    weakestCount = usingBase.reports[z].targetsUnitCount;
                                                }
                                            }
                                        }
                                    }
                                    if(weakestCount < 10000) {
                                        return true;
                                    }
                                }
                            } else {
                                int weakestCount = 10000;
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if(usingBase.reports[z].targetsUnitCount < weakestCount) {
                                        if(usingBase.reports[z].sameTeam == false) {
                                            if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                                usingBase.targetNeighbor = usingBase.reports[z];
                                                toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                                weakestCount = usingBase.reports[z].targetsUnitCount;
                                            }
                                        }
                                    }
                                }
                                if(weakestCount < 10000) {
                                    return true;
                                }
                            }
                        } else if(tempStrat.bools.friendliesMoreThenEnemies) {
                            if(usingBase.localFriendlyUnits >= usingBase.localEnemyUnits) {
                                // First aligned enemy report once local friendly levels at least
                                // match enemy levels, with no strength or delay test.
                                for(int z = 0; z < usingBase.reports.Length; z++)
                                {
                                    if (tempStrat.bools.pointPriority)
                                    {
                                        if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                        {
                                            return false;
                                        }
                                    }
                                    if(usingBase.reports[z].sameTeam == false) {
                                        if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                            usingBase.targetNeighbor = usingBase.reports[z];
                                            toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                            return true;
                                        }
                                    }
                                }
                            }
                        } else {
                            // Takes the first aligned enemy report, but fails outright if its full
                            // size exceeds myUnitCount; later reports are not tried.
                            for(int z = 0; z < usingBase.reports.Length; z++)
                            {
                                if (tempStrat.bools.pointPriority)
                                {
                                    if (usingBase.neighbors[z] != usingBase.highestPointBase)
                                    {
                                        return false;
                                    }
                                }
                                if(usingBase.reports[z].sameTeam == false) {
                                    if(usingBase.reports[z].reportingTarget.currentBaseState != Base.State.Unaligned) {
                                        usingBase.targetNeighbor = usingBase.reports[z];
                                        toSend = (int) (usingBase.reports[z].targetsUnitCount + usingBase.reports[z].reportingTarget.baseHealth);
                                        if(toSend > usingBase.myUnitCount) {
                                            return false;
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (tempStrat.laser)
            {
                // Power chance scaling: baseLevel / 3 gives 1/3, 2/3 or 1 for levels 1 to 3, and
                // bases above level 2 multiply the threshold by 1000. Example: Chance 0.3 at level
                // 1 gives a threshold of 0.1, so about nine calls in ten return false here.
                float baseLevelAdjust = usingBase.baseLevel / 3f;
                float aiLackPowerAdjust = usingBase.baseLevel <= 2 ? 1f : 1000f;
                bool isThereWaitTimeOver = timeSinceAILastPlayedPower > 60f;
                if (UnityEngine.Random.value > tempStrat.Chance * baseLevelAdjust * aiLackPowerAdjust)
                {
                    return false;
                }

                // Sums the levels of units on other teams whose 2D squared distance, ignoring z,
                // is below the square of laserRange for this level. laserRange is indexed by
                // baseLevel - 1, so the level must be at least 1 and within the array. The total
                // is also stored on the base.
                int enemiesInLaserRange =
                    GameController.Instance.allCurrentUnits
                    .Where(unit => unit.teamIdentifier != usingBase.teamIdentifier &&
                    Vector2.SqrMagnitude((Vector2)(unit.transform.position - usingBase.transform.position))
                    < Mathf.Pow(GameController.Instance.laserRange[usingBase.baseLevel - 1], 2)).Sum(unit => unit.level);
                usingBase.enemiesInLaserRange = enemiesInLaserRange;

                // A laser is considered only when the base has no defence yet and is producing in
                // Normal mode.
                bool isReadyToFireLaser =
                    usingBase.defenseType == Base.DefenseType.None &&
                    usingBase.productionMode == Base.ProductionMode.Normal;
                if (tempStrat.bools.defendFlag)
                {
                    if(isReadyToFireLaser) {
                        // With defendFlag, the laser fires when the base is defending and locally
                        // outnumbered, when more than 29 enemy levels are in range, or when more
                        // than 60 seconds have passed since any AI power.
                        if (((usingBase.defending && usingBase.localEnemyUnits > usingBase.localFriendlyUnits) || (enemiesInLaserRange > 29 || isThereWaitTimeOver)))
                        {
                            // Any success here points targetNeighbor at the base's own report.
                            for (int z = 0; z < usingBase.neighbors.Count; z++)
                            {
                                if (usingBase.neighbors[z] == usingBase)
                                {
                                    usingBase.targetNeighbor = usingBase.reports[z];
                                    usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                                }
                            }
                            return true;
                        }
                    }
                }
                else
                {
                    // Without defendFlag, readiness alone is enough once the roll has passed.
                    if (usingBase.defenseType == Base.DefenseType.None && usingBase.productionMode == Base.ProductionMode.Normal)
                    {
                        for (int z = 0; z < usingBase.neighbors.Count; z++)
                        {
                            if (usingBase.neighbors[z] == usingBase)
                            {
                                usingBase.targetNeighbor = usingBase.reports[z];
                                usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                            }
                        }
                        return true;
                    }
                }
            }
            else if (tempStrat.cannon)
            {
                // First neighbour with a laser defence inside cannonRange for this level, by 3D
                // squared distance, or null if there is none. The base is in its own neighbour
                // list, so its own laser qualifies at distance 0. Finding a target multiplies the
                // chance threshold by 1000; the level scaling is the same as the laser's.
                Base targetLasedBase =
                    usingBase.neighbors.Where(
                        bases => bases.defenseType == Base.DefenseType.Laser &&
                        Vector3.SqrMagnitude(usingBase.transform.position - bases.transform.position)
                        < Mathf.Pow(GameController.Instance.cannonRange[usingBase.baseLevel - 1], 2)).Count() > 0
                            ? usingBase.neighbors.Where(
                        bases => bases.defenseType == Base.DefenseType.Laser &&
                        Vector3.SqrMagnitude(usingBase.transform.position - bases.transform.position)
                        < Mathf.Pow(GameController.Instance.cannonRange[usingBase.baseLevel - 1], 2)).First() : null;

                float baseLevelAdjust = usingBase.baseLevel / 3f;
                float aiLackPowerAdjust = targetLasedBase == null ? 1f : 1000f;
                if (UnityEngine.Random.value > tempStrat.Chance * baseLevelAdjust * aiLackPowerAdjust)
                {
                    return false;
                }

                bool isThereWaitTimeOver = timeSinceAILastPlayedPower > 60f;
                bool isDefensiveFlag =
                    usingBase.defenseType == Base.DefenseType.None && 
                    usingBase.productionMode == Base.ProductionMode.Normal;
                // With defendFlag, the cannon fires when the base is defending, when a lasered
                // neighbour is in range, or after 60 seconds without any AI power. Without it, it
                // fires only when the base is not defending.
                if (tempStrat.bools.defendFlag)
                {
                    if(isDefensiveFlag) {
                        if (usingBase.defending || targetLasedBase != null || isThereWaitTimeOver)
                        {
                            for (int z = 0; z < usingBase.neighbors.Count; z++)
                            {
                                if (usingBase.neighbors[z] == usingBase)
                                {
                                    usingBase.targetNeighbor = usingBase.reports[z];
                                    usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                                }
                            }
                            return true;
                        }
                    }
                }
                else
                {
                    if (usingBase.defenseType == Base.DefenseType.None && usingBase.productionMode == Base.ProductionMode.Normal && usingBase.defending == false)
                    {
                        for (int z = 0; z < usingBase.neighbors.Count; z++)
                        {
                            if (usingBase.neighbors[z] == usingBase)
                            {
                                usingBase.targetNeighbor = usingBase.reports[z];
                                usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                            }
                        }
                        return true;
                    }
                }
            }
            else if (tempStrat.berserker)
            {
                float baseLevelAdjust = usingBase.baseLevel / 3f;
                bool isThereWaitTimeOver = timeSinceAILastPlayedPower > 60f;
                // Enemy strength across the whole map, as the sum of levels of all units not on
                // this base's team.
                int totalOppUnits = GameController.Instance.allCurrentUnits
                    .Where(unit => !(unit.teamIdentifier == usingBase.teamIdentifier))
                    .Sum(unit => unit.level);
                // The threshold is multiplied by 1000 when more than 60 seconds have passed since
                // the last power, or when enemy levels exceed 49.
                float battleSituationAdjust = !isThereWaitTimeOver && totalOppUnits <= 49? 1f : 1000f;
                if (UnityEngine.Random.value > tempStrat.Chance * baseLevelAdjust * battleSituationAdjust)
                {
                    return false;
                }
                if (usingBase.defenseType == Base.DefenseType.None && usingBase.productionMode == Base.ProductionMode.Normal)
                {
                    for (int z = 0; z < usingBase.neighbors.Count; z++)
                    {
                        if (usingBase.neighbors[z] == usingBase)
                        {
                            usingBase.targetNeighbor = usingBase.reports[z];
                            usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                        }
                    }
                    return true;
                }
            }
            else if (tempStrat.defender)
            {
                float baseLevelAdjust = usingBase.baseLevel / 3f;
                bool isThereWaitTimeOver = timeSinceAILastPlayedPower > 60f;
                // Normal scaling applies unless more than 60 seconds have passed, or the base is
                // above level 2, defending and locally outnumbered; either case multiplies the
                // threshold by 1000.
                float friendlyDefencesAdjust = !isThereWaitTimeOver && (usingBase.baseLevel <= 2 || ( usingBase.defending ==false || usingBase.localFriendlyUnits >= usingBase.localEnemyUnits )) ? 1f : 1000f;
                if (UnityEngine.Random.value > tempStrat.Chance * baseLevelAdjust * friendlyDefencesAdjust)
                {
                    return false;
                }
                if (usingBase.defenseType == Base.DefenseType.None && usingBase.productionMode == Base.ProductionMode.Normal)
                {
                    for (int z = 0; z < usingBase.neighbors.Count; z++)
                    {
                        if (usingBase.neighbors[z] == usingBase)
                        {
                            usingBase.targetNeighbor = usingBase.reports[z];
                            usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                        }
                    }
                    return true;
                }
            } 
            else if(tempStrat.baseKiller)
            {
                // baseKiller uses only the level scaling, with no 1000 multiplier.
                float baseLevelAdjust = usingBase.baseLevel / 3f;
                if(UnityEngine.Random.value > tempStrat.Chance * baseLevelAdjust) {
                    return false;
                }
                if (usingBase.defenseType == Base.DefenseType.None && usingBase.productionMode == Base.ProductionMode.Normal)
                {
                    for (int z = 0; z < usingBase.neighbors.Count; z++)
                    {
                        if (usingBase.neighbors[z] == usingBase)
                        {
                            usingBase.targetNeighbor = usingBase.reports[z];
                            usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                        }
                    }
                    return true;
                }
            }
            else if (tempStrat.reinforcements)
            {
                // The reinforcements strategy has no second roll; any defending base qualifies
                // once it has passed the Delay and Chance tests.
                if (usingBase.defending)
                {
                    for (int z = 0; z < usingBase.neighbors.Count; z++)
                    {
                        if (usingBase.neighbors[z] == usingBase)
                        {
                            usingBase.targetNeighbor = usingBase.reports[z];
                            usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                        }
                    }
                    return true;
                }
            }
            else if (tempStrat.growPowerup)
            {
                bool isThereWaitTimeOver = timeSinceAILastPlayedPower > 60f;
                // && binds tighter than ||: the base qualifies when its maxLevel is above 2 while
                // its baseLevel is below 2, or when more than 60 seconds have passed since the
                // last power.
                if (usingBase.maxLevel > 2 && usingBase.baseLevel < 2 || isThereWaitTimeOver)
                {
                    for (int z = 0; z < usingBase.neighbors.Count; z++)
                    {
                        if (usingBase.neighbors[z] == usingBase)
                        {
                            usingBase.targetNeighbor = usingBase.reports[z];
                            usingBase.targetNeighbor.reportingTarget = usingBase.neighbors[z];
                        }
                    }
                    return true;
                }
            }
        }
        // Shared failure exit: restarting Timer makes the strategy wait its full Delay again.
        tempStrat.Timer = 0;
        return false;
    }
    /// <summary>
    /// Returns true when the base's unit levels reach amtToCheck, and otherwise defaultReturn;
    /// passing true as the default makes the result true regardless.
    /// </summary>
    bool CheckOwnUnits(Base baseToCheck, int amtToCheck, bool defaultReturn = false)
    {
        if (baseToCheck.myUnitCount >= amtToCheck)
        {
            defaultReturn = true;
        }
        return defaultReturn;
    }
    /// <summary>
    /// Tests the same myUnitCount as CheckOwnUnits, so identical arguments give identical results.
    /// </summary>
    bool CheckTargetUnits(Base baseToCheck, int amtToCheck, bool defaultReturn = false)
    {
        if (baseToCheck.myUnitCount >= amtToCheck)
        {
            defaultReturn = true;
        }
        return defaultReturn;
    }
    /// <summary>
    /// Compares the combined local enemy and friendly totals with amtToCheck, falling back to
    /// defaultReturn.
    /// </summary>
    bool CheckNeighborUnits(Base baseToCheck, int amtToCheck, bool defaultReturn = false)
    {
        if (baseToCheck.localEnemyUnits + baseToCheck.localFriendlyUnits >= amtToCheck)
        {
            defaultReturn = true;
        }
        return defaultReturn;
    }
    /// <summary>
    /// Repeats the same myUnitCount test once per neighbour. With no neighbours it returns
    /// defaultReturn; otherwise it returns true when myUnitCount exceeds amtToCheck.
    /// </summary>
    bool CheckHighestNeighborUnits(Base baseToCheck, int amtToCheck, bool defaultReturn = false)
    {
        for (int z = 0; z < baseToCheck.neighbors.Count; z++)
        {
            if (baseToCheck.myUnitCount > amtToCheck)
            {
                defaultReturn = true;
            }
        }
        return defaultReturn;
    }

	/// <summary>
	/// Starts AITick by name, so stopAI can stop it with the same string.
	/// </summary>
	public void StartAI() {
		StartCoroutine("AITick");
	}

	/// <summary>
	/// The first pass runs five seconds after StartAI. Each pass refreshes base data before units
	/// are assigned and players tick, so the players see this pass's tallies. The loop ends once
	/// onlineMode becomes true.
	/// </summary>
	IEnumerator AITick() {
		yield return new WaitForSeconds(5.0f);
		while (!GameController.Instance.onlineMode)
        {
			// false reuses the neighbour lists from the level-start call. Without that call, a
			// base's reports array is null, and its report refresh ends in the
			// NullReferenceException handler.
			AssignNeighbors(false);
			assignUnits();
			for (int i = 0; i < players.Count; i++) {
				AIPlayer player = players[i];
				player.tick();
			}
			yield return new WaitForSeconds (routineThinkSpeed);
        }
	}
	/// <summary>
	/// Stops AITick, deactivates each player object at once and destroys it, then empties both
	/// collections, so a later addAIPLayer starts from nothing. Coroutines on a deactivated or
	/// destroyed player stop with it.
	/// </summary>
	public void stopAI() {
		StopCoroutine ("AITick");

		for (int i = 0; i < players.Count; i++) {
			AIPlayer player = players [i];
			player.gameObject.SetActive (false);
			Destroy (player.gameObject);
		}
		players.Clear ();
		playerDict.Clear ();
	}

	/// <summary>
	/// Delivers to the first player whose team equals the string exactly, case-sensitive; with no
	/// match, the message is dropped silently.
	/// </summary>
	public void sendAIMessage(string team, Message message) {
		for (int i = 0; i < players.Count; i++) {
			AIPlayer player = players [i];
			if (player.team.Equals (team)) {
				player.receiveMessage (message);
				break;
			}
		}
	}

	/// <summary>
	/// Every player receives the same message object, in list order.
	/// </summary>
	public void broadcastAIMessage(Message message) {
		for (int i = 0; i < players.Count; i++) {
			AIPlayer player = players [i];
			player.receiveMessage (message);
		}
	}

    /// <summary>
    /// Case-sensitive lookup that returns the first match or null. weakestTarget uses the result
    /// without a null check, so its team must have a player.
    /// </summary>
    public AIPlayer getAIPlayer(string team) {
        for(int i = 0; i < players.Count; i++) {
            AIPlayer player = players[i];
            if(player.team.Equals(team)) {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the first player of that team from both collections, then deactivates and destroys
    /// it. The loop breaks right after RemoveAt, so the index shift never skips an element.
    /// </summary>
    public void deactivateAIPlayer(string team) {
        for(int i = 0; i < players.Count; i++) {
            AIPlayer player = players[i];
            if(player.team.Equals(team)) {
                players.RemoveAt(i);
                playerDict.Remove(team);
                player.gameObject.SetActive(false);
                Destroy(player.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Creates a player under this object, named the team followed by "Player", and sets team and
    /// tickTime before init. It then assigns the error chance by colour, ignoring case: red 0,
    /// green 20, orange 30. Other colours keep the prefab's errorPercentage, and init runs before
    /// this value is set.
    /// </summary>
    public void addAIPLayer(string team) {
        GameObject go = GameObject.Instantiate(playerPrefab);
        AIPlayer player = go.GetComponent<AIPlayer>();
        go.name = team+"Player";
        go.transform.SetParent(transform);

        player.team = team;
        player.tickTime = routineThinkSpeed;
        player.init();
        if(team.ToLower() == "red") {
            player.errorPercentage = 0;
        } else if(team.ToLower() == "green") {
            player.errorPercentage = 20;
        } else if(team.ToLower() == "orange") {
            player.errorPercentage = 30;
        }
        players.Add(player);
        // The indexer overwrites any earlier entry for the same team, while players.Add always
        // appends.
        playerDict[team] = player;
    }

	/// <summary>
	/// Each pass hands every active, non-null unit that is not on GameController's player team to
	/// its team's AI player; units whose team has no player are left alone.
	/// </summary>
	void assignUnits() {
		List<BasicUnit> allUnits = GameController.Instance.allCurrentUnits;
		for(int i = 0; i < allUnits.Count; i++) {
			BasicUnit unit = allUnits [i];
			if (unit != null && unit.isActiveAndEnabled && unit.Team != GameController.Instance.GetPlayerTeam && playerDict.ContainsKey(unit.Team)) {
				playerDict[unit.Team].assignUnit (unit);
			}
		}
	}

	/// <summary>
	/// Chooses which base a team should go after next. Candidates are bases not owned by the team
	/// that border one of its bases. Each gets a cost built from its health or grow trigger, shield
	/// and laser costs, the neighbour unit balance, a 999 penalty, a maxLevel adjustment, random
	/// noise and the distance to the nearest friendly base. Normally the lowest cost wins; on an
	/// error roll the highest wins. The message carries the base, or null when none qualifies.
	/// </summary>
	public HelpMessage weakestTarget(string team) {
        AIPlayer currentPlayer = getAIPlayer(team);
		// Random.Range with ints excludes the maximum, so it gives 0 to 99; errorPercentage 20
		// makes about one call in five an error pick.
		bool error = UnityEngine.Random.Range (0, 100) < currentPlayer.errorPercentage ? true : false;
		// Green's 20 becomes 0.2, which scales the neighbour units and the unaligned discount
		// below.
		float errorValue = currentPlayer.errorPercentage / 100f;

		HelpMessage msg = new HelpMessage ();
		List<Base> allBases = GameController.Instance.normalBases;
		List<Base> friendlyBases = currentPlayer.FriendlyBases;
		Base weakestBase = null;
		// Starting extreme for the chosen direction: the lowest score wins normally, and the
		// highest in error mode.
		int weakestScore = error ? int.MinValue : int.MaxValue;
		int unitsHere = 0;
		for (int i = 0; i < allBases.Count; i++) {
			int baseScore = 0;
			Base b = allBases [i];
			int score = 0;
			bool alreadyPending = currentPlayer.isBasePending (b, true);
			// Unaligned bases count as not mine even when their Team string matches.
			bool notMine = b.BaseState == Base.State.Unaligned || b.Team != team;
			// "bordersMine" means at least one neighbor belongs to this team.
			bool bordersMine = b.neighbors.Any(bNeighbor => bNeighbor.Team == team);

            // If base is neutral OR is diff team AND borders one of mine
            if (notMine && bordersMine)
            {

                // IF base is pending AND my units are attacking them add INT
                if (currentPlayer.basePendingOfAttack(b))
                {
                    // Adds a large constant to score, raising the cost of bases that the player's
                    // units are already attacking.
                    score += int.MaxValue / 2;
                }
                // Only an aligned target counts neighbour units: each enemy neighbour's
                // myUnitCount is added at (1 + errorValue), and each of the team's own neighbours
                // is subtracted at (1 - errorValue). With errorValue 0.2, a neighbour of 10 adds
                // 12 or subtracts 8, truncated to int. The target is its own neighbour, so its own
                // units are added too.
                for (int j = 0; j < b.neighbors.Count; j++)
                {
                    Base bNeighbor = b.neighbors[j];

                    // Add units of neighbors if not mine
                    if (b.BaseState != Base.State.Unaligned && bNeighbor.Team != team)
                    {
                        score += (int)((bNeighbor.myUnitCount) * (1f + errorValue));
                    }

                    // Subtract units of neighbors if they are mine
                    else if (b.BaseState != Base.State.Unaligned && bNeighbor.Team == team)
                    {
                        score -= (int)((bNeighbor.myUnitCount) * (1f - errorValue));
                    }
				}
					
				// Bases in the OnTeam state cost their unit levels plus health; any other state
				// costs growToLevel1.
				int healthOrTrigger = b.BaseState == Base.State.OnTeam ? b.myUnitCount + (int) b.Health : b.growToLevel1;

				// A shield adds PowersValues.ShieldHealth only when the shield icon carries a
				// PowerUpShieldHandler.
				if(b.IsUsingShield && b.shieldIcon != null) {
					var shieldEffect = b.shieldIcon.GetComponent<PowerUpShieldHandler>();
					if(shieldEffect != null) {
						healthOrTrigger += PowersValues.ShieldHealth;
					}
				}

				// Add laser cost
				if(b.defenseType == Base.DefenseType.Laser) {
					// The laser cost goes into score: the damage for this level times the
					// remaining ammo, or times the full supply when ammo is 0. The damage table is
					// indexed by baseLevel - 1.
					if(b.CurrentAmmo != 0) {
						score += (int)(PowersValues.LaserDamageByLevel[b.baseLevel - 1] * b.CurrentAmmo);
					} else {
						score += (int)(PowersValues.LaserDamageByLevel[b.baseLevel - 1] * PowersValues.LaserAmmoSupply);
					}
				}
					
                // Bases that need more than the player's whole UnitCount, or that are already
                // pending, get 999 added.
                if (healthOrTrigger > currentPlayer.UnitCount || alreadyPending == true)
                {
                    healthOrTrigger += 999;
                }
                // baseScore keeps this value, taken before the level, score, noise and distance
                // terms, and becomes threatLevel if the base wins a normal pick; an error pick
                // reports 0.
                baseScore = healthOrTrigger;
                // Unaligned bases are made cheaper by MaxLevel scaled by (1 - errorValue); owned
                // bases are made dearer by maxLevel.
                if(b.BaseState == Base.State.Unaligned) {
                    healthOrTrigger -= (int)(b.MaxLevel * (1 - errorValue));
                } else {
                    healthOrTrigger += b.maxLevel;
                }
                healthOrTrigger += score;
                // Noise from the int overload runs from 1 up to errorPercentage - 1; for 20, that
                // is 1 to 19.
                healthOrTrigger += UnityEngine.Random.Range(1, currentPlayer.errorPercentage);
                // Distance to the nearest non-null friendly base, or int.MaxValue when there is
                // none.
                int closest = int.MaxValue;
                for (int j = 0; j < friendlyBases.Count; j++)
                {
                    Base friendlyBase = friendlyBases[j];
                    int distance = 0;
                    if (friendlyBase != null)
                    {
                        // Distances are rounded up before comparison, so bases 3.2 and 3.9 away
                        // both score 4, and the earlier friendly base sets closest.
                        distance = (int)Math.Ceiling(Vector3.Distance(friendlyBase.gameObject.transform.position, b.gameObject.transform.position));
                        if (distance < closest)
                        {
                            closest = distance;
                        }
                    }
                }
                healthOrTrigger += closest;

                // Strict comparisons keep the earlier base on ties.
                if (!error)
                {
                    if (healthOrTrigger < weakestScore)
                    {
                        weakestScore = healthOrTrigger;
                        weakestBase = b;
                        unitsHere = baseScore;
                    }
                }
                else
                {
                    if (healthOrTrigger > weakestScore)
                    {
                        weakestScore = healthOrTrigger;
                        weakestBase = b;
                        unitsHere = 0;
                    }
                }
            }
		}
		msg.referredBase = weakestBase;
		msg.threatLevel = unitsHere;
        return msg;
	}

    /// <summary>
    /// Returns the base nearest a position. With an empty team string, any base counts, aligned or
    /// not; otherwise only aligned bases of that team count. Returns null when nothing qualifies.
    /// </summary>
    public Base FindNearestFriendlyBase(Vector3 targetPosition, string team)
    {
        GameController gameController = GameController.Instance;
        float nearest = float.MaxValue;
        // int.MaxValue marks "no match", which the bounds test at the end turns into null.
        int closestIndex = int.MaxValue;
        for (int n = 0; n < gameController.NormalBases.Count; n++)
        {
            // An empty team string skips this branch and falls through to the unrestricted branch
            // below.
            if (team != string.Empty && gameController.NormalBases[n].Team == team && gameController.NormalBases[n].BaseState != Base.State.Unaligned)
            {
                float distance = Vector3.Distance(gameController.NormalBases[n].transform.position, targetPosition);
                if (distance < nearest)
                {
                    nearest = distance;
                    closestIndex = n;
                }
            }
            else if (team == string.Empty)
            {
                float distance = Vector3.Distance(gameController.NormalBases[n].transform.position, targetPosition);
                if (distance < nearest)
                {
                    nearest = distance;
                    closestIndex = n;
                }
            }
        }
        if (closestIndex < gameController.NormalBases.Count) return gameController.NormalBases[closestIndex];
        else return null;
    }
}
