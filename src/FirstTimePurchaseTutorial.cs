using UnityEngine;

/// <summary>
/// The first-time power purchase tutorial. Once finished it stays finished: the PlayerPrefs key
/// "ForcedPurchaseCompleted" makes PowerupInventory finish it at every start. While it shows, the
/// first reinforcements deployed finish it.
/// </summary>
public class FirstTimePurchaseTutorial : MonoBehaviour
{
	void OnEnable()
	{
		PowerupInventory.Instance.OnReinforcementsSuccessfullyDeployed = FinishTutorial;
	}

	public void FinishTutorial()
	{
		PlayerPrefs.SetInt("ForcedPurchaseCompleted", 1);
		gameObject.SetActive(false);
	}
}
