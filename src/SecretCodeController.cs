/*
 * Handles a settings text field that accepts fixed phrases as debug or unlock codes. CheckCode
 * lowercases the label text and walks an if-else chain in which the first matching phrase wins.
 * Each branch changes singletons such as GameController, PowerupInventory and LevelSelector, then
 * overwrites the field with a status message. The other public methods are button handlers for
 * resetting data, clearing purchases, winning the current level at once and raising unit levels.
 */
using UnityEngine;

public class SecretCodeController : MonoBehaviour 
{
	[SerializeField]
	private UILabel codeInput;
	[SerializeField]
	private FPSToggle toggleScript;
	[SerializeField]
	private GameObject pvpButton;
	[SerializeField]
	private GameObject enemyAIText;
	[SerializeField]
	private GameObject[] testPowers;
	[SerializeField]
	private GameObject[] testIconBG;
	
	/// <summary>
	/// Counts the FPS toggles made through CheckCode; starting at false, the first toggle reports
	/// "on".
	/// </summary>
	private bool fps = false;
	
	public void CheckCode()
	{
		// Because every branch replaces the text with a status message, pressing again without
		// retyping compares that message and falls through to "No code found".
		if(codeInput.text.ToLower() ==  "for tester9340")
		{
			LevelSelector.instance.PurchaseAll();
			// Marks every reinforce, defender and berserk store item as unlocked; each listed
			// object must carry a StarStoreItem, or GetComponent returns null and the call throws.
			foreach(GameObject go in PowerupInventory.Instance.reinforceUnlockObs) 
			{
				go.GetComponent<StarStoreItem>().ChangeToUnlocked();
			}
			foreach(GameObject go in PowerupInventory.Instance.defenderUnlockObs) 
			{
				go.GetComponent<StarStoreItem>().ChangeToUnlocked();
			}
			foreach(GameObject go in PowerupInventory.Instance.berserkUnlockObs) 
			{
				go.GetComponent<StarStoreItem>().ChangeToUnlocked();
			}
			foreach(GameObject go in testPowers) 
			{
				go.SetActive(true);
			}
			
			PowerupInventory.Instance.reinforcementsOn = true;
			PowerupInventory.Instance.berserkOn = true;
			PowerupInventory.Instance.laserOn = true;
			PowerupInventory.Instance.cannonOn = true;
			GameController.Instance.helpScreenPower1.SetActive(true);
			
			codeInput.text = "Levels Unlocked";
		}
		else if(codeInput.text.ToLower() ==  "reset all")
		{
			// PlayerPrefs.DeleteAll also wipes keys kept by other scripts, such as the rate
			// prompt's rated flag and screen counts.
			GameController.Instance.ClearSave();
			Caching.CleanCache();
			LevelSelector.instance.UpdateLevelsList();
			GameController.Instance.Snap();
			PowerupInventory.Instance.ClearAllItems();
			PlayerPrefs.DeleteAll();
			PowerupInventory.Instance.invTab1.SetActive(false);
			PowerupInventory.Instance.invTab2.SetActive(false);
			
			codeInput.text = "Data Reset";
		}
		else if(codeInput.text.ToLower() ==  "fps test")
		{
			toggleScript.ToggleFPS();
			// The flag flips on every toggle, so exactly one of the two messages below is set.
			fps = !fps;
			if(fps == true)
			{
				codeInput.text = "FPS turned on";
			}
			if(fps == false)
			{
				codeInput.text = "FPS turned off";
			}
		}
		else if(codeInput.text.ToLower() ==  "galtavia loves me")
		{
			PlayerPrefs.SetInt("Code1 Unlock", 1);
			
			//save that the level was unlocked in playerprefs for Code1 before adding it.
			var unlockedLevels = new System.Collections.Generic.List<OpenLevelButton>();

			string prefix = "Level";
			// The same index i is used in LevelSelector.Levels["Level"] and in the first level
			// set's buttons, so both lists must be in the same order.
			for (int i = 0; i < LevelSelector.Levels[prefix].Count; i ++){
				if(LevelSelector.Levels[prefix][i].name == "Code1")
				{
					LevelSelector.Levels[prefix][i].stageState = OpenLevelButton.State.Unlocked;
					unlockedLevels.Add(LevelSelector.instance.levelList.levelSets[0].levelButtons[i]);
					PlayerPrefs.SetInt(LevelSelector.Levels[prefix][i].fileName,1);
				}
			}
			// Only the levels matched by name are passed on; if none match, the list is empty.
			GameController.Instance.NewLevels(unlockedLevels);
			LevelSelector.instance.UpdateLevelsList();
			
			codeInput.text = "Bonus Levels Unlocked!";
		}
		else if(codeInput.text.ToLower() ==  "galtavia really loves me")
		{
			PlayerPrefs.SetInt("Code2 Unlock", 1);
			
			//save that the level was unlocked in playerprefs for Code2 before adding it.
			var unlockedLevels = new System.Collections.Generic.List<OpenLevelButton>();

			string prefix = "Level";
			for (int i = 0; i < LevelSelector.Levels[prefix].Count; i ++){
				if(LevelSelector.Levels[prefix][i].name == "Code2")
				{
					LevelSelector.Levels[prefix][i].stageState = OpenLevelButton.State.Unlocked;
					unlockedLevels.Add(LevelSelector.instance.levelList.levelSets[0].levelButtons[i]);
					PlayerPrefs.SetInt(LevelSelector.Levels[prefix][i].fileName,1);
				}
			}
			
			GameController.Instance.NewLevels(unlockedLevels);
			LevelSelector.instance.UpdateLevelsList();
			
			codeInput.text = "Bonus Levels Unlocked!";
		}
		else if(codeInput.text.ToLower() == "galtavia is the best")
		{
			PlayerPrefs.SetInt("Code3 Unlock", 1);
			
			//save that the level was unlocked in playerprefs for Code3 before adding it.
			var unlockedLevels = new System.Collections.Generic.List<OpenLevelButton>();
			
			string prefix = "Level";
			for (int i = 0; i < LevelSelector.Levels[prefix].Count; i ++){
				if(LevelSelector.Levels[prefix][i].name == "Code3")
				{
					LevelSelector.Levels[prefix][i].stageState = OpenLevelButton.State.Unlocked;
					unlockedLevels.Add(LevelSelector.instance.levelList.levelSets[0].levelButtons[i]);
					PlayerPrefs.SetInt(LevelSelector.Levels[prefix][i].fileName,1);
				}
			}
			
			GameController.Instance.NewLevels(unlockedLevels);
			LevelSelector.instance.UpdateLevelsList();
			
			codeInput.text = "Bonus Levels Unlocked!";
		}
		else if(codeInput.text.ToLower() ==  "pvp")
		{
			// Only activates the button; ResolutionSwitchController reads whether it is active in
			// its own Awake.
			pvpButton.SetActive(true);
			codeInput.text = "PVP Enabled!";
		}
		else if(codeInput.text.ToLower() ==  "devtools925")
		{
			GameController.Instance.helpScreenPower1.SetActive(true);
			PowerupInventory.Instance.reinforcementsOn = true;
			PowerupInventory.Instance.berserkOn = true;
			PowerupInventory.Instance.laserOn = true;
			PowerupInventory.Instance.cannonOn = true;
			foreach(GameObject go in testPowers) 
			{
				go.SetActive(true);
			}
			codeInput.text = "Test Powers Available!";
		}
		else if(codeInput.text.ToLower() ==  "dev particle test")
		{
			GameController.Instance.baseUsesParticleDeath = true;
			codeInput.text = "Test Particles For Bases Being Used!";
		}
		else if(codeInput.text.ToLower() ==  "icon bg test")
		{
			foreach(GameObject go in testIconBG) 
			{
				go.SetActive(true);
			}
			codeInput.text = "Testing for Icons and BG turned on!";
		}
		else if(codeInput.text.ToLower() ==  "debug ai")
		{
			enemyAIText.SetActive(true);
			EnemyAIControl.Instance.usingDebug = true;
			codeInput.text = "Testing AI";
		}
		else if(codeInput.text.ToLower() ==  "ambient off")
		{
			LookAndFeelController.Instance.lookToUse.playerLoopingAmbienceSound.relativeVolume = 0;
			codeInput.text = "Ambient sound turned off.";
		}
		else
		{
			// Any phrase not in the chain, including an empty field, ends up here.
			codeInput.text = "No code found :(";
		}
	}
	public void ClearField()
	{
		codeInput.text = string.Empty;	
	}
	
	/// <summary>
	/// Same reset steps as the reset code in CheckCode, followed by loading the first scene again.
	/// </summary>
	public void Reset()
	{
		GameController.Instance.ClearSave();
		Caching.CleanCache();
		LevelSelector.instance.UpdateLevelsList();
		GameController.Instance.Snap();
		PowerupInventory.Instance.ClearAllItems();
		PlayerPrefs.DeleteAll();
		
		PowerupInventory.Instance.invTab1.SetActive(false);
		PowerupInventory.Instance.invTab2.SetActive(false);
		
		codeInput.text = "Data Reset";
		
		Application.LoadLevel("FirstScene");
	}

	/// <summary>
	/// Clears the billing plugin's transaction record and then the purchases set up by
	/// CommandSetUpPurchases.
	/// </summary>
	public void ListenerClearPurchases()
	{
		Unibiller.clearTransactions();
		CommandSetUpPurchases.ClearPurchases();
	}
	
	public void WinImmediately()
	{
		GameController.Instance.PlayerWon();
		// The coroutine is started by its name on GameController, so the string must match a
		// coroutine method on that component.
		GameController.Instance.StartCoroutine("DestroyPreviousLevel");
	}

	public void OnGrowOwnUnitsClicked(){
		GrowUnits(true);
	}

	public void OnGrowEnemyUnitsClicked(){
		GrowUnits(false);
	}

	/// <summary>
	/// Sets level 100 on each current unit whose Team starts with "B" when own is true, and on
	/// every other unit when own is false; with own false, a unit whose Team is "R1" is raised and
	/// one whose Team is "B1" is not.
	/// </summary>
	private void GrowUnits(bool own){
		foreach(var unit in GameController.Instance.allCurrentUnits){
			if(unit.Team.StartsWith("B") == own){
				unit.level = 100;
			}
		}
	}
}
