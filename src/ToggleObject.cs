using UnityEngine;

/// <summary>
/// Shows or hides the panel it sits on (the PvP menu view, the ranked and casual matchmaking panels).
/// </summary>
public class ToggleObject : MonoBehaviour {

	public void TurnOn()
	{
		gameObject.SetActive(true);
	}

	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
}
