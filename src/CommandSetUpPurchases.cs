/*
 * Applies a completed store purchase to the game; the class derives from GameSettings to reach the
 * protected HasPaywall setter.
 */
using UnityEngine;

public class CommandSetUpPurchases :  GameSettings 
{
    public static void SetUpPurchaseWithID(string id)
    {
        // Only the no-ads product ID is handled; any other ID does nothing.
        switch (id)
        {
            case GameValues.STR_PURCHASE_NO_ADS_ID:
                {
                    // Which confirmation panel shows depends on where the purchase was started;
                    // any other place shows none.
                    if (GameValues.PaywallPurchasedPlace == EnumPlacesWherePurchase.LevelMenu)
                        LevelLockedWithPaywallDisplay.StaticInstance.DisplaySuccessfulPurchasePanel();
                    else if (GameValues.PaywallPurchasedPlace == EnumPlacesWherePurchase.WinScreen)
                        EndLevelPanelDisplay.StaticInstance.DisplaySuccessfulPurchasePanel();

                    PlayerPrefs.SetInt(PlayerPrefsKeys.PURCHASE_LEVELS_UNLOCKED_NO_ADS, 1);
                    SetNoAds();
                    break;
                }
        }
    }

    public static void ClearPurchases()
    {
        // Stores 0 under the no-ads key and turns the paywall back on for this session.
        PlayerPrefs.SetInt(PlayerPrefsKeys.PURCHASE_LEVELS_UNLOCKED_NO_ADS, 0);
        HasPaywall = true;
    }

    public static void SetNoAds()
    {
        Debug.Log("***No ads in this session");
        HasPaywall = false;
    }

} 
