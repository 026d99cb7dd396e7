using UnityEngine;

/// <summary>
/// The PvP start button. A click (or the master, once both players are ready) asks the spawner to
/// load the arena; GoToGameScreen moves a joining player to the level screen.
/// </summary>
public class StartPvp : MonoBehaviour {

	public static StartPvp instance;

	public PvpSpawner pvpSpawner;

	public string targetScreenName = "Level GameScreen";

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// NGUI sends OnClick; PvpController.PlayerReadyUp also calls it on the master.
	/// </summary>
	public void OnClick()
	{
		pvpSpawner.StartLevelRPC();
	}

	public void GoToGameScreen()
	{
		ScreenController.ScreenTransition(ScreenController.TransitionType.New, targetScreenName, ScreenController.OverlayMode.Deactivate);
	}
}
