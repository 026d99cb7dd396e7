/*
 * Holds a one-row lookup table made of a lowercase key, a display name, a relative path, the int 1
 * and a class name.
 */
using UnityEngine;

[System.Serializable]
public class functions_62 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "beginhit", new object[] { "beginHit", new object[] { "../class_google_universal_analytics.html#a6ab1b79a657611ffd9e3d097c9494e8a", 1, "GoogleUniversalAnalytics" } } }
    };
}
