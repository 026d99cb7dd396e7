using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A unit on the map. It belongs to a team, has a level (its strength), may carry a power, and moves,
/// captures, fights and merges. Its object is tagged Team+"Unit" and its name holds "Unit" and the
/// team colour.
/// </summary>
public class BasicUnit : MonoBehaviour
{
	/// <summary>
	/// Idle units wait where they are; Moving ones walk to a point, a base or an enemy unit;
	/// Deactivating ones are dying.
	/// </summary>
	public enum State {
		Idle,
		Deactivating,
		Moving,
	}

	/// <summary>
	/// The one power enum of a unit; None is a plain unit.
	/// </summary>
	public enum Power {
		None,
		Defender,
		Berserk,
	}

	public string Team;
	/// <summary>
	/// Numbered as Base.teamIdentifier.
	/// </summary>
	public int teamIdentifier;
	public int level;
	public State currentState;
	public Power power;
	// Targets are set at run time.
	[System.NonSerialized]
	public Base homeBase;
	[System.NonSerialized]
	public Base baseTarget;
	[System.NonSerialized]
	public BasicUnit enemyUnitTarget;
	public bool nearBase;
	/// <summary>
	/// Set by slow zones (LocalSpeedModifier); 1 is normal speed.
	/// </summary>
	public float speedMultiplier = 1f;
	/// <summary>
	/// World units a second.
	/// </summary>
	public float speed = 2f;
	/// <summary>
	/// The size of a level 1 unit; a unit of level n is sqrt(n) times as wide.
	/// </summary>
	public float baseSize = .3f;

	Vector3 moveTarget;

	/// <summary>
	/// The same value as level.
	/// </summary>
	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	/// <summary>
	/// Makes this a unit of the team: its tag, its name and its size for the level.
	/// </summary>
	public void SetTeam(string team, int newLevel)
	{
		Team = team;
		gameObject.tag = team + "Unit";
		gameObject.name = team + "Unit";
		level = newLevel;
		Resize();
	}

	void Resize()
	{
		float size = baseSize * Mathf.Sqrt(level);
		transform.localScale = new Vector3(size, size, size);
	}

	public void SetSingleUnitSpeedMultiplier(float multiplier)
	{
		speedMultiplier = multiplier;
	}

	void Update()
	{
		// A waiting berserker, of whichever team, goes for the nearest base another team owns.
		if (currentState == State.Idle && power == Power.Berserk)
		{
			List<Base> enemies = AIPlayer.ByDistance(GameController.Instance.normalBases.FindAll(b => b != null && b.Team != Team && b.BaseState == Base.State.OnTeam), transform.position);
			if (enemies.Count > 0)
			{
				CaptureBase(enemies[0]);
			}
		}
		if (currentState != State.Moving || GameController.GamePaused)
		{
			return;
		}
		// A chased unit that died ends the chase.
		if (enemyUnitTarget != null && enemyUnitTarget.currentState == State.Deactivating)
		{
			enemyUnitTarget = null;
			if (baseTarget == null)
			{
				currentState = State.Idle;
				return;
			}
		}
		Vector3 target = enemyUnitTarget != null ? enemyUnitTarget.transform.position : baseTarget != null ? baseTarget.transform.position : moveTarget;
		float reach = enemyUnitTarget != null ? (transform.localScale.x + enemyUnitTarget.transform.localScale.x) / 2 : baseTarget != null ? baseTarget.unitCollisionZone.radius : 0f;
		Vector3 toTarget = target - transform.position;
		toTarget.z = 0;
		float step = speed * speedMultiplier * Time.deltaTime;
		if (toTarget.magnitude - reach <= step)
		{
			transform.position += toTarget.normalized * Mathf.Max(0f, toTarget.magnitude - reach);
			Arrive();
		}
		else
		{
			transform.position += toTarget.normalized * step;
		}
	}

	void Arrive()
	{
		if (enemyUnitTarget != null)
		{
			Fight(enemyUnitTarget);
			return;
		}
		if (baseTarget != null)
		{
			ReachBase(baseTarget);
			return;
		}
		currentState = State.Idle;
	}

	/// <summary>
	/// At a base of its own team the unit joins it while it is short of full health, else waits
	/// beside it; any other base it attacks or helps to take with its level, and it is spent.
	/// </summary>
	void ReachBase(Base target)
	{
		baseTarget = null;
		if (target.Team == Team && target.BaseState == Base.State.OnTeam)
		{
			if (target.Health < target.MaxHealth)
			{
				// Online, every player's copy of the base takes the change.
				if (GameController.Instance.onlineMode)
				{
					target.RaiseHealthRPC(Team, level, transform.position);
				}
				else
				{
					target.RaiseHealth(Team, level, transform.position);
				}
				Death();
				return;
			}
			homeBase = target;
			currentState = State.Idle;
			return;
		}
		if (GameController.Instance.onlineMode)
		{
			target.LowerHealthRPC(Team, level, transform.position);
		}
		else
		{
			target.LowerHealth(Team, level, transform.position);
		}
		Death();
	}

	/// <summary>
	/// Two units of different teams that meet take the smaller level off each other.
	/// </summary>
	void Fight(BasicUnit enemy)
	{
		if (enemy.currentState == State.Deactivating || currentState == State.Deactivating)
		{
			return;
		}
		int damage = Mathf.Min(level, enemy.level);
		enemy.Downgrade(damage);
		Downgrade(damage);
		if (currentState != State.Deactivating && enemyUnitTarget == enemy)
		{
			enemyUnitTarget = null;
			currentState = baseTarget != null ? State.Moving : State.Idle;
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		BasicUnit enemy = other.GetComponent<BasicUnit>();
		if (enemy != null && enemy.Team != Team)
		{
			Fight(enemy);
		}
	}

	/// <summary>
	/// Walks to the point and waits there.
	/// </summary>
	public void SetMoveTarget(Vector3 target)
	{
		baseTarget = null;
		enemyUnitTarget = null;
		moveTarget = target;
		currentState = State.Moving;
	}

	/// <summary>
	/// Walks to the base: an enemy or unaligned base it attacks, its own it joins.
	/// </summary>
	public void CaptureBase(Base target)
	{
		enemyUnitTarget = null;
		baseTarget = target;
		currentState = State.Moving;
	}

	/// <summary>
	/// Walks to the base at basePosition to join it (heal it or make it grow).
	/// </summary>
	public void MergeToBase(Vector3 basePosition, Base target)
	{
		CaptureBase(target);
		moveTarget = basePosition;
	}

	/// <summary>
	/// Goes for the enemy unit that threatens its base.
	/// </summary>
	public void DefendBaseAgainst(BasicUnit enemy)
	{
		enemyUnitTarget = enemy;
		currentState = State.Moving;
	}

	/// <summary>
	/// A unit across the edge of the selection circle leaves half its level (rounded down) behind,
	/// as a new unit beside it on the side away from the centre; this unit keeps the rest.
	/// </summary>
	public void Split(Vector3 selectionCentre)
	{
		int leftBehind = level / 2;
		if (leftBehind <= 0)
		{
			return;
		}
		Vector3 away = transform.position - selectionCentre;
		away.z = 0;
		GameObject half = (GameObject)Instantiate(gameObject, transform.position + away.normalized * transform.localScale.x, transform.rotation);
		half.transform.parent = transform.parent;
		BasicUnit unit = half.GetComponent<BasicUnit>();
		unit.homeBase = homeBase;
		unit.currentState = State.Idle;
		unit.SetTeam(Team, leftBehind);
		GameController.Instance.allCurrentUnits.Add(unit);
		level -= leftBehind;
		Resize();
	}

	/// <summary>
	/// Loses levels; at 0 the unit dies.
	/// </summary>
	public void Downgrade(int levels)
	{
		level -= levels;
		if (level <= 0)
		{
			Death();
		}
		else
		{
			Resize();
		}
	}

	/// <summary>
	/// The unit leaves the game: out of the unit lists and the bases' watch, with its death effect.
	/// </summary>
	public void Death()
	{
		if (currentState == State.Deactivating)
		{
			return;
		}
		currentState = State.Deactivating;
		GameController.Instance.allCurrentUnits.Remove(this);
		GameController.Instance._selectedUnits.Remove(this);
		foreach (Base b in GameController.Instance.normalBases)
		{
			b.EnemyDestroyed(collider2D);
		}
		if (GameController.Instance.unitDeathStack.Count > 0)
		{
			GameObject effect = GameController.Instance.unitDeathStack.Pop();
			effect.transform.position = transform.position;
			effect.GetComponent<DestroyParticle>().RunParticle(GameController.Instance.TeamColor(Team));
		}
		Destroy(gameObject);
	}
}
