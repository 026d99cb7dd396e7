/*
 * Moves between the settings screen and the credits screen. The same component type sits on the
 * opening button and on the closing button.
 */
using UnityEngine;

public class OpenCredits : MonoBehaviour {
	[SerializeField] public GameScreen creditScreen;
	[SerializeField] public GameScreen settingsScreen;
	[SerializeField] private OpenCredits closeCreditsButton;
	
	
	public void LoadCredits(){
			ScreenController.ScreenTransition(
			ScreenController.TransitionType.New, creditScreen,
			ScreenController.OverlayMode.Deactivate);
		// Passes settingsScreen on to the close button, so that its CloseCredits returns to the
		// screen this opener came from.
		closeCreditsButton.settingsScreen = settingsScreen;
	}
	
	public void CloseCredits(){
			// First removes credits, then opens settings as a New screen.
			ScreenController.ScreenTransition(
			ScreenController.TransitionType.Remove, creditScreen,
			ScreenController.OverlayMode.Deactivate);
						ScreenController.ScreenTransition(
			ScreenController.TransitionType.New, settingsScreen,
			ScreenController.OverlayMode.Deactivate);
	}
}
