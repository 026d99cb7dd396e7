/*
 * Shared constants and static game values: power name strings, a purchase product ID, purchase and
 * video placements, saved power slots, and per-level unit generation rates.
 */
using UnityEngine;
using System;

public class GameValues
{
	//STRING NAMES OF POWER
    public const string STR_POWER_REINFORCEMENTS = "reinforcements";
	public const string STR_POWER_LASER = "laser";
	public const string STR_POWER_CANNON = "cannon";
	public const string STR_POWER_BERSERK = "berserker";
    public const string STR_POWER_SHIELD = "shield";

    //PAYWALLS
    public const string STR_PURCHASE_NO_ADS_ID = "com.galtavia.colorslam.pack1";

    //General Gameplay Related Values
	private static float[] unitGenerationRateBaseByLvl;
    public static EnumPlacesWherePurchase PaywallPurchasedPlace;
    public static EnumPlacesWherePurchase VideoWatchedPlace;

	/// <summary>
	/// Three slots, each starting at -1.
	/// </summary>
	public static int[] vPowerSavedSlot = { -1, -1, -1 };

	//GENERATION SPEED BASE BY LEVEL
	public static float[] UnitGenerationRateBaseByLvl
	{
		// Null until CommandSetGameValues.SetUnitGenerationRates assigns it.
		get { return unitGenerationRateBaseByLvl; }
		protected set { unitGenerationRateBaseByLvl = value; }
	}

	/// <summary>
	/// A null input returns null. Longer strings get only their first character uppercased, so
	/// "laser" becomes "Laser". A one-character or empty string is uppercased whole.
	/// </summary>
	public static string FirstCharToUpper(string str)
	{
		if (str == null) return null;
		if (str.Length > 1)
			return Char.ToUpper(str[0]) + str.Substring(1);

		return str.ToUpper();
	}
}
