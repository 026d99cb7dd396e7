/*
 * Tracks a count of loaded objects against a total and shows the fraction on a slider and/or an
 * animated energy bar with a percentage label. Setting progress reveals the object and tells the
 * parent load screen once the fraction reaches 0.98. ObjectsToLoad should be set before
 * ObjectsLoaded, because only its setter computes the divisor.
 */
using UnityEngine;

public class UILoadScreenMainProgressBar : MonoBehaviour
{
	public UILabel	loadingLabel	= null;
	public UISlider progressBar		= null;
	public UILabel	valueLabel		= null;
	public EnergyBar loadingBar = null;
	int	_objectsToLoad		= 0;
	int	_objectsLoaded		= 0;
	float _invertedDivisor	= 0;
	public UILoadScreen parentLoadScreen { get; set; }
	
	void Awake() 
	{ 
		if ( loadingBar != null )
		{
			loadingBar.animationEnabled = true;
		}
		Reset(); 
	}
	
	public int ObjectsToLoad
	{
		get
		{
			return _objectsToLoad;
		}
		set
		{
			_objectsToLoad = value;
			// Caches the reciprocal so each progress update multiplies instead of dividing, e.g.
			// 50 objects gives 0.02.
			_invertedDivisor = 1f / _objectsToLoad;
		}
	}

	public int ObjectsLoaded
	{
		get 
		{ 
			return _objectsLoaded;
		}
		set 
		{
			if ( !gameObject.activeSelf )
			{
				Reveal();
			}
			
			_objectsLoaded = value;
			if( progressBar != null )
			{
				progressBar.value = _objectsLoaded * _invertedDivisor;
				// With 50 objects, 49 loaded gives 0.98 and already counts as complete.
				if ( progressBar.value >= 0.98f )
				{
					parentLoadScreen.LoadComplete();
				}
			}
			if ( loadingBar != null )
			{
				loadingBar.animValueF = _objectsLoaded * _invertedDivisor;
				// With 49 of 50 loaded, this shows "98%".
				valueLabel.text =  Mathf.RoundToInt(_objectsLoaded*_invertedDivisor*100).ToString()+"%"; 
				if ( loadingBar.animValueF >= 0.98f )
				{
					parentLoadScreen.LoadComplete();
				}
			}
		}
	}

	public void SetLabel(string newLabelText)
	{
		if(loadingLabel)
		{
			loadingLabel.text = newLabelText;
		}
	}
	
	public void Reset()
	{
		_objectsToLoad = _objectsLoaded = 0;
		if ( progressBar != null )
		{
			progressBar.value = 0;
		}
		if ( loadingBar != null )
		{
			loadingBar.animValueF = 0;
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void Reveal()
	{
		gameObject.SetActive(true);
	}
}
