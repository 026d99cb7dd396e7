/*
 * Session paywall flags; HasPaywall starts true, and only subclasses can change it.
 */
using UnityEngine;

public class GameSettings
{
    private static bool hasPaywall = true;

    public static bool HasPaywallForOneTurn = false;

    public static bool HasPaywall
    {
        get { return hasPaywall; }
        protected set { hasPaywall = value; }
    }
} 
