/*
 * Shows popupToShow once it has stayed hidden for more than timeoutLength seconds. Only hidden
 * time is counted, and the count restarts on enable, on an editor reset and after each showing.
 */
using UnityEngine;

public class TutorialTimeoutPopupTrigger : MonoBehaviour {
	
	public float timeoutLength;
	private float counter;
	public GameObject popupToShow;

	void Update () {
	
		if (!popupToShow.activeInHierarchy){
			counter += Time.deltaTime;
		}
		
		if (counter > timeoutLength)
		{
			counter = 0.0f;
			popupToShow.SetActive(true);
		}
	
	}
	

	void OnEnable()
	{
		counter = 0.0f;
	}
	
	void Reset()
	{
		counter = 0.0f;
	}

}
