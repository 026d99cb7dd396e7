/*
 * Gives a button press feedback on its texture. A press shrinks the texture 10 units below its
 * base size. A click plays the tap sound and raises shrinkButton, which Update turns into the
 * DelaySetDimensions coroutine: it paints the button in its pressed colour, grows the texture to
 * 20 over base, steps it back down about 0.01 s apart, then restores the colours and clears the
 * flag. Start must run first, since it finds the widgets, records the base size and captures both
 * colours.
 */
using UnityEngine;
using System.Collections;

public class ButtonSizeOnClick : MonoBehaviour {

	public UILabel uiLabelController;
	public UITexture uiTextureController;
	public UIButton uiButtonController;
	
	private int buttonTextureWidth;
	private int buttonTextureHeight;
	private bool shrinkButton;
	private Color whiteButtonColor;
	private Color darkButtonColor;

	// Use this for initialization
	void Start () {
		FindUIButton();
		FindUILabel();
		FindUITexture ();
		// The default colour is captured once here, before the coroutine overwrites it, so the
		// coroutine's last step can restore it.
		whiteButtonColor = uiButtonController.defaultColor;
		darkButtonColor = uiButtonController.pressed;
	}
	
	// Update is called once per frame
	void Update () {
		if(shrinkButton){
			StartCoroutine(DelaySetDimensions());
		}
	}

	IEnumerator DelaySetDimensions (){
		uiButtonController.hover = darkButtonColor;
		uiButtonController.defaultColor = darkButtonColor;
		yield return new WaitForSeconds(0.01f);
		// Sizes step through +20, +19, +18, +15, +10, +5 and 0 over base; a 100x40 base goes
		// 120x60, 119x59 and so on back to 100x40.
		uiTextureController.SetDimensions(buttonTextureWidth + 20, buttonTextureHeight + 20);
		yield return new WaitForSeconds(0.01f);
		uiTextureController.SetDimensions(buttonTextureWidth + 19, buttonTextureHeight + 19);
		yield return new WaitForSeconds(0.01f);
		uiTextureController.SetDimensions(buttonTextureWidth + 18, buttonTextureHeight + 18);
		yield return new WaitForSeconds(0.01f);
		uiTextureController.SetDimensions(buttonTextureWidth + 15, buttonTextureHeight + 15);
		yield return new WaitForSeconds(0.01f);
		uiTextureController.SetDimensions(buttonTextureWidth + 10, buttonTextureHeight + 10);
		yield return new WaitForSeconds(0.01f);
		uiTextureController.SetDimensions(buttonTextureWidth + 5, buttonTextureHeight + 5);
		yield return new WaitForSeconds(0.01f);
		uiTextureController.SetDimensions(buttonTextureWidth, buttonTextureHeight);
		shrinkButton = false;
		uiButtonController.hover = whiteButtonColor;
		uiButtonController.defaultColor = whiteButtonColor;
	}

	void OnClick(){
		shrinkButton = true;
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
	}

	void OnPress(bool isPressed){
		if(isPressed) {
			uiTextureController.SetDimensions(buttonTextureWidth - 10, buttonTextureHeight - 10);
		}
	}

	#region Find Controller Methods

	/// <summary>
	/// Finds the UIButton controller.
	/// </summary>
	void FindUIButton(){
		if(uiButtonController == null){
			// The label and texture lookups search only this object's children, but this one
			// searches the whole scene and takes the first UIButton found.
			uiButtonController = FindObjectOfType(typeof(UIButton)) as UIButton;
			if(uiButtonController == null){
				Debug.LogError("No UIButton controller found in the scene.");
			}
		}
	}

	void FindUILabel(){
		if(uiLabelController == null){
			uiLabelController = GetComponentInChildren(typeof(UILabel)) as UILabel;
			if(uiLabelController == null){
				Debug.LogError("No UILabel controller found in the scene.");
			}
		}
	}

	void FindUITexture(){
		if(uiTextureController == null){
			uiTextureController = GetComponentInChildren(typeof(UITexture)) as UITexture;
			if(uiTextureController == null){
				Debug.LogError("No UITexture controller found in the scene.");
			}else{
				buttonTextureWidth = uiTextureController.width;
				buttonTextureHeight = uiTextureController.height;
			}
		}
	}


	#endregion

}
