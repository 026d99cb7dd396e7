/****************************************************/
/*  This controls the slow-down areas.              */
/****************************************************/
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Slow zone that applies speedMultiplier to units inside it for duration seconds, then restores
/// their speed and removes itself.
/// </summary>
public class LocalSpeedModifier : MonoBehaviour {
	public float speedMultiplier; // what is the new speed
	public float duration; //how long does it last	
	private float timer; //internal timer	
	public List<GameObject> affectedUnits = new List<GameObject>(); // a list of the units that are in the slow down area
	bool isPlayingSound = false;	//used to check whether we should be playing the sound (used to help performance)
    public GameObject recipient;
    public string message;
	
	void Start () {
	}
	
	void Update () {
        timer += Time.deltaTime;

        // Check if the duration has passed, if so destroy the area and reset speed of the units inside it.
        if (timer > duration)
        {
            // Units that were destroyed while inside are skipped. Every remaining unit is set back
            // to full speed.
            foreach (GameObject curGameObject in affectedUnits)
            {
                if (curGameObject != null)
                {
                    curGameObject.SendMessage("SetSingleUnitSpeedMultiplier", 1.0f, SendMessageOptions.DontRequireReceiver);
                }
            }
            if (recipient != null)
            {
                // Notifies an optional listener by message name when the zone expires.
                recipient.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
            Destroy(gameObject);
        }

		// Make sure the sound is playing, but only if we need to (performance)
		if (affectedUnits.Count > 0 && !isPlayingSound)
        {
            audio.Play();
			isPlayingSound = true;
		} else if (affectedUnits.Count == 0 && isPlayingSound )
        {
            audio.Stop();
			isPlayingSound = false;
		}
    }

    /// Set the speed modifier for any conflicts
	void OnTriggerEnter2D(Collider2D other)
    {
        // The tag only has to contain "Unit", so any tag with that text counts.
        if (other.gameObject.tag.Contains("Unit"))
        {
            affectedUnits.Add(other.gameObject);
            other.SendMessage("SetSingleUnitSpeedMultiplier", speedMultiplier, SendMessageOptions.DontRequireReceiver);
        }
    }
    /// Clear the speed modifier once they leave the area
    void OnTriggerExit2D(Collider2D other)
    {
        // Exit is not filtered by tag, so any object leaving gets its speed reset to 1.
        affectedUnits.Remove(other.gameObject);
        other.SendMessage("SetSingleUnitSpeedMultiplier", 1.0f, SendMessageOptions.DontRequireReceiver);
    }
	
}
