/*
 * Binds a UISlider to the global AudioListener.volume, copies every change to the extra sliders,
 * and saves the value to PlayerPrefs when asked.
 */
using UnityEngine;

public class UIVolumeSlider : MonoBehaviour
{
	UISlider _slider;
	public UISlider[] sliders;
	public GameObject audiofeedback;

	void Start(){
		_slider = GetComponent<UISlider>();
		// The slider starts from the current listener volume.
		_slider.value = AudioListener.volume;
		
		bool isElementActive;
				
		// Each Start resets both sound-effect levels to 1.
		float startVolume = 1.0f;
		AudioPlayback.SoundFxLevel = startVolume;
		AudioPlayback.newSndFxLevel = startVolume;
		
		
		// The feedback object is always switched on, but the drag-end sound is hooked up only if
		// the object was already active before this.
		isElementActive = audiofeedback.activeSelf;
		audiofeedback.SetActive(true);
		if(isElementActive){
			_slider.onDragFinished = delegate () 
			{
				playFeedback();
			};
		}
	}
	
	void Reset(){
		if(_slider){
			_slider.value = AudioListener.volume;
			_slider.ForceUpdate();
		}
	}
	
	
	
	public void UpdateValueFromSlider()
	{
		Debug.Log(" AudioListener.volume   " + AudioListener.volume);
		Debug.Log(" _slider.value   " + _slider.value);
		
		// Writes the slider value to the listener volume, then assigns the result back to the
		// slider.
		_slider.value = AudioListener.volume = _slider.value;

		// Copies the value to each mirror slider so that all volume controls stay the same.
		if(sliders != null){
			foreach(UISlider elem in sliders){
				elem.value = _slider.value;	
			}
		}
	}
	
	void playFeedback(){
		audiofeedback.GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Saves under PlayerPrefsKeys.VOLUME_LEVEL. Nothing in this class calls it.
	/// </summary>
	public void SaveVolumePrefInDisk(){
		PlayerPrefs.SetFloat(PlayerPrefsKeys.VOLUME_LEVEL, _slider.value);
	}
}
