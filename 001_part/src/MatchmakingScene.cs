using UnityEngine;
using Playblazer;

/// <summary>
/// The Playblazer demo's "Matchmaking" scene: the opponent picked there is read by the Dashboard's
/// "Start Game". Its screen comes with issue 9.
/// </summary>
public class MatchmakingScene : MonoBehaviour {

	public static PBUser selected_oppn;
}
