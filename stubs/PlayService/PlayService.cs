// Stand-in for the play-service plugin component that JSUseExample messages (the plugin is not available here): it connects in-process at once and says so.
using UnityEngine;

/// <summary>Sits on the same GameObject as JSUseExample and answers its "ConnectToPlaySertivce" message.</summary>
public class PlayService : MonoBehaviour
{
	public void ConnectToPlaySertivce()
	{
		SendMessage("PlayerConnectd", SendMessageOptions.DontRequireReceiver);
	}
}
