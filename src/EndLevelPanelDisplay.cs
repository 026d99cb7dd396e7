/*
 * Shows end-of-level panels through a static instance set in Awake. The win and lose methods
 * destroy any current panel first. They then instantiate a prefab from PrefabLibrary, parent it
 * here at the origin at 0.75 scale, and fill the level and time labels through EndLevelPanelInfo.
 * panelType records which panel is showing. After a rewarded video or a purchase, the code moves
 * on to the next level through EndLevelPanelListeners and resets the matching GameValues place to
 * None.
 */
using UnityEngine;
using System.Collections;


public class EndLevelPanelDisplay : MonoBehaviour {
	#region Attributes
	[HideInInspector]
	public EnumPanelType panelType;
	/// <summary>
	/// Holds the instance whose Awake ran last.
	/// </summary>
	public static EndLevelPanelDisplay StaticInstance;
	
	private GameObject panel;
	private GameObject panelMessage;
	
	[SerializeField]
	private float timeShowingMessages = 3.0f;
	#endregion
	
	#region Enums
	public enum EnumPanelType
	{
		None,
		LoseLevel,
		WinLevel,
		WinLevelLocked
	}
	#endregion
	
	#region Functions
	void Awake()
	{
		StaticInstance = this;
	}

	public void DestroyPanel()
	{
		Destroy(panel);
		// Cleared so the next Display call and later DestroyPanel calls start from no panel.
		panel = null;
	}

	public void DisplayWinLevelPanel(int nLevel, string level, string time, bool isTutorial, bool payWallLevel)
	{
		DestroyPanel();
		bool levelLocked = false;
		// The locked panel appears only when the level is a paywall level and
		// GameSettings.HasPaywall is true.
		if( payWallLevel==true )
			levelLocked = GameSettings.HasPaywall;
		
		if(levelLocked==true)
		{
			panelType = EnumPanelType.WinLevelLocked;
			panel = Instantiate(PrefabLibrary.StaticInstance.WinLevelLockedPanel) as GameObject;
			panel.transform.parent = this.gameObject.transform;
			panel.transform.localPosition = Vector3.zero;
			// The two-argument Vector3 constructor leaves z at 0.
			panel.transform.localScale = new Vector3(0.75f, 0.75f);
			panel.GetComponent<EndLevelPanelInfo>().labelLevel.text = level;
			panel.GetComponent<EndLevelPanelInfo>().labelTime.text = time;
		}
		else
		{
			panelType = EnumPanelType.WinLevel;
			panel = Instantiate(PrefabLibrary.StaticInstance.WinPanel) as GameObject;
			panel.GetComponent<EndLevelPanelInfo>().tutorialTittle.SetActive(isTutorial);
			panel.GetComponent<EndLevelPanelInfo>().normalTittle.SetActive(!isTutorial);
			panel.transform.parent = this.gameObject.transform;
			panel.transform.localPosition = Vector3.zero;
			panel.transform.localScale = new Vector3(0.75f, 0.75f);
			panel.GetComponent<EndLevelPanelInfo>().labelLevel.text = level;
			panel.GetComponent<EndLevelPanelInfo>().labelTime.text = time;
		}
	}
	
	public void DisplayLostLevelPanel(string level, string time)
	{
		DestroyPanel();
		panelType = EnumPanelType.LoseLevel;
		panel = Instantiate(PrefabLibrary.StaticInstance.LoseLevelPanel) as GameObject;
		panel.transform.parent = this.gameObject.transform;
		panel.transform.localPosition = Vector3.zero;
		panel.transform.localScale = new Vector3(0.75f, 0.75f);
		panel.GetComponent<EndLevelPanelInfo>().labelLevel.text = level;
		panel.GetComponent<EndLevelPanelInfo>().labelTime.text = time;
	}

	public void UserEndWatchVideo()
	{
		// Marks the next level's file as paid and opens it only when a next level exists; the
		// video place is reset either way.
		if(GameController.Instance.currentLevel.nextLevel != null)
		{
			LevelLockedWithPaywallDisplay.SetLevelAsPaid(GameController.Instance.currentLevel.nextLevel.GetComponent<OpenLevelButton>().levelFileName);
			EndLevelPanelListeners.StaticInstance.ListenerGotoNextLevel();
		}
		
		GameValues.VideoWatchedPlace = EnumPlacesWherePurchase.None;
	}

	public void DisplaySuccessfulPurchasePanel()
	{
		// Kept in panelMessage rather than panel, so DestroyPanel does not remove it;
		// waitForSeconds does that after timeShowingMessages, 3 seconds by default.
		panelMessage = Instantiate(PrefabLibrary.StaticInstance.PurchaseDoneScreen) as GameObject;
		panelMessage.transform.parent = this.gameObject.transform;
		panelMessage.transform.localPosition = Vector3.zero;
		panelMessage.transform.localScale = new Vector3(0.75f, 0.75f);
		StartCoroutine( waitForSeconds(timeShowingMessages) );
	}

	IEnumerator waitForSeconds(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(panelMessage);
		EndLevelPanelListeners.StaticInstance.ListenerGotoNextLevel();

		GameValues.PaywallPurchasedPlace = EnumPlacesWherePurchase.None;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	#endregion
}
