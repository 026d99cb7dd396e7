using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vectrosity;

/// <summary>
/// This class is meant to be used with an arbitrary number of child progress bars, each identified by its load group name.
/// This class simply has two basic functions that interface with the progress bars to hide the complexity of
/// the progress bar interface from other scripts.  Implementing other interface functions or handling multiple
/// progress bars with names themselves is an easy extension job for this class.
/// </summary>
public class UILoadScreen : MonoBehaviour
{
    [SerializeField]
    private GameScreen helpScreen;
    public GameScreen gameScreenToCallOnComplete;
    public bool loaded;

    #region Private Attributes
    private Dictionary<string, UILoadScreenProgressBar> _progressBars;
    [SerializeField]
    private UILoadScreenMainProgressBar _mainProgressBar;
    [SerializeField] GameObject mainMenuButton;
	[SerializeField] GameObject playButton;
    #endregion

    public float hideAfterLoadCompleteDelay = 1f;

    #region Monobehaviours
    void Start()
    {
        // Bars are keyed by loadGroupName; a duplicate name is logged and that bar is left out.
        UILoadScreenProgressBar[] progressBars = GetComponentsInChildren<UILoadScreenProgressBar>();
        _progressBars = new Dictionary<string, UILoadScreenProgressBar>(progressBars.Length);
        foreach(UILoadScreenProgressBar pb in progressBars)
        {
            if(!_progressBars.ContainsKey(pb.loadGroupName))
            {
                pb.parentLoadScreen = this;
                _progressBars.Add(pb.loadGroupName, pb);
            }
            else
            {
                Debug.LogError("Two or more UILoadScreenProgressBar objects have the loadGroupName: " + pb.loadGroupName);
            }
        }
    }
    #endregion
    
    #region Interface
    /// <summary>
    /// Feeds only the main bar; the count adds to any earlier total and is not replaced.
    /// </summary>
    public void ObjectsToLoad(int numberOfObjectsToLoad)
    {
        _mainProgressBar.parentLoadScreen = this;
        _mainProgressBar.ObjectsToLoad += numberOfObjectsToLoad;
    }

    public void ObjectsToLoad(string groupName, int numberOfObjectsToLoad)
    {
        _mainProgressBar.ObjectsToLoad += numberOfObjectsToLoad;
        if(_progressBars.ContainsKey(groupName))
        {
            _progressBars[groupName].ObjectsToLoad += numberOfObjectsToLoad;
        }
        else
        {
            Debug.LogWarning("Load Screen does not contain progress bar for groupName: " + groupName);
        }
    }
    
    public void ObjectLoaded()
    {
        _mainProgressBar.ObjectsLoaded += 1;
    }

    public void ObjectLoaded(string groupName)
    {
        _mainProgressBar.ObjectsLoaded += 1;
        if(_progressBars.ContainsKey(groupName))
        {
            _progressBars[groupName].ObjectsLoaded += 1;
        }
    }
    
    /// <summary>
    /// Call when all loading is complete.
    /// </summary>
    public void LoadComplete()
    {
		// This object must be active in the hierarchy for the coroutine to start, and the loaded flag
		// stops a second call from starting a second routine.
		if (this.gameObject.activeInHierarchy && !loaded)
		{
			loaded = true;
			StartCoroutine("LoadCompleteRoutine");
		}
    }

    private IEnumerator LoadCompleteRoutine() {
        // Unused assets are unloaded before the delay, while the load screen still covers the
        // scene.
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(hideAfterLoadCompleteDelay);
        HideLoadScreen();
    }

    public void Reset()
    {
        _mainProgressBar.Reset();
        foreach(string key in _progressBars.Keys)
        {
            _progressBars[key].Reset();
        }
    }

    public void SetProgressBarLabel(string newLabelText)
    {
        // Throws when no bar has the group name "Total".
        _progressBars["Total"].SetLabel(newLabelText);
    }

    public void SetProgressBarLabel(string groupName, string newLabelText)
    {
        if(_progressBars.ContainsKey(groupName))
        {
            _progressBars[groupName].SetLabel(newLabelText);
        }
        else
        {
            Debug.LogError("There is no UILoadScreenProgressBar for groupName: " + groupName);
        }
    }

    public void HideLoadScreen()
    {
        // Counters and the loaded flag are cleared so the screen can be used for the next load.
        Reset();
        loaded=false;
        //after loading, create the Help GameScreen slowly while the user can play the tutorial
        if (!PlayerPrefs.HasKey("first") && !GameController.Instance.pixelSlamTest)
        {
			LevelSelector.instance.UpdateLevelsList();
            PlayerPrefs.SetInt("first",1);
			StartCoroutine("waitThenLoadTutorial");
        }
        else
        {
			ScreenController.ScreenTransition(ScreenController.TransitionType.New, gameScreenToCallOnComplete, ScreenController.OverlayMode.Activate);
			if (gameScreenToCallOnComplete.gameObject.name == "Level Select GameScreen")
				GameController.Instance.LevelSetSnap();
			if (gameScreenToCallOnComplete.gameObject.name == "Level GameScreen" &&  GameController.Instance.usePreLevelPowerUps)
				GameController.Instance.PauseGameplay(true);
			//Force grid position
			if (!GameController.Instance.onlineMode)
				PowerupInventory.Instance.RepositionGrids();
        }
    }
	private IEnumerator waitThenLoadTutorial () {
		while (!GameController.Instance.splashLoadingDone) yield return null;//wait for it to have double loaded before proceeding
        // Button 0 of the first set is the tutorial.
        LevelSelector.instance.StartLevelByNum("0");//get tutorial level
    }

    public void RevealLoadScreen()
    {
        gameObject.SetActive(true);
    }
    #endregion

}
