using UnityEngine;

/// <summary>
/// Sits on the EnemyAIControl object and hears of the AI's attacks (SendMessage "AcceptAttackReport")
/// so the AI can back them with powers.
/// </summary>
public class EnemyAIPowerupController : MonoBehaviour
{
	/// <summary>
	/// One attack: the base the units leave and the base they are sent to.
	/// </summary>
	public class AttackReport
	{
		public Base attacker;
		public Base target;
	}

	public void AcceptAttackReport(AttackReport report)
	{
		throw new System.NotImplementedException("issue 4");
	}
}
