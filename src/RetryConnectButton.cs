/*
 * Restarts the lobby connection when this button receives OnClick.
 */
using UnityEngine;

public class RetryConnectButton : MonoBehaviour 
{
	[SerializeField]
	private OnlineLobby onlineStartScript;
	
	private void OnClick () 
	{
		onlineStartScript.StartConnection();
	}
}
