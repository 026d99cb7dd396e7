/*
 * Runs one power-up icon in three roles: an entry in the pre-power list (prePowerUp true), an
 * equip slot whose GameObject name contains "ItemSlot", and the in-game icon that is dragged onto
 * the field (prePowerUp false). The input handlers OnClick, OnPress, OnDragStart, OnDrag and
 * OnDragEnd branch on prePowerUp and return at once while the cooldown flag is set. An in-game
 * drag registers PowerupEnd with ElementSelector, and PowerupEnd raycasts at release and calls
 * PowerupInventory.UseItem unless the release lands on the inventory. Dropping a list entry on a
 * slot calls EquipSlot, which copies the power into the slot and its ingamePowerUpClone and saves
 * the entry's sibling index in GameValues.vPowerSavedSlot and PlayerPrefs; ClearSlot and
 * ClearClone write -1 there instead. After a use, SubtractFreePower plays a sound, sends analytics
 * and starts cooldowdAnim, which holds the cooldown flag until the wipe ends or StopCooldown runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DragAndDropPowerup : MonoBehaviour
{
	
	/// <summary>
	/// Compared by reference with powerupSprite.mainTexture: while the icon shows this texture,
	/// OnClick shows the cost and OnDragStart shows the cost and refuses to start a drag.
	/// </summary>
	public Texture greyTexture;
	public Texture normalTexture;
	public Texture greyBG;
	public Texture normalBG;
	/// <summary>
	/// ClearClone puts this texture on both the clone's background and its icon, so an empty clone
	/// shows it twice.
	/// </summary>
	public Texture emptyBG;
	
	[SerializeField] public UILabel powerupName;
	[SerializeField] public UILabel powerupQuantity;
	[SerializeField] public UILabel powerDescription;
	[SerializeField] public UILabel powerPrereq; //Should describe what needs to be done to unlock
	[SerializeField] public UILabel lockIconText;
	[SerializeField] public GameObject dragSprite;
	[SerializeField] public GameObject whiteBG;
	[SerializeField] public GameObject descriptionWindow;
	[SerializeField] public GameObject levelInfo;
	[SerializeField] private TweenScale descriptionWindowScale;
	
	/// <summary>
	/// UI attached to object in Powerup Inventory Options
	/// </summary>
	/// 
	[SerializeField] public UISprite bgSelected;
	[SerializeField] public UISprite bgGold;
	[SerializeField] public UISprite cooldownWipe;
	[SerializeField] public UISprite lockIcon;
	[SerializeField] public UITexture powerupSprite;
	[SerializeField] public UITexture bg;
	[SerializeField] public UITexture quantityBG;
	public int powerCost;
	
	/// <summary>
	/// The lowercase ToString of these names is used as a key throughout: it goes to UseItem and
	/// GetGunRange, is saved in PlayerPrefs, builds the "_blue" sprite name, and is matched against
	/// power names in CheckPrePowerUp. The value none marks an empty slot and is set by ClearSlot,
	/// ClearClone and HideSlot.
	/// </summary>
	public enum PowerupEnum {none ,berserker, laser, cannon, reinforcements,shield};
	public PowerupEnum powerupEnum;
	
	[SerializeField] 
	private Camera gameCamera;
	
	[SerializeField] 
	public bool prePowerUp;
	[SerializeField] 
	public bool freePower;
	
	[SerializeField] 
	public bool cooldown;
	
	public enum EnumPowerUpDisplayType {None=0,ToSelect,Selected,Ingame};
	
	[SerializeField] 
	private EnumPowerUpDisplayType currentDisplayType;
	
	[SerializeField] 
	public InvOpenController openInventoryScript;
	
	/// <summary>
	/// Works as a toggle for OnClick: when false, a click selects; when true, a click deselects.
	/// </summary>
	public bool prePowerSelected = false;
	
	public SoundEffect soundOnEquip;
	public SoundEffect soundOnActivation;
	public SoundEffect soundLoopWhenActive;
	public SoundEffect soundOnStop;
	public Texture texture = null;
	public GameObject prefab;
	public GameObject SpriteAnimatedObjectWhenDeployed;
	public LookAndFeel.GameVersion version;
	
	public bool returnsIfUnusable = false;
	
	private string Team;
	
	[HideInInspector] 
	public bool isEmpty = true;
	/// <summary>
	/// Flips on every in-game OnPress, so successive calls alternate between storing the input
	/// position in clickPos and zeroing it. PowerupEnd passes clickPos on to UseItem.
	/// </summary>
	private bool resetClickPosNext = false;
	/// <summary>
	/// Recomputed on each OnDrag; it is true once the drag sprite has been placed on a base this
	/// frame.
	/// </summary>
	private bool snapped;
	
	public enum AppliesTo {Unspecified=0,FriendlyBases,EnemyBases, AnyThing};
	public AppliesTo appliesTo;
	public bool unifiedDeployment; //Some powerups may work in both online and offline mode.
	/// <summary>
	/// Receives OnDragContinuing on each in-game OnDrag and OnDragFinished just before UseItem,
	/// both with the world input position.
	/// </summary>
	public DeployablePowerup uniqueDeploymentScript; 
	
	public float magnitude;
	public float duration;
	
	public string draggingAnimationName;
	public bool draggingSizeReflectsReach;
	public bool animationShowsOverIcon;
	
	public Material material;
	private Vector3 clickPos = new Vector3 (0, 0, 0);
	
	public float size = 1;
	
	public Action<bool> onSelected;
	public bool isMandatory;
	
	public ChangePowersTutorial changePowersFTUE;
	
	[SerializeField] 
	private Transform powersTransform;
	[SerializeField] 
	private DragAndDropPowerup ingamePowerUpClone;
	[SerializeField] 
	private GUITexture spEmptyPowerup;
	
	/// <summary>
	/// Both heights are refreshed each time OnDrag snaps to a base and are used only for that
	/// conversion.
	/// </summary>
	private float screenHeight;
	private float uiRootHeight;
	
	//Should describe what needs to be done to unlock
	void UpdatePreReqInfo()
	{	
		// Each unlock string is split on spaces. The second word must parse as an integer, and the
		// level shown is one lower. For example, "Level 5" becomes "Level 4", so the texts read
		// "Unlocks at Level 4" and "Lvl.4". A string with no space or a non-numeric second word
		// throws from the indexing or from int.Parse.
		if(powerPrereq != null )
		{
			string[] unlockWords;	
			string unlockLevel = "Level 999";
			
			if(powerupEnum == DragAndDropPowerup.PowerupEnum.reinforcements)
			{
				powerDescription.text = GameController.Instance.reinforcementsDescription;
				unlockWords = PowerupInventory.Instance.unlockReinforce.Split(' ');
				unlockWords[1] = (int.Parse(unlockWords[1])-1).ToString();
				unlockLevel = unlockWords[0] + " " + unlockWords[1];
				powerPrereq.text = "Unlocks at " + unlockLevel;
			}
			else if(powerupEnum == DragAndDropPowerup.PowerupEnum.berserker)
			{
				powerDescription.text = GameController.Instance.berserkerDescription;
				unlockWords = PowerupInventory.Instance.unlockBerserk.Split(' ');
				unlockWords[1] = (int.Parse(unlockWords[1])-1).ToString();
				unlockLevel = unlockWords[0] + " " + unlockWords[1];
				powerPrereq.text = "Unlocks at " + unlockLevel;
			}
			else if(powerupEnum == DragAndDropPowerup.PowerupEnum.laser)
			{
				powerDescription.text = LocalizationManager.Local("laser_description");
				unlockWords = PowerupInventory.Instance.unlockLaser.Split(' ');
				unlockWords[1] = (int.Parse(unlockWords[1])-1).ToString();
				unlockLevel = unlockWords[0] + " " + unlockWords[1];
				powerPrereq.text = "Unlocks at " + unlockLevel;
			}
			else if(powerupEnum == DragAndDropPowerup.PowerupEnum.cannon)
			{
				powerDescription.text = LocalizationManager.Local("cannon_description");
				unlockWords = PowerupInventory.Instance.unlockCannon.Split(' ');
				unlockWords[1] = (int.Parse(unlockWords[1])-1).ToString();
				unlockLevel = unlockWords[0] + " " + unlockWords[1];
				powerPrereq.text = "Unlocks at " + unlockLevel;
			}
			else if(powerupEnum == DragAndDropPowerup.PowerupEnum.shield)
			{
				powerDescription.text = "Update a real description for this power!!!";
				powerPrereq.text = "Update a real description for this power!!!";
			}
			// For shield, unlockLevel keeps its default of "Level 999", so the lock text shows
			// "Lvl.999".
			string shortVersion = unlockLevel.Replace("Level ","Lvl.");
			
			if(lockIconText != null){
				lockIconText.text = shortVersion;
			}
			
		}
	}
	
	
	/// <summary>
	/// //UI Listeners
	/// </summary>	
	public void ListenerShowInfoBtn()
	{
		// Copies this icon's texts into the shared info window, shows the description window and
		// hides the whole pre-power list under powersTransform.
		PowerupInventory.Instance.infoWindowName.text = powerupName.text;
		PowerupInventory.Instance.infoWindowDescription.text = powerDescription.text;
		//Set Icon
		PowerupInventory.Instance.infoWindowIcon.enabled = true;
		descriptionWindow.SetActive (true);
		
		powersTransform.gameObject.SetActive(false);	
	}
	
	void OnClick()
	{
		if(cooldown)
		{
			return;	
		}
		
		try
		{
			// This is a reference comparison against greyTexture. The empty catch swallows any
			// exception, for example from a null powerupSprite, so the click goes on regardless.
			if(powerupSprite.mainTexture == greyTexture)
			{
				PowersInfoBarDisplay.StaticInstance.ShowCost(powerupName.text.ToLower());	
			}
		}
		catch
		{

		}
		
		// Clicking an in-game icon ends any drag visuals it left, because a click is not a deploy.
		if(!prePowerUp)
		{
			dragSprite.SetActive(false);
			PowerupInventory.Instance.draggingPowerup = false;
		}
		
		
		if(!prePowerSelected)
		{
			if(currentDisplayType ==  EnumPowerUpDisplayType.ToSelect)
			{
				SelectThis();	
			}
		}
		else
		{
			// Brings back the enemy power holder that SelectThis hides.
			if(GameController.Instance.enemyPowers)
			{
				PowerupInventory.Instance.EnemyPowerHolder.SetActive(true);
			}
			
			Deselect();
		}
		
	}
	
	void OnPress()
	{
		if(cooldown)
		{
			return;	
		}
		
		if(!prePowerUp)
		{
			if(GameController.Instance.gameInProgress)
			{
				// Both checks read the flag before it is flipped below, so exactly one of them
				// runs per call.
				if(resetClickPosNext)
				{
					clickPos = new Vector3(0, 0, 0);		
				}		
				if(!resetClickPosNext)
				{
					clickPos = ElementSelector.instance.InputPosition;	
				}
				resetClickPosNext = !resetClickPosNext;				
			}
			else
			{
				// Outside a game the alternation is reset, so the next in-game press starts by
				// capturing a position.
				dragSprite.SetActive(false);
				resetClickPosNext = false;
				return;	
			}	
		}
	}
	
	void OnDragStart()
	{
		if(cooldown)
		{
			return;	
		}
		
		try{
			// Unlike OnClick, a grey icon also aborts the drag here, so nothing is registered with
			// ElementSelector.
			if(powerupSprite.mainTexture == greyTexture)
			{
				PowersInfoBarDisplay.StaticInstance.ShowCost(powerupName.text.ToLower());	
				return;
			}
		}
		catch{
		}
		
		// A power labelled "shield" always targets friendly bases, whatever value the inspector
		// set.
		if(powerupName.text.ToLower() == "shield")
		{
			appliesTo = AppliesTo.FriendlyBases;
		}

		if(!prePowerUp) //Drag out of Inventory Slot and deploy
		{
			// An empty name means an empty slot, and dragging one does nothing.
			if(GameController.Instance.gameInProgress && powerupName.text != string.Empty)
			{
				if(PowerupInventory.Instance.firstPurchaseTutorialShadow != null)
				{
					PowerupInventory.Instance.firstPurchaseTutorialShadow.SetActive(false);
				}
				
				PowersInfoBarDisplay.StaticInstance.ShowCost(powerupName.text.ToLower());
				PowerupInventory.Instance.currentlyDraggedPower = this;
				
				// PowerupEnd becomes ElementSelector's handler, and it is the method that finishes
				// this drag and deploys the power.
				ElementSelector.instance.powerupHandler = PowerupEnd;
				dragSprite.SetActive(true);
				
				// Highlights the valid targets; PowerupEnd calls MakeEverythingBright to undo
				// this.
				if(appliesTo == AppliesTo.FriendlyBases)
				{
					GameController.Instance.HighLightBases(true);
				}
				else if(appliesTo == AppliesTo.EnemyBases)
				{
					GameController.Instance.HighLightBases(false);
				}
				
				
				
				// The drag sprite starts at the input point, converted with the inventory's game
				// camera.
				dragSprite.GetComponent<UITexture>().mainTexture = normalTexture;
                dragSprite.transform.position = ElementSelector.instance.LocalInputPosition(PowerupInventory.Instance.gameCamera);			
				PowerupInventory.Instance.draggingPowerup = true;				
			}	
			else
			{
				Debug.Log("***can't drag power?::: " + powerupName.text);
			}
		}
		else //Power not yet purchased, is amongst prePowers for quick-select
		{
			if(powerupName.text != string.Empty && !lockIcon.gameObject.activeInHierarchy && !freePower || !lockIcon.gameObject.activeInHierarchy)
			{		        	
            	dragSprite.SetActive(true);
				// The drag sprite may carry a UITexture or a UISprite. GetComponent returns null
				// for the one that is missing, and each try block swallows the resulting
				// exception. A laser, for example, gets the sprite name "laser_blue".
				try
			    {
                	dragSprite.GetComponent<UITexture>().mainTexture = normalTexture;
				}
				catch{}
				try
			    {
					dragSprite.GetComponent<UISprite>().spriteName = powerupEnum.ToString() + "_blue";
				}
				catch{}
				
				// The pre-power branch places the sprite at the world input position, while the
				// in-game branch converts it through a camera.
				dragSprite.transform.position = ElementSelector.instance.InputPosition;
				
				if(currentDisplayType ==  EnumPowerUpDisplayType.ToSelect)
				{
					SelectThis();	
				}
			}
		}
		
	}
	
	void OnDrag()
	{
		if(cooldown)
		{
			return;	
		}
		
		if(!prePowerUp)
		{
			if(GameController.Instance.gameInProgress && powerupName.text != string.Empty)
			{
				snapped = false;
			

				// Only base-targeting powers snap. The loop does not break, so when several bases
				// are within 7.5 world units, the last one in NormalBases decides the position and
				// the radius circle.
				if(appliesTo == AppliesTo.EnemyBases || appliesTo == AppliesTo.FriendlyBases)
                {
                    foreach (Base b in GameController.Instance.NormalBases)
                    {
				        if(Vector3.Distance(ElementSelector.instance.InputPosition, b.transform.position) < (7.5f ))
                        {
                            snapped = true;
                          	// Converts the base's world position to screen pixels, scales it to
                          	// UIRoot units, and moves the origin from the bottom-left corner to
                          	// the screen centre. For example, with a screen of 1920×1080, a
                          	// manualHeight of 720 and the base at pixel (960,540), the ratio is
                          	// 0.667, giving (640,360) minus (640,360), which is the local centre
                          	// (0,0).
                          	screenHeight = Screen.height;
            				uiRootHeight = transform.root.GetComponent<UIRoot>().manualHeight;     			
            				float ratio = uiRootHeight/screenHeight;
            				Vector3 screenPointScaled = PowerupInventory.Instance.gameCamera.WorldToScreenPoint(b.transform.position)*ratio;
							screenPointScaled.x -= (Screen.width/2)*ratio;
							screenPointScaled.y -= (Screen.height/2)*ratio;					
            				dragSprite.transform.localPosition = screenPointScaled;
                            
                            // Offline, "Blue" bases count as the player's own. Online, the
                            // player's own bases are those with PvpController's colour for the
                            // current player. Only the player's own bases get the range circle,
                            // which is sized by GetGunRange for this power and the base's level;
                            // other bases hide it.
                            if(!GameController.Instance.onlineMode)
                            {
                                if(b.Team == "Blue")
                                {
                                    PowerupInventory.Instance.gunRadiusLine.MakeCircle(b.transform.position, PowerupInventory.Instance.GetGunRange(powerupEnum.ToString(),b.baseLevel));
                                    PowerupInventory.Instance.gunRadiusLine.active = true;
                                    PowerupInventory.Instance.gunRadiusLine.Draw3D();
                                }
                                else
                                {
                                    PowerupInventory.Instance.gunRadiusLine.active = false;
                                }
                            }
                            else
                            {
                                if(b.Team == PvpController.Instance.PlayerColor(PvpController.Instance.Player))
                                {
                                    PowerupInventory.Instance.gunRadiusLine.MakeCircle(b.transform.position, PowerupInventory.Instance.GetGunRange(powerupEnum.ToString(),b.baseLevel));
                                    PowerupInventory.Instance.gunRadiusLine.active = true;
                                    PowerupInventory.Instance.gunRadiusLine.Draw3D();
                                }
                                else
                                {
                                    PowerupInventory.Instance.gunRadiusLine.active = false;
                                }
                            }
                        }		
                    }	
                }
                
                // When no base is in range, the sprite follows the input using the camera that is
                // the first child of the UI root, and the range circle is hidden.
                if(!snapped)
                {
                    dragSprite.transform.position = ElementSelector.instance.LocalInputPosition(transform.root.transform.GetChild(0).GetComponent<Camera>());
                    PowerupInventory.Instance.gunRadiusLine.active = false;
                    
                }
				
				if(uniqueDeploymentScript != null)
				{
					uniqueDeploymentScript.OnDragContinuing(ElementSelector.instance.InputPosition);
				}
			}	
			else
			{
				dragSprite.gameObject.SetActive(false);
				dragSprite.SetActive(false);
				PowerupInventory.Instance.draggingPowerup = false;
			}
		}
		else
		{
			// In selection mode the sprite follows only in two cases: a slot that holds a non-free
			// power, or an unlocked list entry whose quantity label is not "0". CheckPrePowerUp
			// fills that label with the power's cost.
			if(( (gameObject.name.Contains("ItemSlot") && powerupName.text != string.Empty && !freePower)||
                ( !gameObject.name.Contains("ItemSlot") && !lockIcon.gameObject.activeInHierarchy && powerupQuantity.text != "0")))
			{		        	
                dragSprite.transform.position = ElementSelector.instance.LocalInputPosition(transform.root.transform.GetChild(0).GetComponent<Camera>());
            }
		}
	}
	
	void OnDragEnd()
	{
		// Only unlocked pre-powers handle the drop; activeSelf is used here, not
		// activeInHierarchy.
		if(prePowerUp && !lockIcon.gameObject.activeSelf)
		{
			if(powerupName.text != string.Empty && !freePower || !lockIcon.gameObject.activeInHierarchy )
			{
				dragSprite.SetActive(false);
				
	            // Casts 100 units along this object's forward direction from the input point,
	            // converted with gameCamera, to find what lies under the release.
	            Vector3 fwd = transform.TransformDirection(Vector3.forward);
				RaycastHit hit;
				if (Physics.Raycast(ElementSelector.instance.LocalInputPosition(gameCamera), fwd, out hit, 100))
	            {
	               if (hit.collider.gameObject.name.Contains("ItemSlot"))
	               {
					   //saves what slote each powerup is on			
						DragAndDropPowerup pwrup = hit.collider.gameObject.GetComponent<DragAndDropPowerup>();
						if (!pwrup.freePower) // don't allow changing the free power
						{
							try {
								// Saves the power under the target slot's object name, plus the
								// texture name under that name followed by "spriteName". A missing
								// texture is swallowed, so the equip still happens.
								PlayerPrefs.SetString(hit.collider.gameObject.name, powerupEnum.ToString());
								PlayerPrefs.SetString(hit.collider.gameObject.name + "spriteName",powerupSprite.mainTexture.name.ToString());
							}
							catch
							{
							}
							
							// Advances the change-powers tutorial whenever changePowerOn is false.
							if(!PowerupInventory.Instance.changePowerOn)
							{
								changePowersFTUE.laserSelected();
							}
							
							// When this object is itself a slot, EquipSlot resolves it back to the
							// list entry that the slot holds.
							pwrup.EquipSlot(this,false);
						}
	               }
	               else if (hit.collider.gameObject.name != "BackBox" && gameObject.name.Contains("ItemSlot"))
	               {
						ClearSlot(this);
	               }
	            }
				else if (gameObject.name.Contains("ItemSlot"))
				{
					ClearSlot(this);
				}
	               
			}
			// This runs for every unlocked pre-power drop, even one that hits nothing.
			PowerupInventory.Instance.gunRadiusLine.active = false;
		}
        // Runs for every drag end, locked icons included, which undoes the cost shown at drag
        // start.
        PowersInfoBarDisplay.StaticInstance.HideCost();
	}
	
	public void ClearClone()
	{
		ingamePowerUpClone.isEmpty = true;
		ingamePowerUpClone.powerupName.text = string.Empty;
		ingamePowerUpClone.powerupQuantity.text = string.Empty;
		ingamePowerUpClone.appliesTo = AppliesTo.Unspecified;
		ingamePowerUpClone.powerupEnum = PowerupEnum.none;
		ingamePowerUpClone.normalTexture = null;
		ingamePowerUpClone.greyTexture = null;
		ingamePowerUpClone.bg.mainTexture = ingamePowerUpClone.emptyBG;
		

		ingamePowerUpClone.powerupSprite.enabled = true;
		ingamePowerUpClone.powerupSprite.color = Color.white;
		ingamePowerUpClone.powerupSprite.mainTexture = ingamePowerUpClone.emptyBG;
		
		ingamePowerUpClone.powerupSprite.transform.gameObject.SetActive(true);
		ingamePowerUpClone.powerupName.transform.gameObject.SetActive(false);
		ingamePowerUpClone.powerupQuantity.transform.gameObject.SetActive(false);
		ingamePowerUpClone.quantityBG.transform.gameObject.SetActive(false);
		
		// The slot number is the text after the first "_", minus one; for example, "ItemSlot_3"
		// gives index 2. A name without a numeric suffix throws from int.Parse.
		string number = gameObject.name.Substring(gameObject.name.IndexOf("_")+1);
		int powerslot = int.Parse(number) -1;
		GameValues.vPowerSavedSlot[powerslot] = -1;
		PlayerPrefs.SetInt(PlayerPrefsKeys.POWERUP_SLOT + powerslot, -1);
	}
	
	public void EquipSlot(DragAndDropPowerup draggedPowerUp,bool mandatory)
	{
		Debug.Log ("equipped " + this.gameObject.name + " from: " + draggedPowerUp.gameObject.name);
		
		// A power dragged from another slot is equipped from the inventory power that slot holds, and the
		// loop below empties that slot; a slot that holds none brings nothing.
		int fromSlot = Array.IndexOf(PowerupInventory.Instance.itemSlot2, draggedPowerUp.gameObject);
		// fromSlot is -1 when the source is a list entry rather than a slot.
		if(fromSlot >= 0)
		{
			if(GameValues.vPowerSavedSlot[fromSlot] < 0)
			{
				return;
			}
			draggedPowerUp = powersTransform.GetChild(GameValues.vPowerSavedSlot[fromSlot]).GetComponent<DragAndDropPowerup>();
		}
		
        // Once the loop ends, no other non-free slot keeps the same power, and each slot it
        // empties also empties its clone.
        foreach(GameObject slotObject in PowerupInventory.Instance.itemSlot2)
		{
			DragAndDropPowerup drag = slotObject.GetComponent<DragAndDropPowerup>();
			if(drag.powerupEnum == draggedPowerUp.powerupEnum && slotObject != this.gameObject && !drag.freePower)
			{
				drag.ClearSlot(drag);
				drag.ClearClone();
			}
		}
		
		// These are separate try blocks, so one failed assignment only logs an error and the
		// remaining copies still run.
		try
		{
			
			powerupEnum = draggedPowerUp.powerupEnum;
			powerupName.text= draggedPowerUp.powerupName.text;
			powerupSprite.mainTexture = draggedPowerUp.normalTexture;
			normalTexture = draggedPowerUp.normalTexture;
			greyTexture = draggedPowerUp.greyTexture;
			powerupSprite.color = Color.white;
			appliesTo = draggedPowerUp.appliesTo;
			emptyBG = draggedPowerUp.emptyBG;
			powerCost = draggedPowerUp.powerCost;
			isMandatory = mandatory;
		}
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
		}
				
		try
		{
			ingamePowerUpClone.isEmpty = false;
			// Only the clone's label is capitalised; the slot keeps the source's text as it is.
			ingamePowerUpClone.powerupName.text= GameValues.FirstCharToUpper(draggedPowerUp.powerupName.text);
			ingamePowerUpClone.powerupQuantity.text = draggedPowerUp.powerupQuantity.text;
			ingamePowerUpClone.appliesTo = appliesTo;
			ingamePowerUpClone.powerupEnum = powerupEnum;
			
		}
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
		}
			
		try
		{
			ingamePowerUpClone.normalTexture = normalTexture;
			ingamePowerUpClone.greyTexture = greyTexture;
			ingamePowerUpClone.bg.mainTexture = bg.mainTexture;
			ingamePowerUpClone.emptyBG = emptyBG;
			
			ingamePowerUpClone.powerupSprite.enabled = true;
			ingamePowerUpClone.powerupSprite.color = Color.white;
			ingamePowerUpClone.powerupSprite.mainTexture = powerupSprite.mainTexture;
			ingamePowerUpClone.powerupSprite.transform.gameObject.SetActive(true);
			ingamePowerUpClone.powerupName.transform.gameObject.SetActive(true);
			ingamePowerUpClone.powerupQuantity.transform.gameObject.SetActive(true);
		}
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
		}
			
			

		try
		{
			//Enable BG
			ingamePowerUpClone.quantityBG.transform.gameObject.SetActive(true);
		}
		catch
		{
		
		}
        
		// Mandatory equips are not saved. Otherwise the source's sibling index under
		// powersTransform is stored. For example, "ItemSlot_2" holding the second child gives
		// vPowerSavedSlot[1] = 1, and the PlayerPrefs key is POWERUP_SLOT followed by "1".
		if(!isMandatory)
		{
			// Unlike ClearSlot and ClearClone, this takes the text after the last "_"; the two
			// agree for names with a single underscore.
			string number = gameObject.name.Substring(gameObject.name.LastIndexOf("_")+1);
			int powerslot = int.Parse(number) -1;
			GameValues.vPowerSavedSlot[powerslot] = draggedPowerUp.gameObject.transform.GetSiblingIndex();
			PlayerPrefs.SetInt(PlayerPrefsKeys.POWERUP_SLOT + powerslot, GameValues.vPowerSavedSlot[powerslot]);
		}

		// The equip sound plays only when the slot is active in the hierarchy.
		if (gameObject.activeInHierarchy)
		{
			Camera.main.audio.PlayOneShot(soundOnEquip.audioClip);
		}

	}
	
    public void ClearSlot(DragAndDropPowerup tempDrag = null)
	{
		// Removes the key that OnDragEnd wrote under the slot's name.
		PlayerPrefs.DeleteKey(gameObject.name);
		
		if(quantityBG)
		{
			quantityBG.enabled = false;
		}
		
		if(powerupQuantity)
		{
			powerupQuantity.enabled = false;
		}
		
		powerupSprite.mainTexture = null;
		
		powerupEnum = DragAndDropPowerup.PowerupEnum.none;
		isMandatory = false;
		
		if(bg)
		{
			bg.enabled = true;
		}
		
		if(bgSelected != null)
		{
			bgSelected.enabled = false;
		}
		
		// An empty name is what the drag handlers treat as an empty slot.
		powerupName.text = string.Empty;
		string number = gameObject.name.Substring(gameObject.name.IndexOf("_")+1);
		int powerslot = int.Parse(number) -1;
		GameValues.vPowerSavedSlot[powerslot] = -1;
		PlayerPrefs.SetInt(PlayerPrefsKeys.POWERUP_SLOT + powerslot, -1);
		
	}
	
	void PowerupEnd()
	{
		if(cooldown)
		{
			return;	
		}
		
		// The range circle is hidden even when nothing is deployed.
		PowerupInventory.Instance.gunRadiusLine.active = false;
		if(!prePowerUp)
		{
			GameController.Instance.MakeEverythingBright();
			
			if(GameController.Instance.gameInProgress && powerupName.text != string.Empty)
			{
				PowerupInventory.Instance.currentlyDraggedPower = null;
				
				dragSprite.SetActive(false);
				
				Vector3 direction = transform.TransformDirection(Vector3.forward);
				
				var hitInventory = false;
				
				RaycastHit rayHit;
				
				// Releasing over the object named "InventoryObject" cancels the deploy; any other
				// hit, or no hit at all, deploys.
				if(Physics.Raycast(ElementSelector.instance.LocalInputPosition(gameCamera), direction ,out rayHit, 100))
				{
					if(rayHit.transform.gameObject.name == "InventoryObject")
					{
						hitInventory = true;	
					}
					
				}
				
				if(!hitInventory)
				{
					// Records where the drag sprite was released before the sprite's deployment
					// script and UseItem run.
					PowerupInventory.Instance.lastUsedPowerupLocation = dragSprite.transform.position;
					if(uniqueDeploymentScript != null)
					{
						uniqueDeploymentScript.OnDragFinished(ElementSelector.instance.InputPosition);	
					}
					
					// Passes the lowercase power name, the release position, the clickPos stored
					// by OnPress, the free flag and this icon.
					PowerupInventory.Instance.UseItem(powerupEnum.ToString().ToLower(), ElementSelector.instance.InputPosition,clickPos, freePower, this);
					
				}
				
				PowerupInventory.Instance.draggingPowerup = false;
			}
			else
			{
				PowerupInventory.Instance.draggingPowerup = false;
				dragSprite.SetActive(false);
			}	
		}
		else
		{
			// For pre-powers this method only restores the unselected background.
			bg.enabled = true;
			bgSelected.enabled = false;
		}
    }
	
	public void SubtractFreePower()
	{		
		// Plays a drop sound chosen by power type and records "firstgun" the first time a laser or
		// cannon is used.
		if(powerupEnum == DragAndDropPowerup.PowerupEnum.laser)
		{
			if(!PlayerPrefs.HasKey("firstgun"))
			{
				PlayerPrefs.SetInt("firstgun",1);
			}
			PowerupInventory.Instance.PlaySoundEffect(LookAndFeelController.Instance.lookToUse.laserDrop);
		}
		else if (powerupEnum == DragAndDropPowerup.PowerupEnum.cannon)
		{
			if(!PlayerPrefs.HasKey("firstgun"))
			{
				PlayerPrefs.SetInt("firstgun",1);
			}
			PowerupInventory.Instance.PlaySoundEffect(LookAndFeelController.Instance.lookToUse.cannonDrop);
		}
		else if (powerupEnum == DragAndDropPowerup.PowerupEnum.reinforcements)
		{
			PowerupInventory.Instance.PlaySoundEffect(LookAndFeelController.Instance.lookToUse.reinforcementsDrop);			
		}
		else if (powerupEnum == DragAndDropPowerup.PowerupEnum.berserker)
		{
			PowerupInventory.Instance.PlaySoundEffect(LookAndFeelController.Instance.lookToUse.berserkerActivate);			
		}
		else
		{
			PowerupInventory.Instance.PlaySoundEffect(LookAndFeelController.Instance.lookToUse.powerDropSound);
		}
		
		// The analytics event name is the level name, then the menu column, then "_", the power
		// name and "FreeUsed" or "Used". Non-free uses in online mode send no event.
		if(freePower)
		{
			Analytics.gua.sendEventHit(Analytics.gua.clientID, GameController.Instance.ReturnLevelName() + GameController.Instance.currentLevel.menuColumn +"_" + powerupName.text + "FreeUsed",null,-1);
			GameController.Instance.freePowersUsed++;
		}
		else if (!GameController.Instance.onlineMode)
		{
			Analytics.gua.sendEventHit(Analytics.gua.clientID, GameController.Instance.ReturnLevelName() + GameController.Instance.currentLevel.menuColumn +"_" + powerupName.text + "Used",null,-1);
		}
		
		// A slot whose quantity label reads "0" is emptied after use.
		if(powerupQuantity.text == "0")
		{
			ClearSlot(this);
		}
		
		// Started by name so that StopCooldown can stop it by the same name.
		this.StartCoroutine("cooldowdAnim");
		
	}

    public void GameEnd()
    {		
		// Does nothing while a game is still running; otherwise it drops any drag that was left in
		// progress.
		if(!GameController.Instance.gameInProgress)
		{
			PowerupInventory.Instance.gunRadiusLine.active = false;
			dragSprite.SetActive(false);
			PowerupInventory.Instance.draggingPowerup = false;
			PowerupInventory.Instance.currentlyDraggedPower = null;
		}
    }

    public void MakeGrey()
    {
		powerupName.color = Color.grey;
		powerupQuantity.color = Color.grey;
		powerupSprite.color = Color.grey;
    }
    
    public void CheckPrePowerUp(string powerup)
    {
        UpdatePreReqInfo();
		
		// The enum names are already lowercase, so these tests compare the lowercased argument
		// directly, and each power unlocks only when PowerupInventory's matching flag is on.
		if(powerup.ToLower() == PowerupEnum.reinforcements.ToString() && PowerupInventory.Instance.reinforcementsOn)
        {
            UnlockPrePowerUp();
        }
        if(powerup.ToLower() == PowerupEnum.berserker.ToString() && PowerupInventory.Instance.berserkOn)
        {
            UnlockPrePowerUp();
        }
		 if(powerup.ToLower() == "laser" && PowerupInventory.Instance.laserOn)
        {
            UnlockPrePowerUp();
        }
		 if(powerup.ToLower() == "cannon" && PowerupInventory.Instance.cannonOn)
        {
            UnlockPrePowerUp();
        }
		if(powerup.ToLower() == "shield" && PowerupInventory.Instance.shieldOn)
		{
			UnlockPrePowerUp();	
		}	
		
		// Hides the entry when its look version differs from the one in use, unless that version
		// is FoursomeTestAll.
		bool lookMatches = this.version == LookAndFeelController.Instance.lookToUse.version;
		bool lookShowsAll = LookAndFeelController.Instance.lookToUse.version == LookAndFeel.GameVersion.FoursomeTestAll;
		
		if(!lookMatches && !lookShowsAll)
		{
			this.gameObject.SetActive(false);
		}
		
		// The quantity label shows the power's cost, not a count.
		powerupQuantity.text = PowersValues.GetPowerCost(powerup.ToLower()).ToString();
    }
	
	public void UnlockPrePowerUp()
    {
		try
		{
			if(powerupSprite)
			{
				powerupSprite.color = Color.white;
			}
			lockIcon.gameObject.SetActive(false);
			
			if(powerupSprite)
			{
				powerupSprite.mainTexture = normalTexture;
			}
			// Relies on child order: child 3 is shown and child 5 must carry a UILabel, so
			// reordering the prefab's children breaks this.
			transform.GetChild(3).gameObject.SetActive(true);
			transform.GetChild(5).GetComponent<UILabel>().color = Color.white;
			
			string powerName = powerupEnum.ToString();
			if (powerName.ToLower() == "reinforcements")
			{
				powerName = "reinforce";
			}
			// Capitalises the first letter, so "laser" becomes "Laser" and reinforcements becomes
			// "Reinforce".
			powerupName.text = powerName[0].ToString().ToUpper() + powerName.Substring(1,powerName.Length-1);
			if(powerPrereq)
			{
				powerPrereq.transform.gameObject.SetActive(false);
			}
			//Enable BG
			if(quantityBG)
			{
				quantityBG.enabled = true;
				quantityBG.mainTexture = IngamePowersFeed.StaticInstance.normalCostBGTexture;
			}
			
			if(bg)
			{
				bg.mainTexture = normalBG;
			}
			
			if(powerupQuantity)
			{
				powerupQuantity.enabled = true;
			}
		}
		catch( Exception e)
		{
			Debug.LogError(e.ToString());
		}
    }

    public void SelectThis()
    {
		if(onSelected != null)
		{
			onSelected(true);
		}
		
		PowerupInventory.Instance.EnemyPowerHolder.SetActive(false);
		if(openInventoryScript != null)
		{
			openInventoryScript.OpenInv();
		}
		
		if(bgSelected != null)
		{
			bgSelected.enabled = true;
		}
		
		prePowerSelected = true;
		PowerupInventory.Instance.currentPrePower = this;

		        
		// Keeps at most one list entry selected at a time.
		foreach(Transform child in powersTransform)
		{
			DragAndDropPowerup prePower = child.gameObject.GetComponent<DragAndDropPowerup>();	
			if(prePower != null)	
			{
				if(prePower != this &&  prePower.prePowerSelected)
				{
					prePower.Deselect();
				}
			}
		}

        // Slots that hold the same power light up, and every other slot is deselected. The
        // empty-name test reads this entry's name, not the slot's.
        foreach (GameObject slotObject in PowerupInventory.Instance.itemSlot2)
		{
			DragAndDropPowerup slotPower = slotObject.GetComponent<DragAndDropPowerup>();		
			
			if(slotPower.powerupEnum == powerupEnum && powerupName.text != string.Empty)
			{
				if(slotPower.bgSelected)
				{
					slotPower.bgSelected.enabled = true;
				}
			}
			else
			{
				slotPower.Deselect();
				slotPower.prePowerSelected = false;
			}
		}
    }
	
	public void Deselect()
	{
		// Free slots keep their gold look, so only the flag is cleared.
		if(!freePower)
		{
			if (bg != null)
			{
				bg.enabled = true;
			}
			if(bgSelected != null)
			{
				bgSelected.enabled = false;
			}
		}
		prePowerSelected = false;
	}
	
	public void MakeFreePower(AIPowers.PowerType power, int amt)
	{
		if(bg != null)
		{
			bg.enabled = false;
		}
		else
		{
			Debug.Log ("***Missing bg: " + this.gameObject.name);
		}
		bgGold.enabled = true;
		bgGold.color = Color.white;
		bgGold.transform.GetChild(0).gameObject.SetActive(true);
		
		freePower = true;
		
		DragAndDropPowerup freeDrag = null;
		
		// With none, only the gold look and the free flag are applied. Otherwise the data is
		// copied from the powersTransform child whose name is the lowercase power name, and only
		// when refSprites contains a sprite of that name.
		if(power != AIPowers.PowerType.none)
		{
			foreach (UISprite s in PowerupInventory.Instance.refSprites)
			{
				if(s.gameObject.name.ToLower() == power.ToString().ToLower())
				{
					freeDrag = powersTransform.FindChild(power.ToString().ToLower()).GetComponent<DragAndDropPowerup>();
					powerupQuantity.text = amt.ToString();
					// With an amount of 0 the label is set to "0" but neither it nor its
					// background is enabled.
					if(amt > 0)
					{
						
						powerupQuantity.enabled = true;
						quantityBG.enabled = true;
				
					}
					Debug.Log ("**** + powerupName:: " + freeDrag.powerupName.text);
					powerupName.text = freeDrag.powerupName.text;
					powerupSprite.enabled = true;
					appliesTo = freeDrag.appliesTo;
					powerupEnum = freeDrag.powerupEnum;
				}
			}
		}	
	}
	
	public void HideSlot()
	{
		bg.enabled = false;
		// Setting the free flag keeps the hidden slot from being overwritten by drops or cleared
		// by EquipSlot's sweep.
		freePower = true;
		
		bgGold.enabled = false;
		bgGold.color = Color.white;
		
		powerupEnum = DragAndDropPowerup.PowerupEnum.none;
		
		
		
		bgGold.transform.GetChild(0).gameObject.SetActive(false);
	}
	
	public void StopCooldown()
	{
		StopCoroutine("cooldowdAnim");
		// Hides the wipe at once and clears the flag, so the handlers accept input again before
		// the full cooldown time has passed.
		cooldownWipe.gameObject.SetActive(false);
		cooldown = false;
	}
	
	public IEnumerator cooldowdAnim()
    {		
        cooldown = true;
		cooldownWipe.fillAmount = 1;
		cooldownWipe.gameObject.SetActive(true);		
        float timer = 0;
        float cooldownTime = PowersValues.GetCooldownTime(powerupEnum);
		
		// The fill falls linearly from 1 to 0; for example, with a 4-second cooldown it reads 0.75
		// after one second. A cooldown time of zero or less skips the loop and ends the cooldown
		// in the same frame.
		while (timer < cooldownTime)
		{
			timer += Time.deltaTime;
			cooldownWipe.fillAmount = 1 - (timer/cooldownTime);
			
			yield return null;
		}	
		
		cooldownWipe.gameObject.SetActive(false);
		cooldown = false;
    }
	
}
