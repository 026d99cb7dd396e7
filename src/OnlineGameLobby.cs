/*
 * Leaves the current Photon room on request; Update does nothing.
 */
using UnityEngine;

public class OnlineGameLobby: Photon.MonoBehaviour 
{
	private void Update() 
	{
	}

	public void LeaveGame()
	{
		PhotonNetwork.LeaveRoom();
	}
}
