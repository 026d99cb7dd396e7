/// <summary>
/// Tells an AI player that a base changed hands, from previousTeam to currentTeam.
/// </summary>
public class ConquerMessage : Message
{
	public string previousTeam;
	public string currentTeam;
	public Base referredBase;
}
