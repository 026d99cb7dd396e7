/*
 * Holds a three-row lookup table in ascending key order, where each key is its display name
 * lowercased.
 */
using UnityEngine;

[System.Serializable]
public class variables_61 : MonoBehaviour {
    /// <summary>
    /// Each row nests object arrays, so readers cast at every level and unbox the 1 with (int).
    /// </summary>
    public object[][] searchData = new object[][] {
        new object[] { "analyticsdisabled", new object[] { "analyticsDisabled", new object[] { "../class_google_universal_analytics.html#a18433803946bc31d7f52676f84d3f1d6", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "appname", new object[] { "appName", new object[] { "../class_google_universal_analytics.html#a566df71ed7c5a51cf7947b64c3bbaa62", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "appversion", new object[] { "appVersion", new object[] { "../class_google_universal_analytics.html#a5d4a97ee9d51ab588f1d98a076cdf999", 1, "GoogleUniversalAnalytics" } } }
    };
}
