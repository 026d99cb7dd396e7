/*
 * Cycles the button's sprite through the atlas's sprite names, read once at Start, and copies each
 * choice to the controller as playerSprite.
 */
using UnityEngine;

public class PlayerIconHandler : MonoBehaviour {

	public GameController controller;
	
	public UISprite button;
	
	private BetterList<string> spriteNameList;
	private int spriteListIndex;
	
	
	void Start(){
		spriteNameList = button.atlas.GetListOfSprites();
		button.spriteName = spriteNameList[spriteListIndex];
	}
	
	public void MoveIcon(bool cycleNext = true){
		if(cycleNext){
			// Wraps around: with 5 sprites, forward from index 4 goes to 0 and backward from 0
			// goes to 4.
			if(spriteListIndex < spriteNameList.size - 1){
				spriteListIndex++;
			}else{
				spriteListIndex = 0;
			}
		}else{
			if(spriteListIndex < 1){
				spriteListIndex = Mathf.Max(spriteNameList.size - 1, 0);
			}else{
				spriteListIndex--;
			}
		}
		button.spriteName = spriteNameList[spriteListIndex];
		controller.playerSprite = button.atlas.GetSprite(spriteNameList[spriteListIndex]);
	}
}
