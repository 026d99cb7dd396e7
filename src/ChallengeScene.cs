using UnityEngine;
using System.Collections.Generic;
using Playblazer;

/// <summary>
/// The Playblazer demo's "Challenge" scene: CoreGame hands it the opponent, the session, whether the
/// game was completed and the time score. It shows the time and posts it to the opponent.
/// </summary>
public class ChallengeScene : MonoBehaviour {

	public static PBUser oppn;
	public static bool completed;
	public static PBSession session;
	public static long score;

	private string status = string.Empty;

	void OnGUI() {
		GUILayout.BeginArea(new Rect(100, 50, Screen.width/2, Screen.height));
		// Split as CoreGame's timer splits its ticks, so the time reads as it did there.
		string time = string.Format(CoreGameScene.DEFAULT_TIME_FORMAT, score / 3600, score / 60 % 60, score % 60);
		GUILayout.Label(completed ? "Your time: " + time : "Game not completed");
		if (oppn == null)
		{
			GUILayout.Label("No opponent selected");
		}
		else if (completed && status.Length == 0)
		{
			string fname, lname;
			oppn.attribs.TryGetValue("first_name", out fname);
			oppn.attribs.TryGetValue("last_name", out lname);
			if (GUILayout.Button("Challenge " + fname + " " + lname))
			{
				PostResult(time);
				status = "Result sent to " + fname + " " + lname;
			}
		}
		if (status.Length > 0)
		{
			GUILayout.Label(status);
		}
		if (GUILayout.Button("Back to Dashboard"))
		{
			Application.LoadLevel("Dashboard");
		}
		GUILayout.EndArea();
	}

	/// <summary>
	/// Sends the time to the opponent's notifications: a new challenge, or the answer to the session
	/// this game was played for.
	/// </summary>
	void PostResult(string time) {
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["score"] = score.ToString();
		PBMsgType type = (session == null) ? PBMsgType.MATCH_CHALLENGE : PBMsgType.MATCH_CHALLENGE_ACCEPT;
		PBManager.PostNotification(oppn, "Beat my time: " + time, data, type, null, -1, false, null);
	}
}
