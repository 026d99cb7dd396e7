using UnityEngine;

/// <summary>
/// The first-time power purchase tutorial. Once finished it stays finished: the PlayerPrefs key
/// "ForcedPurchaseCompleted" makes PowerupInventory finish it at every start.
/// </summary>
public class FirstTimePurchaseTutorial : MonoBehaviour
{
	public void FinishTutorial()
	{
		PlayerPrefs.SetInt("ForcedPurchaseCompleted", 1);
		gameObject.SetActive(false);
	}
}
