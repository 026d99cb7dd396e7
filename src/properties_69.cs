/*
 * Holds a one-row lookup table: a lowercase key, a display name, a relative path with a fragment,
 * the int 1 and a class name.
 */
using UnityEngine;

[System.Serializable]
public class properties_69 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "instance", new object[] { "Instance", new object[] { "../class_google_universal_analytics.html#ae4d2ea36ead3883e306d11060b9d391a", 1, "GoogleUniversalAnalytics" } } }
    };
}
