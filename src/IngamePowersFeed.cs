/*
 * Keeps the in-game powerup slots in step with whether each power can be used right now. One scene
 * instance registers itself in a static field. Its methods loop over every assigned
 * DragAndDropPowerup slot to test emptiness, stop cooldowns, or swap each slot between grey and
 * normal artwork.
 */
using UnityEngine;

public class IngamePowersFeed : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake overwrites any earlier one.
	/// </summary>
	public static IngamePowersFeed StaticInstance;
	public DragAndDropPowerup[] vDragAndDropPowerup;

	[SerializeField]
	public Texture greyCostBGTexture, normalCostBGTexture;
	[SerializeField]
	private Color outlineCostColor;

	// Use this for initialization
	void Awake()
	{
		StaticInstance = this;
	}

	/// <summary>
	/// Returns true when the slot array has no entries as well.
	/// </summary>
	public bool IsEmpty()
	{
		for(int i = 0; i < vDragAndDropPowerup.Length; i++)
		{
			if(!vDragAndDropPowerup[i].isEmpty)
				return false;
		}
		return true;
	}

	public void ResetAllCooldowns()
	{
		for(int i = 0; i < vDragAndDropPowerup.Length; i++)
		{
			vDragAndDropPowerup[i].StopCooldown();
		}
	}

	public void CheckIfEnablePowerup()
	{
		for(int i = 0; i < vDragAndDropPowerup.Length; i++)
		{
				// The info bar check receives the enum's name as its key.
				if(!PowersInfoBarDisplay.StaticInstance.CanUsePower(vDragAndDropPowerup[i].powerupEnum.ToString()))
				{
					vDragAndDropPowerup[i].powerupSprite.mainTexture = vDragAndDropPowerup[i].greyTexture;
					vDragAndDropPowerup[i].bg.mainTexture = vDragAndDropPowerup[i].greyBG;
					vDragAndDropPowerup[i].quantityBG.mainTexture = greyCostBGTexture;
					vDragAndDropPowerup[i].powerupQuantity.effectColor = Color.grey;
				}
				else
				{
					// The scale tween replays only on a slot whose sprite is not already the
					// normal texture, so repeated calls on a usable slot don't restart it.
					if (vDragAndDropPowerup[i].powerupSprite.mainTexture != vDragAndDropPowerup[i].normalTexture) {
						vDragAndDropPowerup[i].gameObject.GetComponent<TweenScale>().enabled = true;
						vDragAndDropPowerup[i].gameObject.GetComponent<TweenScale>().ResetToBeginning();
					}
						vDragAndDropPowerup[i].powerupSprite.mainTexture = vDragAndDropPowerup[i].normalTexture;
						vDragAndDropPowerup[i].bg.mainTexture = vDragAndDropPowerup[i].normalBG;
						vDragAndDropPowerup[i].quantityBG.mainTexture = normalCostBGTexture;
						vDragAndDropPowerup[i].powerupQuantity.effectColor = outlineCostColor;
				}
		}
	}
}
