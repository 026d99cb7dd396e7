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

	void Awake()
	{
		instance = this;
	}

	public string GetLatestChallengerID()
	{
		return latestChallengerID;
	}

	public void OnChallengeNotificationReceived(List<PBNotificationMessage> msgs, string TAG)
	{
		throw new System.NotImplementedException("issue 8");
	}

	public void AcceptChallenge()
	{
		throw new System.NotImplementedException("issue 8");
	}

	public void RejectChallenge()
	{
		throw new System.NotImplementedException("issue 8");
	}
}
