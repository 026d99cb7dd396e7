/*
 * Drives an On/Off button pair that reports one setting, keyed by this object's name, to
 * GameController.SetIcons. Awake takes the OnButton child's sprite as the selected look and the
 * OffButton's as the unselected look, so the scene must start with On showing as selected. TurnOn
 * and TurnOff swap those looks and remember isOn. DisableButtons reports false and locks both
 * buttons without touching isOn, so EneableButtons can later restore and report the earlier
 * choice. Every call plays the tap sound.
 */
using UnityEngine;

public class IconIndicators : MonoBehaviour {

	string _selected;

	string _notSelected;

	UIButton _onButton;

	UIButton _offButton;

	UISprite _onSprite;

	UISprite _offSprite;

	bool isOn;

	void Awake()
	{
		_onButton = transform.FindChild("OnButton").GetComponent<UIButton>();
		_offButton = transform.FindChild("OffButton").GetComponent<UIButton>();
		_onSprite = transform.FindChild("OnButton").GetComponent<UISprite>();
		_offSprite = transform.FindChild("OffButton").GetComponent<UISprite>();
		_selected = _onSprite.spriteName;
		_notSelected = _offSprite.spriteName;

		isOn = true;


	}

	public void TurnOff ()
	{
		_onSprite.spriteName = _notSelected;
		_offSprite.spriteName = _selected;

		// normalSprite must match as well, or the button would switch back to its old sprite on
		// its next state change.
		_onButton.normalSprite = _notSelected;
		_offButton.normalSprite = _selected;

		GameController.Instance.SetIcons(gameObject.name, false);
		isOn = false;
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);

	}

	public void TurnOn ()
	{
		_onSprite.spriteName = _selected;
		_offSprite.spriteName = _notSelected;

		_onButton.normalSprite = _selected;
		_offButton.normalSprite = _notSelected;

		GameController.Instance.SetIcons(gameObject.name, true);
		isOn = true;
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);

	}

	public void DisableButtons()
	{
		_onSprite.spriteName = _notSelected;
		_offSprite.spriteName = _selected;
		
		_onButton.normalSprite = _notSelected;
		_offButton.normalSprite = _selected;
		GameController.Instance.SetIcons(gameObject.name, false);
		_onButton.isEnabled = false;
		_offButton.isEnabled = false;
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
	}

	public void EneableButtons()
	{
		_onButton.isEnabled = true;
		_offButton.isEnabled = true;
		if (isOn){
			_onSprite.spriteName = _selected;
			_offSprite.spriteName = _notSelected;
			
			_onButton.normalSprite = _selected;
			_offButton.normalSprite = _notSelected;	
			
			GameController.Instance.SetIcons(gameObject.name, true);
		}else{
			_onSprite.spriteName = _notSelected;
			_offSprite.spriteName = _selected;
			
			_onButton.normalSprite = _notSelected;
			_offButton.normalSprite = _selected;
			
			GameController.Instance.SetIcons(gameObject.name, false);
		}
		AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
	}

}
