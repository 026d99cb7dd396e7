using UnityEngine;
using Playblazer;

/// <summary>
/// The Playblazer demo's "Challenge" scene: CoreGame hands it the opponent, the session, whether the
/// game was completed and the time score. Its screen comes with issue 9.
/// </summary>
public class ChallengeScene : MonoBehaviour {

	public static PBUser oppn;
	public static bool completed;
	public static PBSession session;
	public static long score;
}
