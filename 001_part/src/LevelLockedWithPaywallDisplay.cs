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

	public void Show()
	{
		panel.SetActive(true);
	}

	public void DisplaySuccessfulPurchasePanel()
	{
		throw new System.NotImplementedException("issue 7");
	}
}
