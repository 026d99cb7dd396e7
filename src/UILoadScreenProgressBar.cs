using UnityEngine;

/// <summary>
/// The progress bar of one load group, identified by loadGroupName. UILoadScreen feeds it alongside
/// the main bar; completion is signalled by the main bar only.
/// </summary>
public class UILoadScreenProgressBar : MonoBehaviour
{
	public string loadGroupName;
	public UILabel loadingLabel = null;
	public UISlider progressBar = null;
	public UILabel valueLabel = null;
	int _objectsToLoad = 0;
	int _objectsLoaded = 0;
	public UILoadScreen parentLoadScreen { get; set; }

	public int ObjectsToLoad
	{
		get { return _objectsToLoad; }
		set
		{
			_objectsToLoad = value;
			ShowProgress();
		}
	}

	public int ObjectsLoaded
	{
		get { return _objectsLoaded; }
		set
		{
			_objectsLoaded = value;
			ShowProgress();
		}
	}

	public void SetLabel(string newLabelText)
	{
		if (loadingLabel)
		{
			loadingLabel.text = newLabelText;
		}
	}

	public void Reset()
	{
		_objectsToLoad = _objectsLoaded = 0;
		ShowProgress();
	}

	/// <summary>
	/// Nothing to load shows as empty.
	/// </summary>
	void ShowProgress()
	{
		float progress = (_objectsToLoad > 0) ? (float)_objectsLoaded / _objectsToLoad : 0f;
		if (progressBar != null)
		{
			progressBar.value = progress;
		}
		if (valueLabel != null)
		{
			valueLabel.text = Mathf.RoundToInt(progress * 100).ToString() + "%";
		}
	}
}
