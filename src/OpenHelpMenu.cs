/*
 * Opens the help screen as an overlay after an animation. It hides the info panel, springs the
 * scroll view back to the origin, and sets the close script to return to the screen this button
 * lives under.
 */
using UnityEngine;

public class OpenHelpMenu : MonoBehaviour {

	[SerializeField]private GameObject help;
	[SerializeField]private GameObject info;
	[SerializeField]private GameObject scrollable;
	[SerializeField]private GameObject powerUpHelp;
	
	[SerializeField]private ClosePauseGameMenu closeHelpScript;
	[SerializeField]private SpringPanel helpSpring;
	
	public void AfterAnimationPlaysActivateScreen(){
		if(info) info.GetComponent<UIPanel>().alpha = 0;
		if(scrollable){
			scrollable.GetComponent<SpringPanel>().target = new Vector3(0, 0, 0);
			scrollable.GetComponent<SpringPanel>().enabled = true;
		}

		GameScreen helpGameScreen = help.GetComponent<GameScreen>();
		
		ScreenController.ScreenTransition(
			ScreenController.TransitionType.Overlay, helpGameScreen,
			ScreenController.OverlayMode.Deactivate);
		
		// ClosePauseGameMenu later uses this screen as the target of its New transitions.
		closeHelpScript.switchToGameScreen = ((GameScreen)transform.root.GetComponent(typeof(GameScreen)));
		
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		
		if(powerUpHelp && helpSpring){
			// Scrolls the help view so that powerUpHelp is in sight. For example, a
			// localPosition.x of 500 gives a target x of -8500.
			helpSpring.target = new Vector3(-8000 - powerUpHelp.transform.localPosition.x, 0);
		}
	}
}
