using UnityEngine;

public class PressHoldReinforc : MonoBehaviour 
{
	[SerializeField]
	private PowerupInventory powerUpScript;
	private bool isPressed = false;
	private float timeWait = 0;
	
	public void ButtonUse()
	{
	}
	
	/// <summary>
	/// Pressed starts the hold; release stops it and clears the accumulated wait.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed) 
		{
			isPressed = true; 
		}
		else{
			isPressed = false;
			timeWait = 0;
		}
	}
	
	void Update () 
	{
		if(isPressed){ //add a little wait before activating to prevent activating powerUp on accidental miniscule presses
			// Repeats while held: a 0.5 second hold triggers HoldReinforce about four times, once
			// per 0.12 seconds.
			timeWait += Time.deltaTime;
			if(timeWait > 0.12f){
				powerUpScript.HoldReinforce();
				timeWait = 0;
			}	
		}
	}
}
