/*
 * Holds a one-row lookup table: "usehttps" is "useHTTPS" lowercased, nested with a path, the int 1
 * and a class name.
 */
using UnityEngine;

[System.Serializable]
public class variables_75 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "usehttps", new object[] { "useHTTPS", new object[] { "../class_google_universal_analytics.html#a82f06bffd1881544c1d0e49f3bd319ca", 1, "GoogleUniversalAnalytics" } } }
    };
}
