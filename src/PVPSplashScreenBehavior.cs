/*
 * Shows the two player names on a splash panel, then hides it once Activate's duration has
 * elapsed.
 */
using UnityEngine;

public class PVPSplashScreenBehavior : MonoBehaviour 
{
	public float duration;
	private float counter;
	public UILabel bluePlayerLabel;
	public UILabel redPlayerLabel;
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		counter += Time.deltaTime;
		if(counter > duration )
		{
			this.gameObject.SetActive(false);
		}
		
	}
	
	public void Activate(string blueP, string redP, float duration)
	{
		this.duration = duration;
		bluePlayerLabel.text = blueP;
		redPlayerLabel.text = redP;
		this.gameObject.SetActive(true);
		// Resetting the counter restarts timing on every activation, so reuse waits the full
		// duration again.
		counter = 0;
	}
}
