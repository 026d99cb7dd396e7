using UnityEngine;

/// <summary>
/// This script is to help ensure that the power-ups are not playing sounds infinitely.  
/// Particularly when this event is triggered during a pause.
/// </summary>
public class PowerupSoundsourceTerminate : MonoBehaviour 
{
	public float timer = 0;
	public float length;
	
	// Use this for initialization
	void Start () 
	{
		length = GameController.Instance.basePowerupTimer;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Uses scaled frame time; the object is destroyed on the first frame the total strictly
		// exceeds length.
		timer+= Time.deltaTime;
		if(timer > length){
			Destroy(gameObject);
		}
	}
}
