/*
 * Store button. At Start it copies its four textures from the shared buyLevelButton on
 * LookAndFeelController. When enabled, a click opens the buy screen, found by name.
 */
using UnityEngine;

public class OpenStoreButton : UITextureButton
{
	public string setName;
	public string targetScreenName = "Buy GameScreen";
	public UISprite sprite;
	
    void Start() {
        // The texture copy is skipped outside play mode.
        if (!Application.isPlaying) return;
            OpenStoreButton buyButton = LookAndFeelController.Instance.buyLevelButton;
            DefaultButtonTexture = buyButton.DefaultButtonTexture;
            PressedButtonTexture = buyButton.PressedButtonTexture;
            HoverButtonTexture = buyButton.HoverButtonTexture;
            DeactivatedButtonTexture = buyButton.DeactivatedButtonTexture;
            // The sprite shows the copied default texture right away instead of waiting for a
            // state change.
            sprite.spriteName = buyButton.DefaultButtonTexture;
	}
	
    void OnClick(){
		if(enabled){
			ScreenController.ScreenTransition(
				ScreenController.TransitionType.New,
				targetScreenName,
				ScreenController.OverlayMode.Deactivate);
			AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		}
	}
}
