/*
 * Holds a one-row lookup table: the key "clientid" is the lowercased display name, followed by a
 * path, the int 1 and a class name.
 */
using UnityEngine;

[System.Serializable]
public class variables_63 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "clientid", new object[] { "clientID", new object[] { "../class_google_universal_analytics.html#ae49f0a9ed7dd5539615b6be35521bd8d", 1, "GoogleUniversalAnalytics" } } }
    };
}
