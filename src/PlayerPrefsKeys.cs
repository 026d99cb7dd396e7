using UnityEngine;

/// <summary>
/// Key names for values stored with PlayerPrefs.
/// </summary>
public class PlayerPrefsKeys 
{
    // Different keys should be used in each context of the game so that the playerpreference won't be persisted
    // unwantedly between Scenes.
    public const string POWERUP_SLOT = "SavedSlot";
    public const string VOLUME_LEVEL = "VolumeLevel";
    public const string PURCHASE_LEVELS_UNLOCKED_NO_ADS = "PurchaseNoAds"; 

}; 
