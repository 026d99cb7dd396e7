/*
 * Closes pause, prompt and help overlays. ClosePauseMenu restarts the power bar, saves the speed
 * and audio settings, shows the menu objects that OpenPauseGameMenu hid, and removes the
 * GameScreen at the root of this button's hierarchy. Serialized flags then choose extra steps in a
 * fixed order: go back to level select, snap back to the level set, leave the online room for the
 * lobby, or start a PvP rematch. If several flags are set, several branches run. The openers write
 * switchToGameScreen, so the target of each New transition depends on which screen opened the
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClosePauseGameMenu : MonoBehaviour {

	[SerializeField]private GameObject grid;
	[SerializeField]private GameObject logo;
	[SerializeField]private GameObject shop;
	[SerializeField]private GameObject settings;
	[SerializeField]private GameObject help;
	[SerializeField]private GameObject info;
	[SerializeField]private GameObject arrow1;
	[SerializeField]private GameObject arrow2;
	
	/// <summary>
	/// Target of the New transitions in the level-select, lobby and rematch branches. OpenHelpMenu
	/// and OpenPauseGameMenu overwrite it with their own root screen.
	/// </summary>
	public GameScreen switchToGameScreen;
	public UIGameSpeedSlider gameSpeedSlider;
	
	[SerializeField] private bool returnToLevelSelect = false;
	[SerializeField] private bool helpScreenButton = false;
	
	[SerializeField] private bool returnToOnlineLobby = false;
	[SerializeField] private bool rematchPvp = false;
	
	public PVPSplashScreenBehavior splash;
	
	/// <summary>
	/// When false, ClosePauseMenu leaves gameplay paused. In online mode it never unpauses here,
	/// whatever this flag says.
	/// </summary>
	public bool resumeGameSpeedOnClose = true;
	
	void Awake(){
		if(helpScreenButton && !PlayerPrefs.HasKey("first")){
		}
	}
	
	/// <summary>
	/// Lighter close path: unpauses without any condition and removes the root screen, but saves no
	/// settings and restores no hidden objects.
	/// </summary>
	public void ClosePrompt(){
		
		PowersInfoBarDisplay.StaticInstance.StartPowerBar();
		
		GameController.Instance.PauseGameplay(false);
		
		ScreenController.ScreenTransition(
			ScreenController.TransitionType.Remove, ((GameScreen)transform.root.GetComponent(typeof(GameScreen))),
			ScreenController.OverlayMode.Activate);
	}
	
	
	public void ClosePauseMenu(){
		
		PowersInfoBarDisplay.StaticInstance.StartPowerBar();
		
		// Reads the slider through its static instance. This call must come before the screen
		// holding the slider is removed.
		UIGameSpeedSlider.SaveSetting();
		AudioPlayback.SaveSettings();
		
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		if(grid){
			grid.SetActive(true);
		}
		if(logo){
			logo.SetActive(true);
		}
		if(shop){
			shop.SetActive(true);
		}
		if(settings){
			settings.SetActive(true);
		}
		if(help){
			help.SetActive(true);
		}
		if(info){
			// The info panel is faded through its alpha rather than deactivated, which matches
			// OpenPauseGameMenu setting that alpha to 0.
			info.GetComponent<UIPanel>().alpha = 1;
		}
		if(arrow1){
			arrow1.SetActive(true);
		}
		if(arrow2){
			arrow2.SetActive(true);
		}
		
		if(resumeGameSpeedOnClose && !GameController.Instance.onlineMode){
			GameController.Instance.PauseGameplay(false);
		}

		// The button must sit under the GameScreen it closes, because the screen is found through
		// transform.root.
		ScreenController.ScreenTransition(
			ScreenController.TransitionType.Remove, ((GameScreen)transform.root.GetComponent(typeof(GameScreen))),
			ScreenController.OverlayMode.Activate);
		
		if(returnToLevelSelect){
			// analytics code
			// if level 1, i.e., tutorial is not completed, but player chooses to exit out without completing the level 1, the action is logged as Tutorial Skipped
			if(GameController.Instance.currentLevel != null){
				// Logs a skipped tutorial only when "Level 1" is still in progress at the moment
				// of exit.
				if(GameController.Instance.currentLevel.levelFileName == "Level 1" && GameController.Instance.gameInProgress){
					Analytics.gua.sendEventHit(Analytics.gua.clientID, "Tutorial Skipped", null, -1);
				}
			}

			//end analytics
			
			if(GameController.Instance.gameInProgress && !GameController.Instance.onlineMode){
				// An offline game in progress snaps back to its level. Online games are handled by
				// the Disconnect below instead.
				GameController.Instance.SnapToLevel(GameController.Instance.currentLevel, false);
			}
			
			if(GameController.Instance.onlineMode){
				PhotonNetwork.Disconnect();
			}
			
			// Time scale is forced to 1 here rather than restored from the speed slider.
			Time.timeScale = 1;
			// Preselects the current level in the info bubble, so that OpenLevelButton.OnClick on
			// that same button starts the level directly.
			UIAdvancedButton.Instance.buttonSelect = GameController.Instance.currentLevel;
			
			ScreenController.ScreenTransition(
				ScreenController.TransitionType.New, switchToGameScreen,
				ScreenController.OverlayMode.Activate);
		}
		// Removes the root screen a second time, then snaps the view back to the level set.
		if(helpScreenButton){
			ScreenController.ScreenTransition(
			ScreenController.TransitionType.Remove, ((GameScreen)gameObject.transform.root.GetComponent(typeof(GameScreen))),
			ScreenController.OverlayMode.Activate);
			
			GameController.Instance.LevelSetSnap();
		}
		if(returnToOnlineLobby){
			Time.timeScale = 1;
			GameController.Instance.powerBarTab.SetActive(true);
				
				AudioPlayback.MainMenuMusic.Clip = LookAndFeelController.MainMenuThemeMusic.audioClip;
				
                AudioPlayback.MainMenuMusic.FadeIn();
			
			// Leaves only the room, unlike the level-select branch, which disconnects from Photon
			// completely.
			PhotonNetwork.LeaveRoom();
			
			ScreenController.ScreenTransition(
				ScreenController.TransitionType.New, switchToGameScreen,
				ScreenController.OverlayMode.Activate);
		}
		if(rematchPvp){
			Time.timeScale = 1;
			GameController.Instance.powerBarTab.SetActive(true);
				
				AudioPlayback.MainMenuMusic.Clip = LookAndFeelController.MainMenuThemeMusic.audioClip;
			
                AudioPlayback.MainMenuMusic.FadeIn();

			PvpController.Instance.SendReadyRPC();
			
			// Sent with PhotonTargets.All, so this client also receives its own AddRematchPlayer
			// call.
			PvpController.Instance.photonView.RPC("AddRematchPlayer", PhotonTargets.All);

			ScreenController.ScreenTransition(
				ScreenController.TransitionType.New, switchToGameScreen,
				ScreenController.OverlayMode.Activate);
			PvpController.Instance.onlineGameScreen.gameObject.SetActive(false);
			
			PvpController.Instance.CasualMatchmakingPanel.TurnOn();
			
			// Reads playerList[0] and playerList[1], so the room must hold at least two players
			// when this runs. The splash is given 15 seconds.
			splash.Activate(PhotonNetwork.playerList[0].name, PhotonNetwork.playerList[1].name, 15f);
		}
		if(helpScreenButton && this.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text == "Play Now"){
		}
	}
}
