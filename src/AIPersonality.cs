/// <summary>
/// Tuning of one AI team, kept in EnemyAIControl.personalities by colour.
/// </summary>
public class AIPersonality
{
	public float maxReinforcementDistanceOnAttack;
}
