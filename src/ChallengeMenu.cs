using UnityEngine;
using System.Collections.Generic;
using Playblazer;

/// <summary>
/// The panel that shows an incoming friend challenge (a Playblazer notification) and lets the player
/// accept it (join the challenger's room) or reject it. It is active only while a challenge is open.
/// </summary>
public class ChallengeMenu : MonoBehaviour {

	public static ChallengeMenu instance;

	/// <summary>
	/// The challenger's Playblazer id ("senderFBid" of the invite); their room is "FRIEND" + this id.
	/// </summary>
	private string latestChallengerID;

	public string LatestChallengerName { get; private set; }

	public UILabel challengeLabel;

	private PBUser latestChallenger;

	void Awake()
	{
		instance = this;
	}

	public string GetLatestChallengerID()
	{
		return latestChallengerID;
	}

	/// <summary>
	/// An invite opens the panel with the challenger's name; the challenger's cancel closes it. Other
	/// messages (those with no "invite", such as a scene's scored challenge) are left alone.
	/// </summary>
	public void OnChallengeNotificationReceived(List<PBNotificationMessage> msgs, string TAG)
	{
		foreach (PBNotificationMessage msg in msgs)
		{
			if (!msg.data.ContainsKey("invite")) continue;
			string sender = msg.data["senderFBid"];
			if (msg.data["invite"] == "yes")
			{
				latestChallengerID = sender;
				latestChallenger = msg.sender;
				LatestChallengerName = msg.data["name"];
				challengeLabel.text = LatestChallengerName + " challenges you to a duel!";
				gameObject.SetActive(true);
			}
			else if (msg.data.ContainsKey("cancel") && sender == latestChallengerID)
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Joins the challenger's room.
	/// </summary>
	public void AcceptChallenge()
	{
		gameObject.SetActive(false);
		PvpController.Instance.JoinMatchFriend(latestChallengerID);
	}

	/// <summary>
	/// Tells the challenger no and closes the panel.
	/// </summary>
	public void RejectChallenge()
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("senderFBid", PBManager.User.id);
		data.Add("name", PBManager.User.attribs["first_name"] + " " + PBManager.User.attribs["last_name"]);
		data.Add("invite", "no");
		PBManager.PostNotification(latestChallenger, "Not now", data, null, null, -1, false, null);
		gameObject.SetActive(false);
	}
}
