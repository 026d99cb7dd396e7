/*
 * One listed room entry: SetRoomName fills its labels, and JoinRoom joins that room by name; each
 * does nothing unless Photon is connected and ready.
 */
using UnityEngine;

public class PvpRoom : Photon.MonoBehaviour {

	public string roomName;
	public UILabel label;
	public UILabel roomAmt;

	public void JoinRoom()
	{
		if (PhotonNetwork.connectedAndReady)
		{
			PvpController.Instance.SetPlayerName();
            PhotonNetwork.JoinRoom(roomName);
		}
	}

	public void SetRoomName(string name, string amountOfPlayers)
	{
		if (PhotonNetwork.connectedAndReady)
		{
			roomName = name;
			label.text = name;
			roomAmt.text = amountOfPlayers;
		}
	}
}
