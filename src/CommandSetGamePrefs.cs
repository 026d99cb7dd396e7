/*
 * Public setter for GamePrefs' paywall start level, whose own setter is protected.
 */
using UnityEngine;

public class CommandSetGamePrefs : GamePrefs 
{
    public static void SetPaywallStartLevel(int level)
    {
        GamePrefs.PaywallStartLevel = level;
    }
}
