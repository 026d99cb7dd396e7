/*
 * Holds the button handlers for end-level panels, reached through a static instance set in Awake.
 * The main-menu and next-level handlers share the same steps: destroy the game scene, move to the
 * centred level-select screen, restore time scale 1, fade in menu music and destroy the panel.
 * They differ in SnapToNext's argument, and only the main-menu handler hides UIAdvancedButton's
 * children. The video and purchase handlers record WinScreen as the place before starting.
 */
using UnityEngine;

public class EndLevelPanelListeners : MonoBehaviour {
	public static EndLevelPanelListeners StaticInstance = null;


	void Awake()
	{
		StaticInstance = this;
	}

	public void ListenerGotoMainMenu()
	{	
		GameController.Instance.DestroyGameScene();
		GameScreen screen = GameController.Instance.levelSelectGameScreen;
		screen.anchorPosition = GameScreen.Anchor.Center;
		ScreenController.ScreenTransition(ScreenController.TransitionType.New, screen, ScreenController.OverlayMode.Activate);
		// Puts time back to normal speed when leaving the level.
		Time.timeScale = 1.0f;
		
		AudioPlayback.MainMenuMusic.Clip = LookAndFeelController.MainMenuThemeMusic.audioClip;
		AudioPlayback.MainMenuMusic.FadeIn();
		GameController.Instance.SnapToNext(false);
		UIAdvancedButton.Instance.HideChildren();
		
		EndLevelPanelDisplay.StaticInstance.DestroyPanel();
	}

	public void ListenerReplay()
	{	
		PowersInfoBarDisplay.StaticInstance.StartPowerBar();
		
		GameController.Instance.ReplayLevel();
	}

	public void ListenerGotoNextLevel()
	{
		GameController.Instance.DestroyGameScene();
		GameScreen screen = GameController.Instance.levelSelectGameScreen;
		screen.anchorPosition = GameScreen.Anchor.Center;
		ScreenController.ScreenTransition(ScreenController.TransitionType.New, screen, ScreenController.OverlayMode.Activate);
		Time.timeScale = 1.0f;
		AudioPlayback.MainMenuMusic.Clip = LookAndFeelController.MainMenuThemeMusic.audioClip;
		AudioPlayback.MainMenuMusic.FadeIn();
		GameController.Instance.SnapToNext(true);
		EndLevelPanelDisplay.StaticInstance.DestroyPanel();
	}

	public void ListenerWatchVideo(){
		// EndLevelPanelDisplay.UserEndWatchVideo resets this place to None.
		GameValues.VideoWatchedPlace = EnumPlacesWherePurchase.WinScreen;

		Supersonic.Agent.showRewardedVideo();
	}
	
	public void ListenerAddFreePurchase(){
		// EndLevelPanelDisplay's message coroutine resets this place to None after the purchase
		// panel closes.
		GameValues.PaywallPurchasedPlace = EnumPlacesWherePurchase.WinScreen;

		Unibiller.initiatePurchase("com.galtavia.colorslam.pack1", string.Empty);
	}
}
