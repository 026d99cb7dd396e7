/*
 * Draws a Connect button whose click sends a message to this GameObject's components, and logs two
 * connection callbacks when they are invoked.
 */
using UnityEngine;

[System.Serializable]
public class JSUseExample : MonoBehaviour {
	
	public void OnGUI () {
		if(GUI.Button(new Rect(10, 70, 200, 70), "Connect")) {
			gameObject.SendMessage("ConnectToPlaySertivce");
        }
    }

	public void PlayerConnectd() {
		Debug.Log ("Player Connected Event received");
	}

	public void PlayerDisconected() {
		Debug.Log ("Player Disconected Event received");
	}
	
}
