using UnityEngine;
using Playblazer;

/// <summary>
/// Fetches leaderboards for the current user and draws a title with a back button.
/// </summary>
public class LeaderboardScene : MonoBehaviour {

	public GUISkin LBSkin;

	private PBUser cur_user;

	private LBEntry user_lb_entry;
	private PBLeaderboard global_board, friends_board;

	// Use this for initialization
	void Start() {
		// Without a logged-in user nothing is fetched and no handlers are registered.
		if (PBManager.User != null) {
			cur_user = PBManager.User;
			
			// Handlers go on before the fetch calls so a quick reply is not missed.
			RegisterEventHandlers();
			
			//fetch global AND leaderboard (top 100 entries) -- can specify tags
			//we are fetching them combined, so we don't have to fetch the user's rank and the lb
			cur_user.FetchLeaderboards(LBType.CURRENT,0,100);
			PBManager.FetchGlobalLeaderboards(LBType.CURRENT,0,100);
		}
		else {
			Debug.LogError("PBManager.User object is null?");
		}
	}
	
	/// <summary>
	/// Handlers are added to static events and removed when this scene's object goes.
	/// </summary>
	void RegisterEventHandlers() {
		Events.Leaderboards.OnGlobalLBRetrieved += HandleOnGlobalLBRetrieved;
		Events.Leaderboards.OnUserLBRetrieved += HandleOnUserLBRetrieved;
	}

	void OnDestroy() {
		Events.Leaderboards.OnGlobalLBRetrieved -= HandleOnGlobalLBRetrieved;
		Events.Leaderboards.OnUserLBRetrieved -= HandleOnUserLBRetrieved;
	}
	
	/// <summary>
	/// Holds the user's own entry and both boards from the combined fetch; own and global must not
	/// be null, as they are read right away.
	/// </summary>
	void HandleOnUserLBRetrieved (LBEntry own, PBLeaderboard global, PBLeaderboard friends, string TAG)
	{
		this.user_lb_entry = own;
		this.global_board = global;
		this.friends_board = friends;
		
		Debug.Log("my rank: global => " + own.rank + ", friends => " + own.rank_friends + ", score => " + own.score);
		
		Debug.Log("  User LB Type (global) = " + global.type);
		foreach(LBEntry lb in global.entries) {
			Debug.Log("\tUSER LB - Global entry score: " + lb.score);
		}
	}
	
	void HandleOnGlobalLBRetrieved (PBLeaderboard global, string TAG)
	{
		Debug.Log("Global LB (type = " + global.type + ") fetched with " + global.entries.Count + " entries");
	}
	
	void OnGUI() {
		GUI.skin = LBSkin;
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height));
		
		GUILayout.Box(string.Empty, LBSkin.GetStyle("Box"));
		
		GUILayout.BeginHorizontal();
		
		// GUI.Label and GUI.Button use fixed pixel rects and ignore the surrounding GUILayout
		// area.
		GUI.Label(new Rect(100, 50, Screen.width/2, Screen.height/2), "Leaderboards");
		if(GUI.Button(new Rect(100, 70, 200, 30), "Back to Dashboard")) {
			Application.LoadLevel("Dashboard");
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
