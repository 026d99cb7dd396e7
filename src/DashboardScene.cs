/*
 * Shows the dashboard for the signed-in PBManager.User. Start subscribes to notification messages,
 * which OnDestroy unsubscribes, and logs each wallet currency. Every OnGUI pass draws the user's
 * name and picture, buttons for Facebook invites, leaderboards, matchmaking and starting a game,
 * and one button per active session awaiting the user's reply. Clicking a session button stores
 * that session and its opponent. Start Game hands them to CoreGameScene through its static fields.
 * Escape loads the "Welcome" scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Playblazer;
using Events = Playblazer.Events;

public class DashboardScene : MonoBehaviour {

	public GUISkin DashboardSkin;

	private PBUser cur_user;
	private MyChatHandler chat_handler;

	private PBSession selected_session = null;
	public PBUser selected_oppn = null;

	// Use this for initialization
	void Start () {
		if (PBManager.instance != null)
		{
			Debug.Log("Dashboard: Found PBManager instance..");
			cur_user = PBManager.User;
			
			// The event is static, so this handler stays attached until OnDestroy removes it.
			Events.Notifications.OnNotificationMsgsReceived += HandleNotificationMsgs;

			dumpWallet(cur_user);
		}
		else
		{
			Debug.LogError("Dashboard: PBManager instance NOT FOUND !!!");
		}
	}
	
	void OnDestroy () {
		Events.Notifications.OnNotificationMsgsReceived -= HandleNotificationMsgs;
	}
	
	void dumpWallet(PBUser user)
	{
		foreach(KeyValuePair<string, float> kvp in user.wallet.currencies) {
			Debug.Log("currency: "+kvp.Key + ", value: " + kvp.Value);
		}
	}

	void HandleNotificationMsgs (List<PBNotificationMessage> msgs, string TAG)
	{
		foreach(PBNotificationMessage msg in msgs)
		{
			switch (msg.type)
			{
				case PBMsgType.MATCH_CHALLENGE:
				{
					break;
				}
				case PBMsgType.MATCH_CHALLENGE_ACCEPT:
				{
					break;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape))
		{
			Application.LoadLevel("Welcome");
		}
	}

	void OnGUI() {
		GUI.skin = DashboardSkin;

		GUILayout.BeginArea(new Rect(0,0,Screen.width, Screen.height));
		GUILayout.Box(string.Empty, DashboardSkin.GetStyle("user_info"));
		GUILayout.BeginHorizontal();
		if (cur_user != null) {
			string fname, lname;
			cur_user.attribs.TryGetValue("first_name", out fname);
			cur_user.attribs.TryGetValue("last_name", out lname);
			// The label uses the first name plus the upper-cased initial of the last name, so
			// first "a" and last "b" show as "a B.".
			if (!string.IsNullOrEmpty(fname) && !string.IsNullOrEmpty(lname))
			{
				string name = string.Format("{0} {1}.",fname,lname.ToUpper()[0]);
				GUILayout.Label(name, DashboardSkin.GetStyle("user_info"));
			}
			else
			{
				GUILayout.Label("Unknown User", DashboardSkin.GetStyle("user_info"));
			}
			if (cur_user.picture != null){
				GUILayout.Label(cur_user.picture);
			}
			// Runs on every OnGUI call and calls LoadPicture for every user of every active
			// session.
			LoadImagesForAllUsers();
			if (GUILayout.Button("Invite FB Friends"))
			{
				// The invite callback logs the result text and then quits the application.
				FB.AppRequest(
					message: "Please accept this invite",
					to: null,
					filters: "",
					excludeIds: null,
					maxRecipients: null,
					data: "",
					title: "Test - Invite friends",
					callback: result => 
					  {
							FbDebug.Log("Invite Result: " + result.Text);
							Application.Quit();
					  }
					);
			}
			if (GUILayout.Button("Show Leaderboards"))
			{
				Application.LoadLevel("Leaderboards");
			}
			if (GUILayout.Button("Select Opponent"))
			{
				Application.LoadLevel("Matchmaking");		
			}
			if (GUILayout.Button("Start Game"))
			{
				// The static fields are assigned after the load is requested. An opponent picked
				// in MatchmakingScene takes precedence over one chosen from the session list
				// below.
				Application.LoadLevel("CoreGame");

				if (selected_session != null)
				{
					CoreGameScene.session = selected_session;
				}
				if (MatchmakingScene.selected_oppn != null)
				{
					NGUIDebug.Log(string.Format("oppn selected - {0} {1}",MatchmakingScene.selected_oppn.mode,
					                            MatchmakingScene.selected_oppn.id));
					CoreGameScene.oppn = MatchmakingScene.selected_oppn;
				}
				else if (selected_oppn != null) {
					CoreGameScene.oppn = selected_oppn;
				}
			}
			GUILayout.BeginVertical();
			GUI.Label(new Rect(500,30+40,300,30), "Current active sessions to reply:");
			// Session buttons are placed at y = 50 * i, so the first one sits at 100, the next at
			// 150.
			int i = 2;
			Dictionary<string, PBSession> sessions = cur_user.active_sessions;
			foreach (KeyValuePair<string,PBSession> session in sessions) {
				string sid = session.Key;
				PBSession s = session.Value;
				PBUser oppn_user = null;
				Dictionary<PBUser,string> users = s.users;
				string state = users[cur_user];
				// Sessions where the current user's own state is "waiting", in any case, are left
				// out.
				if (state.ToLower().CompareTo("waiting") == 0)
				{
					continue;
				}
				// The opponent is the first user who is not the current user; sessions with no
				// such user are skipped.
				foreach (KeyValuePair<PBUser,string> kvp in users) {
					PBUser u = kvp.Key;
					if (cur_user.Equals(u))
					{
						continue;
					}
					oppn_user = u;
					break;
				}
				if (oppn_user == null) {
					continue;
				}
				RoundScore score = s.getRoundScoreForUser(oppn_user);
				if (GUI.Button(new Rect(500,50*i,500,30),string.Format("sess id: {0}, score to beat: {1}",sid, score.score)))
				{
					// Copies every non-null identity attribute listed in PBUser.ID_ATTRS into mode
					// and id; when several match, the last one wins.
					foreach (KeyValuePair<string,string> id in oppn_user.attribs) {
						if (id.Value != null && PBUser.ID_ATTRS.Contains(id.Key))
						{
							oppn_user.mode = PBUser.getServiceForMode(id.Key);
							oppn_user.id = id.Value;
						}
					}
					selected_session = s;
					selected_oppn = oppn_user;
				}
				i++;
			}
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	private void LoadImagesForAllUsers()
	{
		Dictionary<string, PBSession> sessions = cur_user.active_sessions;
		foreach (PBSession session in sessions.Values) {
			foreach (PBUser user in session.users.Keys) {
				user.LoadPicture();
			}
		}
	}


	

}
