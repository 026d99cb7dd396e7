/*
 * Runs a first-time tutorial for changing powers, keyed on
 * PowerupInventory.Instance.changePowerOn. OnEnable either starts the tutorial or hides this
 * object when the flag is already set. startTutorial locks the go and close buttons, shows the
 * pre-selection hint and pulses the change-powers button. enteredInventory stops the pulse and
 * shows the arrow, and laserSelected unlocks the done button. tutorialCompleted sets the flag,
 * unlocks the buttons, hides the object and stores "ChangePowersFTUE" in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class ChangePowersTutorial : MonoBehaviour {
	#region Atributtes
	[Header("Buttons")]
	public  GameObject goButton;
	public  GameObject changePowersButton;
	public  GameObject changePowersDoneButton;
	public  GameObject closeButtonGo;

	[Header("Other GO to hide")]
	public  GameObject tapHereGo;
	public  GameObject arrow;
	public  GameObject preSelectionGo;

	private UIButton goBtn ;
	private UIButton closeBtn;
	private UIButton changePowersBtn;
	private UIButton changePowersDoneBtn;
	#endregion
	#region Functions
	/// <summary>
	/// Each cached UIButton stays null when its GameObject field is unassigned in the Inspector.
	/// </summary>
	void Awake()
	{
		if(goButton!=null) goBtn = goButton.GetComponent<UIButton>();
		if(closeButtonGo!=null) closeBtn = closeButtonGo.GetComponent<UIButton>();
		if(changePowersButton!=null) changePowersBtn = changePowersButton.GetComponent<UIButton>();
		if(changePowersDoneButton!=null) changePowersDoneBtn = changePowersDoneButton.GetComponent<UIButton>();
	}

	public void startTutorial()
	{
		goBtn.isEnabled = false;
		closeBtn.isEnabled = false;
		preSelectionGo.SetActive ( true );
		arrow.SetActive ( false );
		
		
		changePowersButton.GetComponent<TweenScale>().ResetToBeginning();
		changePowersButton.GetComponent<TweenScale>().enabled = true;
		// The coroutine is started by name so that enteredInventory can stop it with StopCoroutine
		// using the same string.
		StartCoroutine( "changeButtonAnimation" );
	}

	void OnEnable()
	{
		if(!PowerupInventory.Instance.changePowerOn)
			startTutorial();
		else 
			NGUITools.SetActive(this.gameObject, false);
	}

	IEnumerator changeButtonAnimation()
	{
		// Loops until stopped; each pass waits two seconds and then plays the scale tween forward.
		while(true)
		{
			yield return new WaitForSeconds(2);
			changePowersButton.GetComponent<TweenScale>().PlayForward();
		}
	}

	public void enteredInventory()
	{
		if(!PowerupInventory.Instance.changePowerOn)
		{
			changePowersDoneBtn.isEnabled = false;
			preSelectionGo.SetActive ( false );
			tapHereGo.SetActive ( false );
			arrow.SetActive ( true );
			StopCoroutine( "changeButtonAnimation" );
			changePowersButton.GetComponent<TweenScale>().ResetToBeginning();
			changePowersButton.GetComponent<TweenScale>().enabled = false;
		}
	}

	public void laserSelected()
	{
		changePowersDoneBtn.isEnabled = true;
	}

	public void tutorialCompleted()
	{
		if(!PowerupInventory.Instance.changePowerOn)
		{
			// The flag is set first, so a second call does nothing and the next OnEnable hides the
			// object at once.
			PowerupInventory.Instance.changePowerOn = true;
			preSelectionGo.SetActive ( false );
			arrow.SetActive ( false );
			goBtn.isEnabled = true;
			closeBtn.isEnabled = true;
			changePowersBtn.isEnabled = true;
			NGUITools.SetActive(this.gameObject, false);
			
			PlayerPrefs.SetInt("ChangePowersFTUE", 1);

		}
	}
	#endregion
}
