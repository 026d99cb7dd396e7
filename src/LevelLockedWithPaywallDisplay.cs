using UnityEngine;

/// <summary>
/// The panel shown when a paywalled level is tapped before it is paid for. A level is paid for one
/// by one (a watched video) through SetLevelAsPaid, kept in PlayerPrefs as the level's file name
/// plus "Paid". The most recently awakened instance becomes StaticInstance.
/// </summary>
public class LevelLockedWithPaywallDisplay : MonoBehaviour
{
	public static LevelLockedWithPaywallDisplay StaticInstance;

	public GameObject panel;
	[SerializeField]
	float timeShowingMessages = 3.0f;

	void Awake()
	{
		StaticInstance = this;
	}

	public static bool IsLevelPaidFor(string levelFileName)
	{
		return PlayerPrefs.GetInt(levelFileName + "Paid") == 1;
	}

	public static void SetLevelAsPaid(string levelFileName)
	{
		PlayerPrefs.SetInt(levelFileName + "Paid", 1);
	}

	/// <summary>
	/// A purchase made while the panel shows is one of the level menu.
	/// </summary>
	public void Show()
	{
		panel.SetActive(true);
		GameValues.PaywallPurchasedPlace = EnumPlacesWherePurchase.LevelMenu;
	}

	/// <summary>
	/// The panel closes and the purchase confirmation stays for timeShowingMessages seconds.
	/// </summary>
	public void DisplaySuccessfulPurchasePanel()
	{
		panel.SetActive(false);
		GameObject message = Instantiate(PrefabLibrary.StaticInstance.PurchaseDoneScreen) as GameObject;
		message.transform.parent = transform;
		Destroy(message, timeShowingMessages);
		GameValues.PaywallPurchasedPlace = EnumPlacesWherePurchase.None;
	}
}
