using UnityEngine;

// Button that activates a panel with the help of screenController.
public class ActivatePanelButton : MonoBehaviour {

	/// <summary>Specifying a bool to check whether or not we need to restart the level.</summary>
	public bool replayLevel;

	/// <summary> Specifying a bool to check if the next button was pressed.</summary>
	public bool playNext;

	[SerializeField]
	private bool hasButtonAnim = false;

	public GameController controller;

	/// <summary>The targeted screen to transition to.</summary>
	public GameScreen targetScreen;

	/// <summary>How to transition to the screen.</summary>
	public ScreenController.TransitionType transitionType;

	/// <summary>How to handle screens that overlap the current screen.</summary>
	public ScreenController.OverlayMode overlayMode;

	public GameScreen.Anchor targetScreenAnchor;

	/// <summary>Transitions to the target screen using information supplied in the editor.</summary>
	public void OnClick()
	{
		// While the button animation is in use, clicks do nothing here, and ButtonAnim does the
		// same work.
		if(hasButtonAnim) return; 

		if (replayLevel) {

			// Time will be set back to normal before the new level is loaded.
			Time.timeScale = 1f;

			if (controller) {
				controller.ReplayLevel();
			}

		} else if (playNext) {
			Time.timeScale = 1f;
			controller.PlayNext(); // the next level name variable string is loaded when the first level is completed.

		} else {

			// The game scene is destroyed before the transition so the menu does not open over
			// live gameplay.
			controller.DestroyGameScene();

			targetScreen.anchorPosition = targetScreenAnchor;
			ScreenController.ScreenTransition (transitionType, targetScreen, overlayMode);

			// Restores time scale because the game may have been paused at zero.
			Time.timeScale = 1f;

			// starts playing the Main Menu .
			AudioPlayback.MainMenuMusic.Clip = LookAndFeelController.MainMenuThemeMusic.audioClip;
			AudioPlayback.MainMenuMusic.FadeIn();
		
			controller.ReplayLevelThroughLoadout();
		}
		
		// Will remove the screen after the transition.
		ScreenController.ScreenTransition(ScreenController.TransitionType.Remove,transform.root.GetComponent<GameScreen>(),ScreenController.OverlayMode.Deactivate);
	}

	public void ButtonAnim()
	{

		if (replayLevel) {
			
			// Time will be set back to normal before the new level is loaded.
			Time.timeScale = 1f;

			if (controller) {
				controller.ReplayLevel();
			}

		} else if (playNext) {

			// Time will be set back to normal before the new level is loaded.
			Time.timeScale = 1f;

			controller.PlayNext(); // the next level name variable string is loaded when the first level is completed.

		} else {

			int index = 0;
			// Level sets and LatestLevel share one index, so the list order must match the
			// controller's numbering.
			foreach(LevelSet set in LevelSelector.instance.levelList.levelSets){
				GameObject button = GameController.Instance.LatestLevel(index);
				index++;
				set.SnapToLevel(button);
			}
			
			controller.DestroyGameScene();

			targetScreen.anchorPosition = targetScreenAnchor;
			ScreenController.ScreenTransition (transitionType, targetScreen, overlayMode);
			
			Time.timeScale = 1f;

			// starts playing the Main Menu .
			AudioPlayback.MainMenuMusic.Clip = LookAndFeelController.MainMenuThemeMusic.audioClip;
			AudioPlayback.MainMenuMusic.FadeIn();
		}
		
		// Will remove the screen after the transition.
		ScreenController.ScreenTransition(ScreenController.TransitionType.Remove,transform.root.GetComponent<GameScreen>(),ScreenController.OverlayMode.Deactivate);
	}
	
}
