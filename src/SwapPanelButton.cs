using UnityEngine;

public class SwapPanelButton : MonoBehaviour {

	/// <summary>The default targeted screen to transition to.</summary>
	public GameScreen targetScreen0;

	/// <summary>The targeted screen to transition to</summary>
	public GameScreen targetScreen1;
	
	/// <summary>How to transition to the screen.</summary>
	public ScreenController.TransitionType transitionType;
	
	/// <summary>How to handle screens that overlap the current screen.</summary>
	public ScreenController.OverlayMode overlayMode;
	
	/// <summary>
	/// The current screen the button is pointing.
	/// </summary>
	private GameScreen _targetScreen;

	/// <summary>
	/// Initial method to record the targetScreen1 gameScreen.
	/// </summary>
	void Awake () {
		// Awake and Reset both point the button at targetScreen1, not targetScreen0.
		Reset ();
	}

	/// <summary>
	/// Method used in the Awake method of this script and also used by the ScreenController script to reset the script every time a scene transition is invoked.
	/// </summary>
	public void Reset(){
		_targetScreen = targetScreen1;
	}
	
	/// <summary>
	/// Invoked everytime the ButtonMenu button is clicked. Transitions to the current target screen.
	/// </summary>
	public void SwitchScreens()
	{
		// Fall back to targetScreen1 if no screen is being pointed.
		if (_targetScreen == null){
			_targetScreen = targetScreen1;

		}

		ScreenController.ScreenTransition(transitionType,_targetScreen, overlayMode);
		_targetScreen = _targetScreen == targetScreen1 ? targetScreen0 : targetScreen1;
	}
}
