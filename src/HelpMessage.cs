/// <summary>
/// Tells an AI player about a base that needs help (defence, or healing and growing when healGrow)
/// or that is a target. threatLevel is how much is needed there.
/// </summary>
public class HelpMessage : Message
{
	public Base referredBase;
	public int threatLevel;
	public int defensiveLevel;
	public bool healGrow;
}
