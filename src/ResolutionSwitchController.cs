using UnityEngine;

/// <summary>
/// The main purpose of this script is to switch the resolution of the UI.  
/// To set up:
/// Place this script on an empty game object.
/// Assign the label objects for directly inspecting the device screen dimensions.  These labels will show the height and width of the current screen resolution.  Useful for identifying if the desktop or another platform is utilizing the correct UI.
/// Then assign reference atlases for each UIAtlas in the main game UI.
/// If the screen width reaches the assigned HDResolutionCutOff, the script will automatically assign a replacement UIAtlas with the suffix HD.  
/// The naming convention should be the name of the original UIAtlas + "_HD".  If the width stays under this threshold, the script will automatically assign a replacement UIAtlas with the suffix SD.  
/// </summary>

public class ResolutionSwitchController : MonoBehaviour 
{
	static ResolutionSwitchController instance;
	public static ResolutionSwitchController Instance {
		get{ return instance; }
	}
	public bool disableInEditor;

	public bool pvpOn;

	public GameObject DragParent;
    public GameObject pvpButton;
    public UIAtlas[] ReferenceAtlas;
    public UIFont ReferenceFont;

	public string SDFontName;
	public string HDFontName;
	public string SHDFontName;

    public UIAtlas ReplacementAtlas;
    public GameObject ReplacementFont;

	public UILabel screenWidthLabel;
	public UILabel screenHeightLabel;

	public UITexture[] logos;
	public Texture2D logoTournamentTexture;
	public Texture2D logoTexture;

	public int logoTourneyHeight = 445;
	public int logoHeight = 381;

	public bool isSD;

    public int HDResolutionCutOff = 960;
	public int SHDResolutionCutOff = 2048;
	public bool wideAspect = true;

	void Awake()
	{
		// Returning here also leaves Instance null in the editor.
		if(disableInEditor && Application.isEditor)
		{
			return;
		}
		instance = this;
        // This can only switch pvpOn on; a true value set in the inspector stays true.
        if(pvpButton.activeSelf)
        {
            pvpOn = true;
        }
        #region change logo for pvp on mode
        // Logo textures are chosen once at startup and do not follow later changes to pvpOn.
        if (pvpOn == true)
        {
            foreach (UITexture l in logos)
                l.mainTexture = logoTournamentTexture;
        }
        else
        {
            foreach (UITexture l in logos)
                l.mainTexture = logoTexture;
        }
        #endregion

		//get the current height and width so that they can be displayed for debugging purposes.
		int h = Screen.height;
		int w = Screen.width;

		if(screenHeightLabel)
		{
			screenHeightLabel.text = h.ToString();
		}
		if(screenWidthLabel)
		{
			screenWidthLabel.text = w.ToString();
		}

		// Each reference atlas gets its own replacement, loaded from Sprites by its object name
		// plus "_HD" or "_SD".
		foreach(UIAtlas atlas in ReferenceAtlas)
		{
			// The cutoff is inclusive: a width of 960 picks HD and 959 picks SD.
			if( w >= HDResolutionCutOff)
			{
				ReplacementAtlas = Resources.Load("Sprites/"+ atlas.gameObject.name +"_HD", typeof(UIAtlas)) as UIAtlas;
                ReplacementFont = Resources.Load("Sprites/"+ HDFontName)  as GameObject;
				isSD = false;
			}
			else
			{
				ReplacementAtlas = Resources.Load("Sprites/"+ atlas.gameObject.name +"_SD", typeof(UIAtlas)) as UIAtlas;
                ReplacementFont = Resources.Load("Sprites/"+ SDFontName)  as GameObject;
				isSD = true;
			}
			// ReplacementAtlas is overwritten on every pass and holds the last atlas's replacement
			// after the loop.
			atlas.replacement = ReplacementAtlas;
			if(ReferenceFont != null)
			{
				// The font is reassigned on every pass with the same result.
				ReferenceFont.replacement = ReplacementFont.GetComponent<UIFont>();
			}
		}
	}
}
