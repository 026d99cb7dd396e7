using UnityEngine;

/// <summary>
/// Sits on the EnemyAIControl object and hears of the AI's attacks (SendMessage "AcceptAttackReport")
/// so the AI can back them with powers: the attacking team's player is told of the target, and on its
/// next tick it evaluates its attack powers on it.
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
		AIPlayer player = GetComponent<EnemyAIControl>().getAIPlayer(report.attacker.Team);
		if (player != null)
		{
			HelpMessage message = new HelpMessage();
			message.referredBase = report.target;
			player.receiveMessage(message);
		}
	}
}
