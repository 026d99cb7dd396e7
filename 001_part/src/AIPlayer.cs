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

	public void init()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void tick()
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void updateReports(float deltaTime)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void receiveMessage(Message message)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public void assignUnit(BasicUnit unit)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public bool isBasePending(Base target, bool attack)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public bool basePendingOfAttack(Base target)
	{
		throw new System.NotImplementedException("issue 4");
	}

	public bool basePendingOfDefense(Base target)
	{
		throw new System.NotImplementedException("issue 4");
	}
}
