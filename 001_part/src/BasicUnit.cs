using UnityEngine;

/// <summary>
/// A unit on the map. It belongs to a team, has a level (its strength), may carry a power, and moves,
/// captures, fights and merges. Its object is tagged Team+"Unit" and its name holds "Unit" and the
/// team colour.
/// </summary>
public class BasicUnit : MonoBehaviour
{
	public enum State {
		Idle,
		Deactivating,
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
	/// The same value as level.
	/// </summary>
	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	public void SetSingleUnitSpeedMultiplier(float multiplier)
	{
		speedMultiplier = multiplier;
	}

	public void SetMoveTarget(Vector3 target)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void CaptureBase(Base target)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void MergeToBase(Vector3 basePosition, Base target)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void DefendBaseAgainst(BasicUnit enemy)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void Split(Vector3 selectionCentre)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void Downgrade(int levels)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void Death()
	{
		throw new System.NotImplementedException("issue 3");
	}
}
