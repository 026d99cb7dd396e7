/*
 * Handles clicks passed on by ElementSelector's click event, joined in Start. Outside gameplay, a
 * release over something not clickable plays a refusal sound. During offline gameplay with the
 * pre-power holder shown, such a release deselects the current pre-power and may show the enemy
 * power holder.
 */
using UnityEngine;

public class MenuSelection : MonoBehaviour {

	[Tooltip("GameScreen that displays game play.")]
	public GameScreen levelGameScreen;

	void Start () {
		ElementSelector.instance.clickSelectionHandler += ClickHandler;
	}

	/// <summary>
	/// Acts only offline and when the selection is not a base, on the frame the mouse button or
	/// first touch is released; only the menu case returns true.
	/// </summary>
	bool ClickHandler(Vector3 pos, bool selectBase, bool sendCmd)
	{
		if(!levelGameScreen.gameObject.activeSelf && !GameController.Instance.onlineMode && !selectBase){
			if(Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended))){
				if(!IsClickableObject(UICamera.hoveredObject)){
					AudioPlayback.PlaySoundEffect(LookAndFeelController.NotClickableSound);
					return true;
				}
			}
		}
		
		if(levelGameScreen.gameObject.activeSelf && !GameController.Instance.onlineMode && !selectBase && GameController.Instance.prePowerHolder.activeSelf){
			if(Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended))){
				if(!IsClickableObject(UICamera.hoveredObject)){
					if(GameController.Instance.enemyPowers){
						PowerupInventory.Instance.EnemyPowerHolder.SetActive(true);
					}
					if(PowerupInventory.Instance.currentPrePower != null){
						PowerupInventory.Instance.currentPrePower.Deselect();
					}
				}
			}
		}
		return false;
	}

	bool IsClickableObject(GameObject clickedObject){

		// The level-select background counts as not clickable whatever components it carries.
		if(clickedObject.name == "LevelSelectBG"){
			return false;
		}else{
			UIButton uiButton = clickedObject.GetComponent<UIButton>();
			UITextureButton uiTextureButton = clickedObject.GetComponent<UITextureButton>();
			OpenLevelButton openLevelButton = clickedObject.GetComponent<OpenLevelButton>();
			OpenStoreButton openStoreButton = clickedObject.GetComponent<OpenStoreButton>();
			OpenPauseGameMenu openPauseMenu = clickedObject.GetComponent<OpenPauseGameMenu>();
			ClosePauseGameMenu closePauseMenu = clickedObject.GetComponent<ClosePauseGameMenu>();
			UIAdvancedButton uiAdvancedButton = clickedObject.GetComponent<UIAdvancedButton>();
			// The first of these components found, in the order listed, decides by its enabled
			// flag, so a disabled UIButton outranks an enabled component further down.
			if(uiButton != null){
				return uiButton.enabled;
			}else if(uiTextureButton != null){
				return uiTextureButton.enabled;
			}else if(openLevelButton != null){
				return openLevelButton.enabled;
			}else if(openStoreButton != null){
				return openStoreButton.enabled;
			}else if(openPauseMenu != null){
				return openPauseMenu.enabled;
			}else if(closePauseMenu != null){
				return closePauseMenu.enabled;
			}else if(uiAdvancedButton != null){
				return uiAdvancedButton.enabled;
			}else{
				// Otherwise an object is clickable only during offline gameplay with the pre-power
				// holder shown, and only if it has a collider.
				return levelGameScreen.gameObject.activeSelf && !GameController.Instance.onlineMode &&
				       GameController.Instance.prePowerHolder.activeSelf && clickedObject.collider != null;
			}
		}
	}
}
