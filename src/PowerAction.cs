/// <summary>
/// One power an AI player can use (CannonAction, LaserAction, BerserkerAction, DefenderAction,
/// ReinforcementsAction). The player evaluates each action on a HelpMessage, which sets selected and
/// score, and executes the best one. A power with no use for attack or defence keeps these versions.
/// </summary>
public class PowerAction
{
	/// <summary>
	/// The power's name: "cannon", "laser", "berserker", "defender" or "reinforcements".
	/// </summary>
	public string power;
	/// <summary>
	/// Uses left; each execute spends one.
	/// </summary>
	public int NumUses;
	public Base selected;
	public int score;

	public virtual void evaluateDefense(HelpMessage m, string team)
	{
	}

	public virtual void evaluateAttack(HelpMessage m, string team)
	{
	}

	public virtual void executeDefense(string team = "none")
	{
	}

	public virtual void executeAttack(string team = "none")
	{
	}

	public virtual void reset()
	{
		score = 0;
	}
}
