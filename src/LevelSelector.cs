using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;

public class LevelSelector : MonoBehaviour
{	
	public Dictionary<string,List<LevelInfo>> levelsDictionary;
	public static LevelSelector instance;
	public LevelList levelList;	
	public UILoadScreen loadScreen;
	public UILabel buyScreenRowLabel;
	public LookAndFeelController lookAndFeelController;
	[HideInInspector] public string levelKey;
	[HideInInspector] public int levelIndex;
	[HideInInspector] public float levelStartTime;
	public int totalWins;
	public int totalPlayed;
	public static bool adShownThisLevel = false;
	public static bool newPowerupUnlockedThisLevel = false;
	#region Accessors
	public static Dictionary<string, List<LevelInfo>> Levels { get { return instance.levelsDictionary; } }
	/// <summary>
	/// Returns the Key to the Current Levels Dictionary as it's own property.
	/// </summary>
	public static string LevelKey { get { return instance.levelKey; } set { instance.levelKey = value; } }
	/// <summary>
	/// Returns the Index to the level currently being played as it's own property.
	/// </summary>
	public static int LevelIndex { get { return instance.levelIndex; } set { instance.levelIndex = value; } }
	public static float LevelStartTime { get { return instance.levelStartTime; } set { instance.levelStartTime = value; } }
	#endregion

    #region Monobehaviours
    void Awake()
    {
        instance = this;
		if (PlayerPrefs.HasKey("totalwins"))
			totalWins = PlayerPrefs.GetInt("totalwins");
		if (PlayerPrefs.HasKey("totalplayed"))
			totalPlayed = PlayerPrefs.GetInt("totalplayed");
    }    
    #endregion
	private void Reset()
	{
		AudioPlayback.ClearAmbience();
		AudioPlayback.MainMenuMusic.FadeIn();		
	}
	public void StartLevelInfo()
	{		
		StartCoroutine("LoadLevelInfo");
	}
	
	/// <summary>
	/// Parses all the levelStrings loaded from the xml files.
	/// </summary>
	/// <param name='o'>
	/// A SimpleWorkerState whose Argument is the levelStrings List.
	/// </param>
	private static void Parse (object o)
	{
		var state = (SimpleWorkerState<IEnumerable<string>, IEnumerable<XMLParser.Results>>) o;		
		var resultsList = new List<XMLParser.Results>();
		foreach (var v in state.Argument)
		{
			var xmlResult = XMLParser.LoadDoc(new StringReader(v));
			resultsList.Add(xmlResult);
		}	
		state.Result = resultsList;
	}
	/// <summary>
	/// Loads the level info from all the level.xml files and loads this information into the LevelInfo classes
	/// This is done out of place 
	/// </summary>
	/// <returns>
	/// The level info.
	/// </returns>
	IEnumerator LoadLevelInfo()
	{
		// Reused across calls, so a second load appends to the existing "Level" list instead of
		// starting fresh.
		if (levelsDictionary == null) levelsDictionary = new Dictionary<string, List<LevelInfo>>();
		var versionDependentXMLFolderPath = lookAndFeelController.lookToUse.XMLPath;
		// Every asset in the look-dependent folder is loaded; the one named "MergeData" is skipped
		// as not a level.
		var levelFiles = Resources.LoadAll(versionDependentXMLFolderPath);
		var levelStrings = new List<string>();
		foreach (var levelFile in levelFiles)
			if (levelFile.name != "MergeData")
				levelStrings.Add(((TextAsset)levelFile).text);		
		
		var worker = new SimpleWorkerState<IEnumerable<string>, IEnumerable<XMLParser.Results>>(levelStrings);
		// Parsing runs on a thread-pool thread so the frame loop keeps going; only plain strings
		// cross over, since TextAsset and other Unity objects must be read on the main thread
		// before this point.
		System.Threading.ThreadPool.QueueUserWorkItem(Parse, worker);
		// Polls once per frame until the worker sets IsDone; Result must not be read before that.
		while (!worker.IsDone)
			yield return 0;
		
		// The bar gets levelFiles.Length units, that is one per level plus one for the final
		// ObjectLoaded after sorting.
		loadScreen.ObjectsToLoad(levelFiles.Length);
		
		// Sized on the assumption that exactly one loaded file is MergeData; with no such file the
		// array is one slot short and the last level overflows it.
		LevelInfo[] levelsIn = new LevelInfo[levelFiles.Length - 1];
		var levelCount = 0;
		var freeLevel = 0;
		var pack1Level = 0;
		
		var allUnlocked = GameController.Instance.unlockAllLevelsAtStart;
		foreach (var results in worker.Result)
		{			
			var fileName = results.GetStringData("Level/LevelData/FileName", string.Empty);
			var name = results.GetStringData("Level/LevelData/Name", string.Empty);
			
			OpenLevelButton.State unlockState;
			
			// A saved value that is neither Beaten nor Unlocked is read as Locked.
			if (PlayerPrefs.HasKey(fileName)) 
			{
				if (PlayerPrefs.GetInt(fileName) == (int) OpenLevelButton.State.Beaten)
					unlockState = OpenLevelButton.State.Beaten;
				else
					unlockState = (PlayerPrefs.GetInt(fileName) == (int) OpenLevelButton.State.Unlocked) ? OpenLevelButton.State.Unlocked : OpenLevelButton.State.Locked;
			}
			else 
			{
				unlockState = (allUnlocked) ? OpenLevelButton.State.Unlocked : OpenLevelButton.State.Locked;
			}
			
			// In this test mode every level is at least Unlocked, and GetInt returns 0 for a
			// missing key.
			if (GameController.Instance.pixelSlamTest)
			{
				if (PlayerPrefs.GetInt(fileName) == (int) OpenLevelButton.State.Beaten)
					unlockState = OpenLevelButton.State.Beaten;
				else
					unlockState = OpenLevelButton.State.Unlocked;
			}
			
			var rowIndex = results.GetIntData("Level/LevelData/MenuRowIndex", 0);
			var columnIndex = results.GetIntData("Level/LevelData/MenuColumnIndex", 0);
			
			// A level with no NeedsPaywall entry counts as behind the paywall.
			var paywall = results.GetBoolData("Level/LevelData/NeedsPaywall", true);
			
			levelsIn[levelCount] = new LevelInfo(fileName, name, unlockState, rowIndex, columnIndex, paywall);
			
			// Stats are only restored for levels that already have an unlock entry in prefs.
			if (PlayerPrefs.HasKey(fileName)) {
				if (PlayerPrefs.HasKey(fileName+"L")) {
					levelsIn[levelCount].losses = PlayerPrefs.GetInt(fileName+"L");
				}
				if (PlayerPrefs.HasKey(fileName+"W")) {
					levelsIn[levelCount].wins = PlayerPrefs.GetInt(fileName+"W");
					levelsIn[levelCount].bestTime = PlayerPrefs.GetInt(fileName+"BT");
					levelsIn[levelCount].averageTime = PlayerPrefs.GetInt(fileName+"AT");
					levelsIn[levelCount].averageTimes = new List<int>();
					// Only the total "TT" and count "TC" are stored, so the single times are
					// rebuilt as an even split of the total. Example: TT 100, TC 3 gives 33, 33
					// and 34, which still sums to 100.
					var tots = PlayerPrefs.GetInt(fileName+"TT");
					var j = PlayerPrefs.GetInt(fileName+"TC");
					while (j > 0) {					
						levelsIn[levelCount].averageTimes.Add(tots/j);
						tots -=  tots/j;
						j--;
					}
				}
			}

			levelCount++;
			loadScreen.ObjectLoaded();
			yield return 0;
		}
		// Menu order is row first, then column within a row.
		System.Array.Sort(levelsIn, delegate(LevelInfo info0, LevelInfo info1) 
		{
			var c = info0.menuRow.CompareTo(info1.menuRow);
			return (c == 0) ? info0.menuColumn.CompareTo(info1.menuColumn) : c;
		});	
		var counter = 0;
		for(int i =0; i < levelsIn.Length; i++) {
			if(!levelsDictionary.ContainsKey("Level"))
				levelsDictionary.Add("Level",new List<LevelInfo>());
			// Takes the first freeLevels + 1 non-tutorial "Level" entries in menu order.
			if (levelsIn[i].name == "Level" && !levelsIn[i].fileName.Contains("Tutorial") && counter < GameController.Instance.freeLevels + 1) {
				levelsDictionary["Level"].Add(levelsIn[i]);
				
				counter++;
			}
		}
		for(int i =0; i < levelsIn.Length; i++) {
			if(!levelsDictionary.ContainsKey("Level"))
				levelsDictionary.Add("Level",new List<LevelInfo>());
			// Tutorials are inserted at the position given by their menu column, after the free
			// levels are in place; a column beyond the list's current count makes Insert throw.
			if (levelsIn[i].name == "Level" && levelsIn[i].fileName.Contains("Tutorial")) {
				var index = levelsIn[i].menuColumn;
				levelsDictionary["Level"].Insert(index, levelsIn[i]);
			}
		}
		counter = 0;
		for(int i =0; i < levelsIn.Length; i++) {
			// Up to pack1Levels "Pack" entries go into the same "Level" list, after the free
			// levels and tutorials.
			if (levelsIn[i].name == "Pack" && counter < GameController.Instance.pack1Levels) {
				levelsDictionary["Level"].Add(levelsIn[i]);
				counter++;
			}
		}
		
		// Force the first level of each level keyset to be unlocked (regardless of prefs).
		for (var i = 0; i < levelsDictionary.Keys.Count; i++) {
			var key = levelsDictionary.Keys.ToArray()[i];
			for (var y = 0; y < levelsDictionary[key].Count; y++) {
				// A level counts as first when its file name is its set name plus " 1"; "Level 2"
				// is always treated the same way.
				if (levelsDictionary[key][y].fileName ==  levelsDictionary[key][y].name + " 1" || levelsDictionary[key][y].fileName == "Level 2") {
					if (levelsDictionary[key][y].stageState==OpenLevelButton.State.Locked) {
						levelsDictionary[key][y].stageState = OpenLevelButton.State.Unlocked;
						PlayerPrefs.SetInt(levelsDictionary[key][y].fileName, (int)OpenLevelButton.State.Unlocked);
					}
				}
			}
		}
		
		loadScreen.ObjectLoaded();
		UpdateLevelsList();
	}
	
	/// <summary>
	/// Updates the LevelList with the information from the Levels Dictionary
	/// </summary>	
	public void UpdateLevelsList()
	{
		// The list is activated first so its set-up runs on an active object.
		if (!levelList.gameObject.activeSelf)
			levelList.gameObject.SetActive(true);
		levelList.InitializeLevelList(levelsDictionary);
	}
	
	public void StartLevelByNum (string buttonIndex) {
		// The argument is an index into the buttons of the first level set only.
		StartLevel(instance.levelList.levelSets[0].levelButtons[int.Parse(buttonIndex)]);
	}
	
	/// <summary>
	/// Starts the level called from the level button pressed
	/// </summary>
	/// <param name='button'>
	/// The info from the OpenLevelButton the user pressed to start the level.
	/// </param>
	public static void StartLevel(OpenLevelButton button)
	{
		// Only the first start ever hides the tutorial and level-1 hint labels on the first two
		// buttons.
		if (!PlayerPrefs.HasKey("firstlevel") || PlayerPrefs.GetInt("firstlevel") == 0) {
			instance.levelList.levelSets[0].levelButtons[0].tutorialText.SetActive(false);
			instance.levelList.levelSets[0].levelButtons[1].level1Text.SetActive(false);
		} 
		PlayerPrefs.SetInt("firstlevel", 1);		
		
		// The game's playable level order is rebuilt from the pressed button's set each time a
		// level starts.
		GameController.Instance.levelList = new List<string>();
		for (int i = 0; i < Levels[button.setName].Count; i++) {
			GameController.Instance.AddLevelToList(Levels[button.setName][i].fileName);
		}
		
		instance.totalPlayed++;
		PlayerPrefs.SetInt("totalplayed",instance.totalPlayed);
		
		instance.LevelSetup(button);
		
		LookAndFeelController.Instance.SetLoadingGameBG();
		UIAdManager.HideAd();
		
		if (!GameController.Instance.pixelSlamTest)
			AudioPlayback.MainMenuMusic.FadeOut();
		
		// Clear out the attack delay so we don't have that annoying delay at the start of a level, since this is where the game is loaded.
		EnemyAIControl.Instance.attackDelayCounter = 0f;
	}
	/// <summary>
	/// Aftr StartLevel is called LevelSetup is called to calls teh SetCurrentLevel function aand teh GameController's
	/// Level Selected function.
	/// </summary>
	/// <param name='button'>
	/// The info of the OpenLevelButton sent by teh LevelSelectOpenLevel Function
	/// </param>
	void LevelSetup(OpenLevelButton button)
	{		
		SetCurrentLevel(button);
		GameController.Instance.LevelSelected(button);
	}
	
	/// <summary>
	/// Sets the current level key and level index to the variables in teh OpenLevelButton
	/// The LevelKey an LevelIndex are becomes the key and index to get the current Level's information
	/// in the dictionary in the GameController script.
	/// </summary>
	/// <param name='button'>
	/// Open Level Button: the info of the level to start.
	/// </param>
	public void SetCurrentLevel(OpenLevelButton button)
	{
		levelKey = button.setName;
		levelIndex = button.levelIndex;
	}
	/// <summary>
	/// This is called from the GameController's PlayerWin function.
	/// GameController.currentLevel is calculated so it can be safely called from the LevelSelect Methods when the button is pressed.
	/// The level info is updated in the PlayerPrefs to be unlocked
	/// The LevelKey and LevelIndex are also used to get the current level information.
	/// Since all the options are true from the level just beaten and it's not out of range.
	/// The options are set to be played and won. and the best time and average time are calculated based on the currentTime minus
	/// the LevelStarttime. which means LevelStartTime is the only thing that needs to reset the time.
	/// </summary>
	public static void BeatLevel (int stars)
	{		
		adShownThisLevel = false;
		
		XMLParser.Results levelData = XMLParser.LoadDoc(GameController.Instance.currentLevel.levelFileName);
		
		GameController.Instance.currentLevel.buttonState = OpenLevelButton.State.Beaten;		
		PlayerPrefs.SetInt(GameController.Instance.currentLevel.levelFileName,(int)OpenLevelButton.State.Beaten);
		
		// The next entry is only unlocked when it exists, is still locked, the current level has a
		// next button, and that index has a button in the first set.
		if (LevelIndex < Levels[LevelKey].Count-1) {
			if (Levels[LevelKey][LevelIndex+1].stageState == OpenLevelButton.State.Locked && GameController.Instance.currentLevel.nextLevel != null) {
				if (LevelIndex+1 < instance.levelList.levelSets[0].levelButtons.Length) {
					Levels[LevelKey][LevelIndex+1].stageState = OpenLevelButton.State.Unlocked;
					GameController.Instance.currentLevel.nextLevel.GetComponent<OpenLevelButton>().buttonState = OpenLevelButton.State.Unlocked;	
					GameController.Instance.currentLevel.nextLevel.GetComponent<OpenLevelButton>().Activate();
					var prereqLevelButtons = new List<OpenLevelButton>();

					prereqLevelButtons.Add(instance.levelList.levelSets[0].levelButtons[LevelIndex+1]);
					GameController.Instance.NewLevels(prereqLevelButtons);
					PlayerPrefs.SetInt(Levels[LevelKey][LevelIndex+1].fileName, (int)OpenLevelButton.State.Unlocked);
				}
			}
		}

		instance.totalWins++;
		PlayerPrefs.SetInt("totalwins",instance.totalWins);
		// Winning index 0 of a set also unlocks the first entry of the next key, in the
		// dictionary's key order.
		if (LevelIndex == 0) {
			var keys = new string[Levels.Count];
			Levels.Keys.CopyTo(keys,0);
			for (int i = 0; i < keys.Length; i++) {
				if (LevelKey == keys[i]) {
					if (i < keys.Length -1) { // if the level is the first level in the key set and it isn't the last key, unlock the next set's first level
						Levels[keys[i+1]][0].stageState = OpenLevelButton.State.Unlocked;
						PlayerPrefs.SetInt(Levels[keys[i+1]][0].fileName, (int)OpenLevelButton.State.Unlocked);
					}
				}
			}
		}

		Levels[LevelKey][LevelIndex].wins++;
		PlayerPrefs.SetInt(Levels[LevelKey][LevelIndex].fileName+"W", Levels[LevelKey][LevelIndex].wins);
		// Whole seconds since LevelStartTime, rounded; that value must be reset at level start for
		// the time to be right.
		var secondsTaken = Mathf.RoundToInt(Time.time-LevelStartTime);
		// A stored best of 0 means no best yet, so any time replaces it.
		if (PlayerPrefs.GetInt(Levels[LevelKey][LevelIndex].fileName+"BT") > secondsTaken || PlayerPrefs.GetInt(Levels[LevelKey][LevelIndex].fileName+"BT") == 0) {
			Levels[LevelKey][LevelIndex].bestTime = secondsTaken;
			PlayerPrefs.SetInt(Levels[LevelKey][LevelIndex].fileName+"BT", Levels[LevelKey][LevelIndex].bestTime);
		}	
		Levels[LevelKey][LevelIndex].averageTimes.Add(secondsTaken);
		var tot = 0;
		foreach (var time in Levels[LevelKey][LevelIndex].averageTimes) {
			tot += time;
		}

		// Integer division drops the fraction. Example: times 30 and 45 give a total of 75 and an
		// average of 37.
		Levels[LevelKey][LevelIndex].averageTime = tot/Levels[LevelKey][LevelIndex].averageTimes.Count;
		PlayerPrefs.SetInt(Levels[LevelKey][LevelIndex].fileName+"AT", Levels[LevelKey][LevelIndex].averageTime);
		// Total and count are saved so the load step can rebuild the time list.
		PlayerPrefs.SetInt(Levels[LevelKey][LevelIndex].fileName+"TT", tot);
		PlayerPrefs.SetInt(Levels[LevelKey][LevelIndex].fileName+"TC", Levels[LevelKey][LevelIndex].averageTimes.Count);			
		
		// Ad counting and the rating prompt only start once "Level 10" has a best time, that is
		// once it has been beaten.
		if (PlayerPrefs.GetInt("Level 10BT") != 0) {
			// The counter cycles 1, 2, 3, then back to 1.
			if (GameController.Instance.adCounter == 3)
				GameController.Instance.adCounter = 1;
			else
				GameController.Instance.adCounter++;
			// The banner shows on every third counted win, unless the no-ads purchase turned ads off.
			if (GameController.Instance.adCounter == 3 && GameSettings.HasPaywall) {
				UIAdManager.DisplayAd();
				adShownThisLevel = true;
			}
			if (!adShownThisLevel && !newPowerupUnlockedThisLevel)
				instance.AttemptShowRateMe();			
		}	
		GameController.Instance.currentLevel.Activate ();
		
		var analyticsString = GameController.Instance.levelList[GameController.Instance.currentLevel.levelIndex];		
		Analytics.gua.sendEventHit(Analytics.gua.clientID, "LevelEnd", analyticsString + "_Time Played Won in" + Mathf.RoundToInt(Time.time - LevelStartTime).ToString(), -1);
	}	
	
	public void AttemptShowRateMe() {
		var wonLevel = !(PlayerPrefs.GetInt("Level 10BT") == 0);
		var hasPostponedRating = RateController.instance.HasEverPostponedRate;
		var postponedMoreThanADay = RateController.instance.CanAskForFeedbackAgain;
		// The check is against 1500 seconds of real time since start-up.
		bool after1500Sec = Time.realtimeSinceStartup > 1500;
		if (wonLevel && !adShownThisLevel) {
			if (after1500Sec) {		
				if (!hasPostponedRating || postponedMoreThanADay) {		
					// The prompt is shown on every second eligible win, after which the counter
					// goes back to 1.
					if (GameController.Instance.levelCounter > 1) {
						RateController.instance.ShowAreYouHavingFunPrompt();
						GameController.Instance.levelCounter = 1;
					} else {
						GameController.Instance.levelCounter++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// If the user loses a match.  The playe losses is updated in shared preferences.
	/// </summary>
	public static void LostLevel() {
		Levels[LevelKey][LevelIndex].losses++;
		PlayerPrefs.SetInt(Levels[LevelKey][LevelIndex].fileName+"L", Levels[LevelKey][LevelIndex].losses);
	
		var analyticsString = GameController.Instance.levelList[GameController.Instance.currentLevel.levelIndex];		
		Analytics.gua.sendEventHit(Analytics.gua.clientID, "LevelEnd", analyticsString + "_Time Played And Lost ", Mathf.RoundToInt(Time.time-LevelStartTime));
	}
	
	public static void NextLevelPurchased()
	{
		var index = 0;
		LevelKey = "Level";
		for (int i = 0; i < Levels[LevelKey].Count; i++)
		{
			// Only the first locked level in "Level" is opened by one purchase.
			if (Levels[LevelKey][i].stageState == OpenLevelButton.State.Locked) //if it's hte first one that's still locked, unlock it
			{
				Levels[LevelKey][i].stageState = OpenLevelButton.State.Unlocked;
				PlayerPrefs.SetInt(Levels[LevelKey][i].fileName, (int)OpenLevelButton.State.Unlocked);
				index = i;
				break;
			}
		}
	}
	
	/// <summary>
	/// Set the purchased row in PlayerPrefs.
	/// </summary>		
	public void PurchasePack(string pack)
	{						
		// Consumables can be bought again at any time; a non-consumable is only offered while its
		// purchase count is 0.
		if (Unibiller.GetPurchasableItemById(pack).PurchaseType != PurchaseType.NonConsumable)
		{
			UnibillControl.Instance.InitiateBuy(pack);
			Analytics.gua.sendEventHit(Analytics.gua.clientID, pack + "Clicked");
		}
		else if (Unibiller.GetPurchasableItemById(pack).PurchaseType == PurchaseType.NonConsumable)
		{
			if (Unibiller.GetPurchaseCount(pack) == 0)
			{
				UnibillControl.Instance.InitiateBuy(pack);
				Analytics.gua.sendEventHit(Analytics.gua.clientID, pack + "Clicked");
			}
		}
	}
	
	public void PurchaseCurrency(string pack)
	{
		UnibillControl.Instance.InitiateBuy(pack);
	}
	
	/// <summary>
	/// When the user has successfully bought something in the store, we should enable what they upgraded.
	/// </summary>	
	public void WhenPurchased(string pack)
	{
		Debug.Log("***WHEN PURCHASED CALLBACK"); 
		LevelKey = "Level";
		// Saved under the product id itself as a bought flag, before the list refresh that may
		// read it.
		PlayerPrefs.SetInt(pack, 1);
		
		UpdateLevelsList();
		
		if (pack.Contains("com.galtavia.colorslam.pack1"))
		{
			var prereqLevelButtons = new List<OpenLevelButton>();

			if (instance.levelList != null && instance.levelList.levelSets != null && instance.levelList.levelSets[0] != null) {
				for (int i = 0; i < instance.levelList.levelSets[0].levelButtons.Length; i++) {
					if (instance.levelList.levelSets[0].levelButtons[i].levelFileName == "Pack 1") {
						instance.levelList.levelSets[0].levelButtons[i].buttonState = OpenLevelButton.State.Unlocked;
						prereqLevelButtons.Add(instance.levelList.levelSets[0].levelButtons[i]);
						PlayerPrefs.SetInt(instance.levelList.levelSets[0].levelButtons[i].levelFileName, (int)OpenLevelButton.State.Unlocked);
					}
				}
				GameController.Instance.NewLevels(prereqLevelButtons);
			}
		}
		// Every completed purchase turns ads off, whatever the pack was.
		GameController.Instance.boughtNoAds = true;
		PlayerPrefs.SetInt("noads", 1);
		if (instance.levelList.levelSets[0] != null)
			instance.levelList.levelSets[0].ScrollGrid.Reposition();
		
		Analytics.gua.sendEventHit(Analytics.gua.clientID, pack + "_Purchased_Android");
		if (GameController.Instance.currentLevel != null)
			Analytics.gua.sendEventHit(Analytics.gua.clientID, GameController.Instance.currentLevel.levelFileName + "_Purchased_Android");
		UnityAnalyticsIntegration.Instance.ReportTransaction(pack, Unibiller.GetPurchasableItemById(pack).priceInLocalCurrency, Unibiller.GetPurchasableItemById(pack).isoCurrencySymbol, null, null);
	}
	public static void CurrentRowPurchased()
	{
		LevelKey = "Level";
		for (int i = 0; i < Levels[LevelKey].Count; i++)
		{
			if (Levels[LevelKey][i]!=null) {
					Levels[LevelKey][i].stageState = OpenLevelButton.State.Unlocked;
					PlayerPrefs.SetInt(Levels[LevelKey][i].fileName, (int)OpenLevelButton.State.Unlocked);
			}
		}
	}
	public void PurchaseAll()
	{
		PurchaseEverything();
	}
	public static void PurchaseEverything()
	{
		LevelKey = "Level";
		PlayerPrefs.SetInt("com.galtavia.colorslam.pack1", 1);
		PlayerPrefs.SetInt("Development", 1);
		PlayerPrefs.SetInt("Code1 Unlock", 1);
		PlayerPrefs.SetInt("Code2 Unlock", 1);
		PlayerPrefs.SetInt("Code3 Unlock", 1);
		instance.UpdateLevelsList();
		var prereqLevelButtons = new List<OpenLevelButton>();
		for (int i = 0; i < instance.levelList.levelSets[0].levelButtons.Length; i++) {
			if (instance.levelList.levelSets[0].levelButtons[i].buttonState == OpenLevelButton.State.Locked)
			{
				instance.levelList.levelSets[0].levelButtons[i].buttonState = OpenLevelButton.State.Unlocked;
				prereqLevelButtons.Add(instance.levelList.levelSets[0].levelButtons[i]);
				PlayerPrefs.SetInt(instance.levelList.levelSets[0].levelButtons[i].levelFileName, (int)OpenLevelButton.State.Unlocked);
			}
		}
		GameController.Instance.NewLevels(prereqLevelButtons);
	}
	#region Misc Functions
	/// <summary>
	/// Temporary Code To Reset Player Prefs while I figure out what kind of save system I want to use
	/// </summary>
	public void ResetAllLevels()
	{
		foreach (var pair in Levels)
		{
			foreach (var info in pair.Value) 
			{
				// Only "Level 1" is saved; the other levels are locked in memory but keep their
				// saved state, so a reload restores them.
				if (info.fileName == "Level 1") {
					info.stageState = OpenLevelButton.State.Unlocked;
					PlayerPrefs.SetInt(info.fileName, (int)OpenLevelButton.State.Unlocked);
				} else {
					info.stageState = OpenLevelButton.State.Locked;
				}
			}
		}
		UpdateLevelsList();
	}

	
	#endregion

	public class LevelInfo
	{
		public string fileName;
		public string name;
		public OpenLevelButton.State stageState;
		public int menuRow;
		public int menuColumn;
		public int wins;
		public int losses;
		public int bestTime;
		public int gold1;
		public int gold2;
		public int gold3;
		public int averageTime;
		public bool hasPaywall;
		public List<int> averageTimes = new List<int>();

		public LevelInfo(string fileName, string name, OpenLevelButton.State stageState, int menuRow, int menuColumn, bool hasPaywall)
		{
			this.fileName = fileName;
			this.name = name;
			this.stageState = stageState;
			this.menuRow = menuRow;
			this.menuColumn = menuColumn;
			this.hasPaywall = hasPaywall;
		}
	}
}
