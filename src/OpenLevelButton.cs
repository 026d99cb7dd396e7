/*
 * Level-select button for a single level. It shows a locked, open or completed texture according
 * to buttonState and labels itself levelIndex + 1. On click it either starts the level or opens a
 * shared info bubble (UIAdvancedButton). The bubble's buttonSelect field remembers which button
 * was tapped last, so the first tap shows the info and a second tap on the same button starts the
 * level. ExecuteInEditMode lets OnEnable and the texture setters refresh the look in the editor.
 * The press-state sprite names live in hidden serialized fields that are set through properties.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OpenLevelButton : MonoBehaviour {
	
	public enum State{
		Locked, Unlocked, Beaten,
	}
	
	/// <summary>
	/// Shown in the info bubble through SetBubbleInfo.
	/// </summary>
	[HideInInspector]public string setName;
	public int levelIndex;
	public string levelFileName;
	public int menuColumn;
	public string groupName;
	public string targetGameScreen = "Level GameScreen";
	/// <summary>
	/// Local y position given to infoBox when the bubble opens. Its x and z are forced to 0.
	/// </summary>
	public float advInfoYOffset = 0.1f;
	public GameObject infoBox;
	public LevelSet levelSet;
	/// <summary>
	/// Assigned only in Start when infoBox is set. While it stays null, an unlocked tap starts the
	/// level at once.
	/// </summary>
	private UIAdvancedButton advButton;
	
	public GameObject tutorialText;
	public GameObject level1Text;
	private UIWidget widgetCheck;
	
	public UISprite sprite;
	public UISprite powerUpSprite;
	public UILabel label;
	public UITexture buttonOpen;
	public UITexture buttonLocked;
	public UITexture buttonCompleted;
	public bool buttonInitialized;
	
	public GameObject nextLevel;
	
	public bool usesPaywall;
	
	[SerializeField] private Font fontOverride;
	
	public SoundEffect clickSound;
	
	/// <summary>
	/// Selects the texture in OnEnable and OnDisable and the sprite in OnPress(bool).
	/// </summary>
	public State buttonState;
	
	/// <summary>
	/// These sprite names are read in OnPress(bool) and written through the texture properties at
	/// the end of the class.
	/// </summary>
	[HideInInspector][SerializeField]
	private string _lockedSpriteName;
	
	[SerializeField][HideInInspector]
    private string _unlockedDefaultSpriteName;
	
	[HideInInspector][SerializeField]
    private string _unlockedHoverSpriteName;
	
	[SerializeField][HideInInspector]
    private string _unlockedPressedSpriteName;
	
	[HideInInspector][SerializeField]
    private string _unlockedDisabledSpriteName;
	
	[SerializeField][HideInInspector]
    private string _beatenDefaultSpriteName;
	
	[SerializeField][HideInInspector]
    private string _beatenHoverSpriteName;
	
	[SerializeField][HideInInspector]
    private string _beatenPressedSpriteName;
	
	[SerializeField][HideInInspector]
    private string _beatenDisabledSpriteName;
	
	void Start(){
		if(infoBox){
			advButton = (UIAdvancedButton)infoBox.GetComponent(typeof(UIAdvancedButton));
			// Applies the state textures again. Unity has already called OnEnable once before
			// Start.
			OnEnable();
		}
		// Invoke finds setText by its string name, so renaming the method breaks the call without
		// any error. For example, levelIndex 4 shows "5".
		this.Invoke("setText", 0.1f);
	}
	
	private void setText(){
		Text = (levelIndex + 1).ToString();
	}
	
	public void OnClick(){
		if(enabled){
			// currentLevel and the snap are set before the state is checked, so even a tap on a
			// locked button changes them. The paywall check below reads currentLevel.
			GameController.Instance.currentLevel = this;
			levelSet.SnapToLevel(gameObject);
			if(buttonState == State.Unlocked || buttonState == State.Beaten){
				if(advButton){
					// A second tap on the button the bubble already shows starts the level, then
					// hides the bubble and clears the selection.
					if(advButton.buttonSelect == this){
						LevelSelector.StartLevel(this);
						advButton.gameObject.GetComponent<UIPanel>().alpha = 0;
						advButton.buttonSelect = null;
					}
					else if(usesPaywall && GameSettings.HasPaywall && !(LevelLockedWithPaywallDisplay.IsLevelPaidFor(GameController.Instance.currentLevel.levelFileName))){
						// Reached only when the button uses a paywall, the game has one, and the
						// level is not paid for. The paywall display is shown instead of the
						// bubble.
						LevelLockedWithPaywallDisplay.StaticInstance.Show();
					}
					else{
						bool changeBoardExists = false;
						// True when this level unlocks the change power and that power is not on
						// yet.
						if(levelFileName == PowerupInventory.Instance.changePowerUnlock && !PowerupInventory.Instance.changePowerOn){
							changeBoardExists = true;
						}
						
						// The panel is refreshed before its alpha goes to 1, and then the bubble
						// is filled with this level's number and set name.
						advButton.gameObject.GetComponent<UIPanel>().Refresh();
						advButton.gameObject.GetComponent<UIPanel>().alpha = 1;
						advButton.SetBubbleInfo((levelIndex + 1).ToString(), setName, this, changeBoardExists);
						// The position is only written when it differs from (0, advInfoYOffset,
						// 0).
						if(infoBox.transform.localPosition != new Vector3(0, advInfoYOffset, 0)){
							infoBox.transform.localPosition = new Vector3(0, advInfoYOffset, 0);
						}
						infoBox.GetComponent<UIAdvancedButton>().RevealChildren();
					}
				}
				else{
					LevelSelector.StartLevel(this);
				}
				AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
			}
			else{
				// Locked levels only get the not-clickable sound. currentLevel and the snap were
				// still applied above.
				AudioPlayback.PlaySoundEffect(LookAndFeelController.NotClickableSound);
			}
		}
	}
	
	void OnDrag(){
		// Without an info box (advButton null) there is no bubble to hide, as in OnClick.
		if(advButton && advButton.ChildrenVisible){
			advButton.HideChildren();
		}
	}
	
	/// <summary>
	/// Parameterless overload: pressing any button other than the selected one hides the bubble.
	/// </summary>
	void OnPress() {
		if(advButton && advButton.buttonSelect != this){
			advButton.HideChildren();
		}
	}
	
	public void DragCheck(){
		if(advButton){
			advButton.HideChildren();
		}
	}
	
	/// <summary>
	/// Turns all three textures off, then turns on the one for buttonState. The Locked case checks
	/// for null, but Unlocked and Beaten expect their texture to be assigned.
	/// </summary>
	void OnEnable(){
		if(buttonOpen != null){
			buttonOpen.enabled = false;
		}
		if(buttonLocked != null){
			buttonLocked.enabled = false;
		}
		if(buttonCompleted != null){
			buttonCompleted.enabled = false;
		}
				
		switch(buttonState){
			case State.Locked:	
				if(buttonLocked != null){
					buttonLocked.enabled = true;
				}
				label.color = Color.white;
				break;
			case State.Unlocked:
				buttonOpen.enabled = true;
				label.color = Color.white;
				break;
			case State.Beaten:
				buttonCompleted.enabled = true;
				label.color = Color.white;
				break;
		}
	}
	
	/// <summary>
	/// Same steps as OnEnable, so a disabled button still shows its state texture rather than going
	/// blank.
	/// </summary>
	void OnDisable(){
		if(buttonOpen != null){
			buttonOpen.enabled = false;
		}
		if(buttonLocked != null){
			buttonLocked.enabled = false;
		}
		if(buttonCompleted != null){
			buttonCompleted.enabled = false;
		}
		
		switch(buttonState){
			case State.Locked:
				if(buttonLocked != null){
					buttonLocked.enabled = true;
				}
				label.color = Color.white;
				break;
			case State.Unlocked:
				buttonOpen.enabled = true;
				label.color = Color.white;
				break;
			case State.Beaten:
				buttonCompleted.enabled = true;
				label.color = Color.white;
				break;
		}
	}

	/// <summary>
	/// Pressing shows the pressed sprite for the state, and a locked button shows its locked
	/// sprite. Releasing restores the default sprite for the state and reruns OnEnable.
	/// </summary>
	void OnPress(bool isPressed)
	{
        if (!enabled) return;

        if (sprite)
        {
            if (isPressed)
            {
                switch (buttonState)
                {
                    case State.Locked:
                        sprite.spriteName = _lockedSpriteName;
                        break;
                    case State.Unlocked:
                        sprite.spriteName = _unlockedPressedSpriteName;
                        break;
                    case State.Beaten:
                        sprite.spriteName = _beatenPressedSpriteName;
                        break;
                }
                sprite.MarkAsChanged();
            }
            else
            {
                // Beaten maps to the beaten default, Unlocked to the unlocked default, and Locked
                // to the locked sprite.
                sprite.spriteName = buttonState == State.Beaten ? _beatenDefaultSpriteName : buttonState == State.Unlocked ? _unlockedDefaultSpriteName : _lockedSpriteName;
                OnEnable();
            }
        }
	}
	
	/// <summary>
	/// Setting enabled to true can already make Unity call OnEnable. The explicit call then runs
	/// the same idempotent texture update a second time.
	/// </summary>
	public void Activate()
	{
		enabled = true;
		OnEnable();
	}
	
	public void Deactivate()
	{
		enabled = false;
		OnDisable();
	}
	
	/// <summary>
	/// Finds the first child UISprite the first time it is read. If there is none, it logs an error
	/// and returns null.
	/// </summary>
	public UISprite ButtonSprite{
		get{
			if(!sprite){
                sprite = GetComponentInChildren<UISprite>();
				if(!sprite){
                    Debug.LogError("UITextureButton requires UISprite child object.");	
					return null;
				}
			}
			return sprite;
		}
	}
	
	/// <summary>
	/// Uses the same lazy child lookup for the UILabel. The setter calls MarkAsChanged so that NGUI
	/// redraws the new text.
	/// </summary>
	public string Text{
		get{
			if (!label)
			{
                label = GetComponentInChildren<UILabel>();
				if (!label)
				{
                    Debug.LogError("UITextureButton requires UILabel child object.");	
					return null;
				}
			}
			return label.text;	
		}
		
		set{
			if (label == null)
			{
                label = GetComponentInChildren<UILabel>();
				if (!label)
				{
                    Debug.LogError("UITextureButton requires UILabel child object.");	
					return;
				}
			}
			label.text = value;
            label.MarkAsChanged();
		}
	}
	
	public string LockedButtonTexture{
		get{
			return _lockedSpriteName;
		}
		
		// Outside play mode, setting the locked sprite name also forces the Locked state and
		// refreshes the textures.
		set{
			_lockedSpriteName = value;				
            if (!Application.isPlaying)
            {
                buttonState = State.Locked;
                OnEnable();
            }
		}
	}

	public string UnlockedDefaultButtonTexture{
		get{
			return _unlockedDefaultSpriteName;
		}
		
		set{
			_unlockedDefaultSpriteName = value;
		}
	}
		
	public string UnlockedHoverButtonTexture{
		get{
			return _unlockedHoverSpriteName;
		}
		
		set{
			_unlockedHoverSpriteName = value;
		}
	}
	
	public string UnlockedPressedButtonTexture{
		get{
			return _unlockedPressedSpriteName;
		}
		
		set{
			_unlockedPressedSpriteName = value;
		}
	}
	
	public string UnlockedDisabledButtonTexture{
		get{
			return _unlockedDisabledSpriteName;
		}
		
		set{
			_unlockedDisabledSpriteName = value;
		}
	}
	
	public string BeatenDefaultButtonTexture{
		get{
			return _beatenDefaultSpriteName;
		}
		
		set{
			_beatenDefaultSpriteName = value;
		}
	}
	
	public string BeatenHoverButtonTexture{
		get{
			return _beatenHoverSpriteName;
		}
		
		set{
			_beatenHoverSpriteName = value;
		}
	}
	
	public string BeatenPressedButtonTextured{
		get{
			return _beatenPressedSpriteName;
		}
		
		set{
			_beatenPressedSpriteName = value;
		}
	}
	
	public string BeatenDisabledButtonTexture{
		get{
			return _beatenDisabledSpriteName;
		}
		
		set{
			_beatenDisabledSpriteName = value;
		}
	}
}
