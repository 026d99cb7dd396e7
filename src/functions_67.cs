/*
 * Holds a one-row lookup table whose key is the lowercased display name, followed by a path, the
 * int 1 and a class name.
 */
using UnityEngine;

[System.Serializable]
public class functions_67 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "googleuniversalanalytics", new object[] { "GoogleUniversalAnalytics", new object[] { "../class_google_universal_analytics.html#a7345a1e95781ab6c967c6d61f98980e4", 1, "GoogleUniversalAnalytics" } } }
    };
}
