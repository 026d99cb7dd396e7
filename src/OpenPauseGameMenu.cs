/*
 * Opens one of three overlays, chosen by serialized flags: help, the buy screen, or the
 * pause/settings menu. In every case it first points changeReference back at this button's root
 * screen. The pause path works as a toggle: if the pause screen is already visible, it closes it
 * through closePauseMenuReference. Otherwise it hides the objects that ClosePauseGameMenu
 * restores, chooses the normal or the online pause panel, shows the overlay, pauses offline games
 * in progress, and fills in the level label.
 */
using UnityEngine;

public class OpenPauseGameMenu : MonoBehaviour {
	
	public GameScreen pauseMenuGameScreen;
	[SerializeField]private GameScreen buyGameScreen;
	[SerializeField]private GameScreen levelSelectScreen;
	
	[SerializeField]private GameObject grid;
	[SerializeField]private GameObject logo;
	[SerializeField]private GameObject shop;
	[SerializeField]private GameObject settings;
	[SerializeField]private GameObject help;
	[SerializeField]private GameObject info;
	[SerializeField]private GameObject arrow1;
	[SerializeField]private GameObject arrow2;
	
	[SerializeField]private GameObject normalPause;
	[SerializeField]private GameObject onlinePause;
	
	[SerializeField]private bool helpButton = false;
	[SerializeField]private bool buyButton = false;
	
	[SerializeField]private ClosePauseGameMenu changeReference;
	
	[SerializeField]private ClosePauseGameMenu closePauseMenuReference;
	
	[SerializeField]private MakePurchaseButton purchaseButton;
	
	[SerializeField]private UILabel pauseLevelLabel;
	[SerializeField]private UILabel pauseLevelLabel2;
	
	public void StartSettings(){
		changeReference.switchToGameScreen = ((GameScreen)transform.root.GetComponent(typeof(GameScreen)));
		
		if(helpButton){
			GameScreen helpGameScreen = help.GetComponent<GameScreen>();

			ScreenController.ScreenTransition(ScreenController.TransitionType.Overlay,
				helpGameScreen, ScreenController.OverlayMode.Deactivate);
		
			AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		}
		else if(buyButton){
			ScreenController.ScreenTransition(ScreenController.TransitionType.Overlay, buyGameScreen, ScreenController.OverlayMode.Deactivate);
			AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		}
		else{
			//settings
			
			if(pauseMenuGameScreen == null){
				// When pauseMenuGameScreen is not assigned, it is taken from the root GameScreen
				// of the first UIGameSpeedSlider in the scene.
				pauseMenuGameScreen = ((UIGameSpeedSlider)GameObject.FindObjectOfType(typeof(UIGameSpeedSlider))).transform.root.GetComponent<GameScreen>();
				if(pauseMenuGameScreen == null){
					Debug.LogError("No Pause Menu Game Screen found in the scene.");
				}
			}
			else if(pauseMenuGameScreen.Visible){
				// The screen is already visible, so this press closes it, and the return skips all
				// of the opening steps.
				if(closePauseMenuReference != null){
				closePauseMenuReference.ClosePauseMenu();
				}
				return;
			}
						
			// The grid is hidden only while a game is in progress, but ClosePauseGameMenu turns it
			// back on in every case.
			if(grid && GameController.Instance.gameInProgress){
				grid.SetActive(false);
			}
			if(logo){
				logo.SetActive(false);
			}
			if(shop){
				shop.SetActive(false);
			}
			if(settings){
				settings.SetActive(false);
			}
			if(info){
				info.GetComponent<UIPanel>().alpha = 0;
			}
			if(arrow1){
				arrow1.SetActive(false);
			}
			if(arrow2){
				arrow2.SetActive(false);
			}
			
			// Exactly one of the two pause panels is active, chosen by online mode.
			if(!GameController.Instance.onlineMode){
				normalPause.SetActive(true);
				onlinePause.SetActive(false);
			}
			else{
				normalPause.SetActive(false);
				onlinePause.SetActive(true);
			}

			ScreenController.ScreenTransition(ScreenController.TransitionType.Overlay, pauseMenuGameScreen, ScreenController.OverlayMode.Deactivate);
			
			// Online games keep running. The close side also unpauses only offline games.
			if(!GameController.Instance.onlineMode && GameController.Instance.gameInProgress){
				GameController.Instance.PauseGameplay(true);
			}
			
			if(pauseLevelLabel && GameController.Instance.currentLevel != null){
				// Regular levels get the localized name key ReturnLevelName() + "_nominativ"
				// followed by the button text. Both inner branches build the same string.
				if(GameController.Instance.currentLevel.levelFileName != "Level 1" && !GameController.Instance.currentLevel.levelFileName.Contains("Tutorial")){
						if(GameController.Instance.currentLevel.levelFileName.Contains("Level")){
							pauseLevelLabel.text = LocalizationManager.Local(GameController.Instance.ReturnLevelName() + "_nominativ") + " " + GameController.Instance.currentLevel.Text;
						}
						else{
							pauseLevelLabel.text = LocalizationManager.Local(GameController.Instance.ReturnLevelName() + "_nominativ") + " " + GameController.Instance.currentLevel.Text;
						}
				}
				else{
					// "Level 1" is labelled "Tutorial 1", and file names containing "Tutorial" are
					// labelled "Level 6".
					if(GameController.Instance.currentLevel.levelFileName == "Level 1"){
						pauseLevelLabel.text = "Tutorial 1";
					}
					if(GameController.Instance.currentLevel.levelFileName.Contains("Tutorial")){
						pauseLevelLabel.text = "Level 6";
					}
				}
			}
			
			if(pauseLevelLabel2 != null){
				pauseLevelLabel2.text = "Paused";
			}
			
			AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
			// Analytics are sent only while levelList has no entries.
			if(GameController.Instance.levelList.Count < 1){
				if(buyButton){
					Analytics.gua.sendEventHit(Analytics.gua.clientID, "Opened Store", "Gamescreen Store Opened", -1);
				}
				else{
					Analytics.gua.sendEventHit(Analytics.gua.clientID, "OpenedSettingsPanel", "Settings-Panel-Opened", -1);
				}
			}
		}
	}
}
