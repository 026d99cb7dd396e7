/// <summary>
/// Tells the AI players that a team used a power on referredBase; nearestBase is the base nearest
/// to it.
/// </summary>
public class PowerUpMessage : Message
{
	public string powerUp;
	public Base referredBase;
	public string team;
	public Base nearestBase;
}
