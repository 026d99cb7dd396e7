/*
 * Holds a one-row lookup table in the same nested shape: key, display name, relative path, int 1,
 * class name.
 */
using UnityEngine;

[System.Serializable]
public class functions_69 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "initialize", new object[] { "initialize", new object[] { "../class_google_universal_analytics.html#a2256b66e01ea94a3710a2e35e3b0b8eb", 1, "GoogleUniversalAnalytics" } } }
    };
}
