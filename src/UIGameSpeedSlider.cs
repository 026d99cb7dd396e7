/*
 * Maps a UISlider's 0–1 value to a time scale between minTimeScale and maxTimeScale, and back
 * again. The value is kept in _currentTimeScale and stored through GameController.SaveTimeScale.
 */
using UnityEngine;

public class UIGameSpeedSlider : MonoBehaviour
{
	public float minTimeScale;
	public float maxTimeScale;
	UISlider _slider;
	float _currentTimeScale;
	
	/// <summary>
	/// Holds whichever instance ran Awake most recently. The static methods do nothing while it is
	/// null.
	/// </summary>
	public static UIGameSpeedSlider instance;
	
	void Awake(){
		instance = this;
		_slider = GetComponent<UISlider>();
	}
	
	public static void SetGameSpeedSliderValue(float newTimeScale)
	{
		if (instance){
			instance.SetSliderValue(newTimeScale);
		}
    }
	
	public void SetSliderValue(float newTimeScale)
	{
		_currentTimeScale = Mathf.Clamp(newTimeScale, minTimeScale, maxTimeScale);
		// Example: with min 0.5 and max 2, an input of 3 clamps to 2 and gives a slider value of
		// 1, and an input of 1.25 gives 0.5.
		_slider.value = Mathf.InverseLerp( minTimeScale, maxTimeScale, _currentTimeScale );
    }

	public void UpdateValueFromSlider()
	{		
		// Reads UIProgressBar.current, so it only works when called from a slider's change
		// callback.
		_currentTimeScale = Mathf.Lerp(minTimeScale, maxTimeScale, UIProgressBar.current.value);
	}
	
    public static void SaveSetting()
    {
        if (instance)
        {
            GameController.SaveTimeScale(instance._currentTimeScale);
        }
    }
}
