using UnityEngine;
using System.Collections.Generic;
using Playblazer;
using Events = Playblazer.Events;

/// <summary>
/// The Playblazer demo's "Matchmaking" scene: one button per friend of the signed-in user; the one
/// picked becomes the opponent that the Dashboard's "Start Game" hands to CoreGame.
/// </summary>
public class MatchmakingScene : MonoBehaviour {

	public static PBUser selected_oppn;

	private List<PBFriend> friends = new List<PBFriend>();

	// Use this for initialization
	void Start () {
		if (PBManager.User != null) {
			Events.Social.OnFriendListRetrieved += HandleOnFriendsRetrieved;
			PBManager.User.FetchFriends();
		}
		else {
			Debug.LogError("PBManager.User object is null?");
		}
	}

	void OnDestroy () {
		Events.Social.OnFriendListRetrieved -= HandleOnFriendsRetrieved;
	}

	void HandleOnFriendsRetrieved (List<PBFriend> friends, string TAG)
	{
		this.friends = friends;
	}

	void OnGUI() {
		GUILayout.BeginArea(new Rect(100, 50, Screen.width/2, Screen.height));
		GUILayout.Label("Select Opponent");
		foreach (PBFriend friend in friends) {
			string fname, lname;
			friend.user.attribs.TryGetValue("first_name", out fname);
			friend.user.attribs.TryGetValue("last_name", out lname);
			if (GUILayout.Button(fname + " " + lname))
			{
				selected_oppn = friend.user;
				Application.LoadLevel("Dashboard");
			}
		}
		if (GUILayout.Button("Back to Dashboard"))
		{
			Application.LoadLevel("Dashboard");
		}
		GUILayout.EndArea();
	}
}
