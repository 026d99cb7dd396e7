using System;

/// <summary>
/// Serializable so Unity can save these fields in the strategy editor and show them in the
/// inspector. Each field is one tuning knob read by code outside this class.
/// </summary>
[Serializable]
public class Strategy
{
	public string Name;
	public int TargetUnits; // Number of units the target base must have to trigger this strategy's transaction, 0 is any amount
	public int OwnUnits = 1; // Number of units the attacker's base must have to trigger this strategy's transaction, 0 is any amount
	public int NeighborUnits; // Number of units all neighbors must have to trigger this strategy's transaction, 0 is any amount
	public int HighestNeighborUnits; // Number of units a neighbor must have to trigger this strategy's transaction, 0 is any amount
	public bool OwnUnitsGreaterThan = true; // Is the attacker's base's unit count greater than, or equal from, OwnUnits 
	public bool TargetGreaterThan = true; // Is the defending team's base's unit count greater than, or equal from, TargetUnits 
	public bool NeighborUnitsGreaterThan = true; // Are the neighbors' unit counts greater than, or equal from, NeighborUnits
	public bool HighestNeighborUnitsGreaterThan = true; // Is the highest neighbor's unit count greater than, or equal from, HighestNeighborUnits 
	public bool SameTeam; // Do the neighbors have to be on the same team in order to trigger this strategy's transaction
	public bool Grow; // The attacker's base has the possibility to grow
	public bool Capture; // The defending base is captured. Only allow strategies with this, when TargetUnits = 0, to ensure the strategy has a proper finish in the event-case.
	public bool Attack = true; // Can this strategy offensively attack the owner of the target base.  Defend flags still attack.
	public bool Reinforce; // The attacking team's base reinforces a neighboring base
	public bool HealBase;// the attacking team's base heals itself.
	public bool laser; // Does the attacking team's personality use lasers?
	public bool cannon; // Does the attacking team's personality use cannons?
	public bool berserker;// Does the attacking team's personality use berserkers?
	public bool defender;// Does the attacking team's personality use defenders?
	public bool baseKiller;// Does the attacking team's personality use baseKiller?
	public bool reinforcements;// Does the attacking team's base have reinforcements?
	public bool growPowerup;  // Does the attacking team's base have a growth powerup?
	public int UnitsToSend = 5; // Number of units to send from the attacking team's base when this strategy's transaction is selected, usually 100%
	public float Chance = 1; // Percentage of chance this strategy is selected when its conditions are met, 100% means the only way to not trigger is if the target condition isn't met 
	public float Delay; // Number of seconds that need to pass before this strategy can be triggered.
	/// <summary>
	/// Kept private and not serialized, so the countdown is not saved with the strategy's settings.
	/// </summary>
	private float timer;
	
	/// <summary>
	/// The property has no checks, so any value, negative included, is stored as given.
	/// </summary>
	public float Timer
	{
		get { return timer;}
		set { timer = value;}
	}
	
	/// <summary>
	/// Not initialized here. Unity's serializer normally fills this in for assets, but a Strategy
	/// built with new leaves it null until it is assigned.
	/// </summary>
	public PostAttack bools;
}

/// <summary>
/// A plain set of flags picking the follow-up after an attack. Nothing here stops several of them
/// being true at once.
/// </summary>
[Serializable]
public class PostAttack
{
	public bool weakest;
	public bool self;
	public bool moreThenHighestNeighbor;
	public bool friendliesMoreThenEnemies;
	public bool defendFlag;
	public bool fullCapture;
	public bool halfCapture;
	public bool pointPriority;
}
