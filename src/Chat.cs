using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The room's chat: the players in the room and the last lines said, sent to everyone in the room.
/// </summary>
public class Chat : Photon.MonoBehaviour {

	public UILabel playerListLabel;
	public UILabel chatLabel;
	public int maxLines = 8;

	private List<string> lines = new List<string>();

	/// <summary>
	/// Refreshes the list of players in the room.
	/// </summary>
	public void PlayerJoined()
	{
		string names = string.Empty;
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
		{
			names += p.name + "\n";
		}
		playerListLabel.text = names;
	}

	public void ClearChat()
	{
		lines.Clear();
		chatLabel.text = string.Empty;
	}

	/// <summary>
	/// Sends a line to every player in the room, this one included.
	/// </summary>
	public void SendCustomTextLine(string line)
	{
		photonView.RPC("AddLine", PhotonTargets.All, line);
	}

	[RPC]
	public void AddLine(string line)
	{
		lines.Add(line);
		if (lines.Count > maxLines)
		{
			lines.RemoveAt(0);
		}
		chatLabel.text = string.Join("\n", lines.ToArray());
	}
}
