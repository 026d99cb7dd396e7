/*
 * Holds the paywall start level, readable by anyone but writable only by subclasses.
 */
using UnityEngine;
public class GamePrefs 
{
    private static int paywallStartLevel = 0;

    public static int PaywallStartLevel
    {
        get { return paywallStartLevel; }
        protected set { paywallStartLevel = value; }
    }
}
