using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The brain of one AI team, on the player prefab that EnemyAIControl.addAIPLayer instantiates. It
/// receives messages, keeps reports of the bases it attacks and defends, is given its team's units
/// and acts every tick with them and with its powers (PowerAction).
/// </summary>
public class AIPlayer : MonoBehaviour
{
	public string team;
	public float tickTime;
	/// <summary>
	/// Percent chance of a wrong choice: red 0, green 20, orange 30.
	/// </summary>
	public int errorPercentage;
	/// <summary>
	/// Seconds a base stays pending after units were sent to take it or to defend it; meanwhile it is
	/// not chosen again and sends no new help request.
	/// </summary>
	public float pendingTime = 10f;
	/// <summary>
	/// Seconds between two powers of this player.
	/// </summary>
	public float powerDelay = 15f;

	/// <summary>
	/// A base units were sent to: to take it (attack) or to hold it; timeLeft counts down to the end
	/// of its pending state.
	/// </summary>
	class Report
	{
		public Base target;
		public bool attack;
		public float timeLeft;
	}

	List<Report> reports = new List<Report>();
	List<HelpMessage> messages = new List<HelpMessage>();
	HashSet<BasicUnit> units = new HashSet<BasicUnit>();
	List<PowerAction> actions = new List<PowerAction>();
	float powerWait;

	/// <summary>
	/// The bases this team owns.
	/// </summary>
	public List<Base> FriendlyBases
	{
		get
		{
			List<Base> friendlyBases = new List<Base>();
			foreach (Base b in GameController.Instance.normalBases)
			{
				if (b != null && b.Team == team && b.BaseState == Base.State.OnTeam)
				{
					friendlyBases.Add(b);
				}
			}
			return friendlyBases;
		}
	}

	/// <summary>
	/// The summed levels of this team's units.
	/// </summary>
	public int UnitCount
	{
		get
		{
			int count = 0;
			foreach (BasicUnit unit in GameController.Instance.allCurrentUnits)
			{
				if (unit != null && unit.Team == team)
				{
					count += unit.Level;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Called by addAIPLayer once team is set: the five powers with the uses the level gives this team
	/// (EnemyAIControl's counters; the levels give no defenders), and the reach of a base's help.
	/// </summary>
	public void init()
	{
		reports.Clear();
		messages.Clear();
		units.Clear();
		powerWait = 0;
		actions = new List<PowerAction>() { new LaserAction(), new CannonAction(), new BerserkerAction(), new DefenderAction(), new ReinforcementsAction() };
		foreach (PowerAction action in actions)
		{
			AIPowers.PowerType type;
			action.NumUses = System.Enum.TryParse(action.power, out type) ? EnemyAIControl.Instance.CheckAIPower(team, type) : 0;
		}
		// A base helps the bases under attack within the level's neighbour distance (Base.willReinforceDuringAttack).
		if (EnemyAIControl.Instance.personalities.ContainsKey(team))
		{
			EnemyAIControl.Instance.personalities[team].maxReinforcementDistanceOnAttack = GameController.Instance.NeighborDistance;
		}
	}

	/// <summary>
	/// One think step, after EnemyAIControl has refreshed the neighbour reports and handed out the units:
	/// stray units go home, bases under attack get help, the weakest target is attacked when the team can
	/// afford it, else bases heal and grow; targets of attacks get the attack powers.
	/// </summary>
	public void tick()
	{
		List<Base> friendlyBases = FriendlyBases;
		units.RemoveWhere(unit => unit == null || unit.Team != team);
		foreach (BasicUnit unit in units)
		{
			if (unit.currentState != BasicUnit.State.Idle || unit.baseTarget != null || unit.enemyUnitTarget != null)
			{
				continue;
			}
			// Berserkers go for the nearest enemy base by themselves (BasicUnit).
			if (unit.power == BasicUnit.Power.None)
			{
				Base home = EnemyAIControl.Instance.FindNearestFriendlyBase(unit.transform.position, team);
				if (home != null && Vector3.Distance(unit.transform.position, home.transform.position) > GameController.Instance.DetectionSize)
				{
					unit.SetMoveTarget(home.transform.position);
				}
			}
		}

		List<HelpMessage> received = messages;
		messages = new List<HelpMessage>();
		HashSet<Base> handled = new HashSet<Base>();
		foreach (HelpMessage m in received)
		{
			// A help message about an own base asks for its defence (with no threat, only for a look at the
			// powers); about another base, it names a target.
			if (!m.healGrow && m.referredBase.Team == team && m.referredBase.BaseState == Base.State.OnTeam && handled.Add(m.referredBase))
			{
				if (m.threatLevel > 0)
				{
					defend(m);
				}
				else
				{
					usePower(m, false);
				}
			}
		}
		bool attacking = attack(friendlyBases);
		foreach (HelpMessage m in received)
		{
			if (m.healGrow && !attacking)
			{
				grow(m);
			}
			else if (!m.healGrow && m.referredBase.Team != team && handled.Add(m.referredBase))
			{
				usePower(m, true);
			}
		}
	}

	/// <summary>
	/// Ages the reports; a report ends when its time is up, when the attacked base is taken or when the
	/// defended base is lost. Also counts down the wait for the next power.
	/// </summary>
	public void updateReports(float deltaTime)
	{
		powerWait -= deltaTime;
		for (int i = reports.Count - 1; i >= 0; i--)
		{
			Report report = reports[i];
			report.timeLeft -= deltaTime;
			bool owned = report.target != null && report.target.Team == team && report.target.BaseState == Base.State.OnTeam;
			if (report.timeLeft <= 0 || report.target == null || owned == report.attack)
			{
				reports.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Help messages wait for the next tick. A base that changed hands is no longer pending. Another
	/// team's power on a base next to ours makes us look at our powers for those bases.
	/// </summary>
	public void receiveMessage(Message message)
	{
		HelpMessage help = message as HelpMessage;
		if (help != null && help.referredBase != null)
		{
			messages.Add(help);
		}
		ConquerMessage conquer = message as ConquerMessage;
		if (conquer != null)
		{
			reports.RemoveAll(report => report.target == conquer.referredBase);
		}
		PowerUpMessage power = message as PowerUpMessage;
		if (power != null && power.team != team && power.referredBase != null && power.referredBase.neighbors != null)
		{
			foreach (Base neighbor in power.referredBase.neighbors)
			{
				if (neighbor.Team == team && neighbor.BaseState == Base.State.OnTeam)
				{
					HelpMessage check = new HelpMessage();
					check.referredBase = neighbor;
					messages.Add(check);
				}
			}
		}
	}

	public void assignUnit(BasicUnit unit)
	{
		units.Add(unit);
	}

	/// <summary>
	/// True when units were sent to target to take it (attack) or to defend it, and that is not over.
	/// </summary>
	public bool isBasePending(Base target, bool attack)
	{
		return reports.Exists(report => report.target == target && report.attack == attack);
	}

	public bool basePendingOfAttack(Base target)
	{
		return isBasePending(target, true);
	}

	public bool basePendingOfDefense(Base target)
	{
		return isBasePending(target, false);
	}

	/// <summary>
	/// While the attackers still outnumber the base's own units, own bases within reach send idle units
	/// to it, as many as it lacks, and the defence powers are weighed.
	/// </summary>
	void defend(HelpMessage m)
	{
		Base attacked = m.referredBase;
		int needed = m.threatLevel - attacked.UnitCount;
		if (needed <= 0 || basePendingOfDefense(attacked))
		{
			return;
		}
		reports.Add(new Report() { target = attacked, attack = false, timeLeft = pendingTime });
		foreach (Base helper in ByDistance(FriendlyBases, attacked.transform.position))
		{
			int idle = EnemyAIControl.Instance.GetCloseSameUnits(helper);
			if (idle > 0 && helper.willReinforceDuringAttack(attacked))
			{
				EnemyAIControl.Instance.SendUnits(attacked.transform.position, Mathf.Min(idle, needed), helper);
				needed -= idle;
				if (needed <= 0)
				{
					break;
				}
			}
		}
		usePower(m, false);
	}

	/// <summary>
	/// Sends idle units from the bases nearest to the weakest target, once together they are more than
	/// its threat level. False when no attack was started.
	/// </summary>
	bool attack(List<Base> friendlyBases)
	{
		if (friendlyBases.Count == 0)
		{
			return false;
		}
		HelpMessage m = EnemyAIControl.Instance.weakestTarget(team);
		Base target = m.referredBase;
		// weakestTarget adds 999 to a target the team cannot afford or that is already pending.
		if (target == null || m.threatLevel >= 999 || basePendingOfAttack(target))
		{
			return false;
		}
		int needed = m.threatLevel + 1;
		List<Base> origins = ByDistance(friendlyBases, target.transform.position);
		int idle = 0;
		foreach (Base origin in origins)
		{
			idle += EnemyAIControl.Instance.GetCloseSameUnits(origin);
		}
		if (idle < needed)
		{
			return false;
		}
		reports.Add(new Report() { target = target, attack = true, timeLeft = pendingTime });
		foreach (Base origin in origins)
		{
			int here = EnemyAIControl.Instance.GetCloseSameUnits(origin);
			if (here > 0)
			{
				EnemyAIControl.Instance.SendUnitsToCapture(origin, target, Mathf.Min(here, needed));
				needed -= here;
				if (needed <= 0)
				{
					break;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Merges the idle units at an own base into it, as many as it lacks to heal or grow; not while it
	/// is defended or while units leave it on an attack.
	/// </summary>
	void grow(HelpMessage m)
	{
		Base b = m.referredBase;
		if (b.Team != team || basePendingOfDefense(b) || EnemyAIControl.Instance.GetCloseUnits(b).Exists(unit => unit.baseTarget != null && unit.baseTarget != b))
		{
			return;
		}
		EnemyAIControl.Instance.MergeUnits(b.transform.position, m.threatLevel, b);
	}

	/// <summary>
	/// Evaluates every power on the message, for attack or defence, and executes the best scoring one
	/// that has uses left; at most one power per powerDelay.
	/// </summary>
	void usePower(HelpMessage m, bool attack)
	{
		if (powerWait > 0)
		{
			return;
		}
		PowerAction best = null;
		foreach (PowerAction action in actions)
		{
			action.reset();
			if (attack)
			{
				action.evaluateAttack(m, team);
			}
			else
			{
				action.evaluateDefense(m, team);
			}
			if (action.NumUses > 0 && action.score > 0 && (best == null || action.score > best.score))
			{
				best = action;
			}
		}
		if (best == null)
		{
			return;
		}
		int uses = best.NumUses;
		if (attack)
		{
			best.executeAttack(team);
		}
		else
		{
			best.executeDefense(team);
		}
		if (best.NumUses < uses)
		{
			powerWait = powerDelay;
			EnemyAIControl.ResetPowerupTimer();
		}
	}

	/// <summary>
	/// The bases sorted by their distance to a point, nearest first.
	/// </summary>
	public static List<Base> ByDistance(List<Base> bases, Vector3 point)
	{
		List<Base> sorted = new List<Base>(bases);
		sorted.Sort((a, b) => Vector3.Distance(a.transform.position, point).CompareTo(Vector3.Distance(b.transform.position, point)));
		return sorted;
	}
}
