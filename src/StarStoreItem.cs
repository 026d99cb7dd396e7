using UnityEngine;

/// <summary> 
/// In terms of behavior, this script handles the coloring for each element of each store item, depending on whether it is locked or unlocked.  
/// The version is a compatibility check for the game, to ensure that only the items for the current look and feel are shown.
/// </summary>

public class StarStoreItem : MonoBehaviour 
{
	public enum ItemState
	{
		Unlocked,
		Locked,
	}
	public ItemState currentState;
	
	[SerializeField]
	private UISprite spriteBG;
	[SerializeField]
	private UISprite icon;
	[SerializeField]
	private UISprite lockIcon;
	[SerializeField]
	private GameObject unlockAmount;
	[SerializeField]
	public UILabel lockAmount;
	[SerializeField]
	public UILabel questionMark;
	[SerializeField]
	public UILabel description;
	[SerializeField]
	public UILabel title;
	[SerializeField]
	public Color spriteBGColor;

	public LookAndFeel.GameVersion version;
	
	// Use this for initialization
	void Start () 
	{
		// A mismatched item is hidden but still gets its colors applied below.
		if(version != LookAndFeelController.Instance.lookToUse.version)
		{
			gameObject.SetActive(false);
		}
		if(currentState == ItemState.Locked)
		{
			ChangeToLocked();
		}
		if(currentState == ItemState.Unlocked)
		{
			ChangeToUnlocked();
		}
	
	}

	public void ChangeToLocked()
	{
		// Each reference is optional; missing ones are skipped.
		if(lockAmount)
		{
			lockAmount.gameObject.SetActive(true);
		}
		if(unlockAmount)
		{
			unlockAmount.SetActive(false);
		}
		if(lockIcon)
		{
			lockIcon.gameObject.SetActive(true);
		}
		if(spriteBG)
		{
			spriteBG.color = spriteBGColor;
		}
		if(icon)
		{
			icon.color = Color.grey;
		}
		if(lockAmount)
		{
			lockAmount.color = Color.grey;
		}
		if(questionMark)
		{
			questionMark.color = Color.grey;
		}
		if(description)
		{
			description.color = Color.grey;
		}
		if(title)
		{
			title.color = Color.grey;
		}
		// The state is set last, after the visuals match it.
		currentState = ItemState.Locked;
	}
	/// <summary>
	/// Shows the unlock amount and hides the lock elements, the reverse of ChangeToLocked.
	/// </summary>
	public void ChangeToUnlocked()
	{
		if(lockAmount)
		{
			lockAmount.gameObject.SetActive(false);
		}
		if(unlockAmount)
		{
			unlockAmount.SetActive(true);
		}
		if(lockIcon)
		{
			lockIcon.gameObject.SetActive(false);
		}
		if(spriteBG)
		{
			// Unlocked items always use a white background; spriteBGColor applies only when
			// locked.
			spriteBG.color = Color.white;
		}
		if(icon)
		{
			icon.color = Color.black;
		}
		if(lockAmount)
		{
			lockAmount.color = Color.black;
		}
		if(questionMark)
		{
			questionMark.color = Color.black;
		}
		if(description)
		{
			description.color = Color.black;
		}
		if(title)
		{
			title.color = Color.black;
		}
		currentState = ItemState.Unlocked;
	}
}
