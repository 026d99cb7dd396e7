/*
 * Handles the player's choice of icon and background and their unlock state. A pick is stored in
 * PlayerPrefs under the entry's GameObject name with value 1, and the other entries get 0. Start
 * restores the pick or falls back to the defaults, while IconSelected and BGSelected record new
 * picks. Background textures load from Resources under Backgrounds/ with an _SD or _HD suffix and
 * are handed to LookAndFeelController. ToggleUnlocks reveals entries whose unlock string plus "BT"
 * is stored as non-zero, and UnlockLabels writes the locked entries' texts; both index the arrays
 * from 1.
 */
using UnityEngine;

public class IconBackgroundPicker : MonoBehaviour {
	
	/// <summary>
	/// Sprite of the chosen icon entry. It is also set for Icon_None, so usingIcons is what tells a
	/// real icon from none.
	/// </summary>
	[HideInInspector]
	public UISprite icon;
	/// <summary>
	/// Texture of the chosen background, loaded from Resources in Start or in BGSelected.
	/// </summary>
	[HideInInspector]
	public Texture bg;
	[HideInInspector]
	public bool usingIcons;
	
	/// <summary>
	/// When set, every unlock test in ToggleUnlocks passes regardless of saved progress.
	/// </summary>
	public bool unlockAll;
	
	/// <summary>
	/// Resolution suffix set in Start; a BGSelected call made before Start would load a path
	/// without it.
	/// </summary>
	string suffix = "";
	
	/// <summary>
	/// Set in Awake, so with several pickers the last one to wake owns the static.
	/// </summary>
	private static IconBackgroundPicker instance;
	
	/// <summary>
	/// Each unlock string holds two space-separated words, the second being an integer. The whole
	/// string plus "BT" is the PlayerPrefs key that ToggleUnlocks reads.
	/// </summary>
	public string unlockBackground1 = "";
	public string unlockBackground2 = "";
	public string unlockBackground3 = "";
	public string unlockBackgroundWhite = "";
	
	public string unlockIcon1 = "";
	public string unlockIcon2 = "";
	public string unlockIcon3 = "";
	public string unlockIcon4 = "";
	public string unlockIcon5 = "";
	public string unlockIcon6 = "";
	public string unlockIcon7 = "";
	
	public static IconBackgroundPicker Instance {
		get {
			return instance;
		}
	}
	
	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// Writes each locked entry's "unlocksat" label from its unlock string with the number lowered
	/// by one, so "A 5" becomes "Unlocks at A 4". It covers backgrounds 1 to 4 and icons 1 to 7,
	/// and entry 0 of each array gets no text. A string without a second word, or with a
	/// non-integer one, throws and stops the remaining labels.
	/// </summary>
	public void UnlockLabels ()
	{
		string[] unlockCreds = unlockBackground1.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		string unlockText = unlockCreds[0] + " " + unlockCreds[1];
		backgrounds[1].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;

		unlockCreds = unlockBackground2.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		backgrounds[2].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockBackground3.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		backgrounds[3].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockBackgroundWhite.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		backgrounds[4].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockIcon1.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		icons[1].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockIcon2.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		icons[2].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockIcon3.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		icons[3].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockIcon4.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		icons[4].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockIcon5.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		icons[5].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockIcon6.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		icons[6].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
		
		unlockCreds = unlockIcon7.Split(' ');
		unlockCreds[1] = (int.Parse(unlockCreds[1]) - 1).ToString();
		unlockText = unlockCreds[0] + " " + unlockCreds[1];
		icons[7].transform.FindChild("lock").transform.FindChild("unlocksat").GetComponent<UILabel>().text = "Unlocks at " + unlockText;
	}

	/// <summary>
	/// Unlocks an entry by hiding its lock child and activating the entry. Because &amp;&amp; binds
	/// tighter than ||, each test reads as (saved "BT" value non-zero and lock still showing) or
	/// unlockAll, so unlockAll re-applies even to entries that are already open. Nothing here ever
	/// locks an entry again.
	/// </summary>
	public void ToggleUnlocks (bool firstLoad)
	{

		bool playSound = false;
		bool playBGSound = false;

		//BackGround
		if ((PlayerPrefs.GetInt(unlockBackground1 + "BT") != 0) && (backgrounds[1].transform.FindChild ("lock").gameObject.activeSelf) || unlockAll){
			backgrounds[1].transform.FindChild("lock").gameObject.SetActive(false);
			backgrounds[1].SetActive(true);
			playBGSound = !firstLoad;
		}
		if ((PlayerPrefs.GetInt( unlockBackground2 + "BT") != 0) && (backgrounds[2].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			backgrounds[2].transform.FindChild("lock").gameObject.SetActive(false);
			backgrounds[2].SetActive(true);
			playBGSound = !firstLoad;

			
		}
		if ((PlayerPrefs.GetInt(unlockBackground3 + "BT") != 0) && (backgrounds[3].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			backgrounds[3].transform.FindChild("lock").gameObject.SetActive(false);
			backgrounds[3].SetActive(true);
			playBGSound = !firstLoad;

			
		}
		if ((PlayerPrefs.GetInt(unlockBackgroundWhite + "BT") != 0) && (backgrounds[4].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){

			backgrounds[4].transform.FindChild("lock").gameObject.SetActive(false);
			backgrounds[4].SetActive(true);
			playBGSound = !firstLoad;

		}
	
		//Icons
		
		if ((PlayerPrefs.GetInt(unlockIcon1 + "BT") != 0) && (icons[1].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			icons[1].transform.FindChild("lock").gameObject.SetActive(false);
			// Icons also have their Icon sprite color set to white.
			icons[1].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
			icons[1].SetActive(true);
			playSound = !firstLoad;

		}
		if ((PlayerPrefs.GetInt(unlockIcon2 + "BT") != 0) && (icons[2].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			icons[2].transform.FindChild("lock").gameObject.SetActive(false);
			icons[2].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
			icons[2].SetActive(true);
			playSound = !firstLoad;

		}
		if ((PlayerPrefs.GetInt(unlockIcon3 + "BT") != 0) && (icons[3].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			icons[3].transform.FindChild("lock").gameObject.SetActive(false);
			icons[3].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
			icons[3].SetActive(true);
			playSound = !firstLoad;

		}
		if ((PlayerPrefs.GetInt(unlockIcon4 + "BT") != 0) && (icons[4].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			icons[4].transform.FindChild("lock").gameObject.SetActive(false);
			icons[4].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
			icons[4].SetActive(true);
			playSound = !firstLoad;

		}
		if ((PlayerPrefs.GetInt(unlockIcon5 + "BT") != 0) && (icons[5].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			icons[5].transform.FindChild("lock").gameObject.SetActive(false);
			icons[5].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
			icons[5].SetActive(true);
			playSound = !firstLoad;

		}
		if ((PlayerPrefs.GetInt(unlockIcon6 + "BT") != 0) && (icons[6].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			icons[6].transform.FindChild("lock").gameObject.SetActive(false);
			icons[6].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
			icons[6].SetActive(true);
			playSound = !firstLoad;

		}
		if ((PlayerPrefs.GetInt(unlockIcon7 + "BT") != 0) && (icons[7].transform.FindChild ("lock").gameObject.activeSelf)|| unlockAll){
			icons[7].transform.FindChild("lock").gameObject.SetActive(false);
			icons[7].transform.FindChild("Icon").GetComponent<UISprite>().color = Color.white;
			icons[7].SetActive(true);
			playSound = !firstLoad;

		}
	}
	
	
	/// <summary>
	/// Restores the saved picks. Every icon and background stored with value 1 gets its Selected
	/// marker, and if several match, the last one in array order sets icon or bg. With no match,
	/// the default entry is saved as picked and used.
	/// </summary>
	void Start ()
	{
		
		// The suffix picks the SD or HD copy of each background, for example
		// Backgrounds/<name>_HD.
		if (ResolutionSwitchController.Instance.isSD)
		{
			suffix = "_SD";
		} else {
			suffix = "_HD";
		}
	
		bool iconFound = false;
		
		foreach (GameObject G in icons)
		{
			// Markers are cleared first so that only stored picks end up highlighted.
			G.transform.FindChild("Selected").GetComponent<UISprite>().enabled = false;
		
			if (PlayerPrefs.HasKey(G.name))
			{
				if (PlayerPrefs.GetInt(G.name) == 1)
				{
					G.transform.FindChild("Selected").GetComponent<UISprite>().enabled = true;
					
					// Icon_None counts as found but leaves icon and usingIcons unchanged.
					if (G.name != "Icon_None")
					{
						icon = G.transform.FindChild("Icon").GetComponent<UISprite>();
						usingIcons = true;
					}
					iconFound = true;
				}
			}
		}
		if (!iconFound)
		{
			PlayerPrefs.SetInt(defaultIcon.name, 1);
			defaultIcon.transform.FindChild("Selected").GetComponent<UISprite>().enabled = true;
			
			if (defaultIcon.name != "Icon_None")
			{
				icon = defaultIcon.transform.FindChild("Icon").GetComponent<UISprite>();
				usingIcons = true;
			}
		}
		
		bool backgroundFound = false;
		foreach (GameObject G in backgrounds)
		{
			G.transform.FindChild("Selected").GetComponent<UISprite>().enabled = false;
		
			if (PlayerPrefs.HasKey(G.name))
			{
				if (PlayerPrefs.GetInt(G.name) == 1)
				{
					G.transform.FindChild("Selected").GetComponent<UISprite>().enabled = true;
					// Every match loads its texture, but only the last one is kept in bg.
					bg = Resources.Load("Backgrounds/" + G.name + suffix) as Texture;
					backgroundFound = true;
				}
			}
		}
		if (!backgroundFound)
		{
			PlayerPrefs.SetInt(defaultBG.name, 1);
			defaultBG.transform.FindChild("Selected").GetComponent<UISprite>().enabled = true;
			
			bg = Resources.Load("Backgrounds/" + defaultBG.name + suffix) as Texture;
		}

		// The pixelSlamTest flag overrides any pick with backgrounds[4].
		if (GameController.Instance.pixelSlamTest){
			bg = Resources.Load("Backgrounds/" + backgrounds[4].name + suffix) as Texture;
		}

		// The restored background shows on the screens, as a new pick does.
		LookAndFeelController.Instance.ChangeBG(bg);

		// Frees textures that are no longer referenced, such as backgrounds loaded and then
		// replaced in the loop above.
		Resources.UnloadUnusedAssets();

			
	}


	/// <summary>
	/// Pickable icon entries, each with Selected and Icon children; their names serve as
	/// PlayerPrefs keys. Indexes 1 to 7 pair with the unlock strings, so at least eight entries are
	/// needed.
	/// </summary>
	[SerializeField]
	private GameObject[] icons;

	/// <summary>
	/// Pickable backgrounds, each with a Selected child and a texture at
	/// Backgrounds/&lt;name&gt;&lt;suffix&gt;. Indexes 1 to 4 pair with the unlock strings.
	/// </summary>
	[SerializeField]
	private GameObject[] backgrounds;

	/// <summary>
	/// Saved and shown when no icon has a stored value of 1.
	/// </summary>
	[SerializeField]
	private GameObject defaultIcon;

	[SerializeField]
	private GameObject defaultBG;

	[SerializeField]
	private GameObject iconPickerHolder;

	[SerializeField]
	private GameObject BGPickerHolder;

	/// <summary>
	/// Stores exactly one icon as picked by writing 0 for every entry first and then 1 for the
	/// chosen one, so Start finds a single match next time. Start only scans icons, so a chosen
	/// object outside that array would not be restored.
	/// </summary>
	public void IconSelected (GameObject iconSelected)
	{
		foreach (GameObject G in icons)
		{
			PlayerPrefs.SetInt(G.name, 0);
			G.transform.FindChild("Selected").GetComponent<UISprite>().enabled = false;
		}
		
		PlayerPrefs.SetInt(iconSelected.name, 1);
		iconSelected.transform.FindChild("Selected").GetComponent<UISprite>().enabled = true;
		
		if (iconSelected.name != "Icon_None")
		{
			icon = iconSelected.transform.FindChild("Icon").GetComponent<UISprite>();
			usingIcons = true;
		} else {
			icon = iconSelected.transform.FindChild("Icon").GetComponent<UISprite>();
			usingIcons = false;
		}
	}
	
	/// <summary>
	/// Uses the same single-pick storage for backgrounds. It then loads the chosen texture, pushes
	/// it to LookAndFeelController and frees the previous texture if nothing else references it.
	/// </summary>
	public void BGSelected (GameObject bgSelected)
	{
		foreach (GameObject G in backgrounds)
		{
			PlayerPrefs.SetInt(G.name, 0);
			G.transform.FindChild("Selected").GetComponent<UISprite>().enabled = false;
		}
		
		PlayerPrefs.SetInt(bgSelected.name, 1);
		bgSelected.transform.FindChild("Selected").GetComponent<UISprite>().enabled = true;
		
		bg = Resources.Load("Backgrounds/" + bgSelected.name + suffix) as Texture;

		LookAndFeelController.Instance.ChangeBG(bg);

		Resources.UnloadUnusedAssets();
		
	}
	
}
