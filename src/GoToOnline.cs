/*
 * Button handler for moving between screens and the online lobby, with the path chosen by two
 * Inspector flags. goBack ends the lobby connection. goToOnline marks this player not ready for
 * everyone, resets the ready indicators, leaves the Photon room and transitions. With neither flag
 * set, it transitions first and then starts the connection. With both set, both of the first two
 * branches run.
 */
using UnityEngine;

public class GoToOnline : MonoBehaviour
{
	
	[SerializeField]
    private OnlineLobby onlineStartScript;
    [SerializeField]
    private bool goBack;
    [SerializeField]
    private bool goToOnline;
    public string targetScreenName = "Online Lobby GameScreen";
    [SerializeField]
	private GameObject info;
	
    public void StartPVP() {
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		// info is optional and is hidden only when assigned.
		if (info){
			info.SetActive(false);
		}
		if (goBack) {
			onlineStartScript.EndConnection();
		}
		if (goToOnline){
			// AllBuffered keeps the call on the room so players who join later also receive it.
			PvpController.Instance.photonView.RPC("PlayerNotReady", PhotonTargets.AllBuffered, PvpController.Instance.PlayerColor(PvpController.Instance.Player));
			PvpController.Instance.ready.enabled = true;
			PvpController.Instance.notready.enabled = false;
			PhotonNetwork.LeaveRoom();
			ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
		}
		if (!goBack && !goToOnline){
			ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
			onlineStartScript.StartConnection();
		}
	}
}
