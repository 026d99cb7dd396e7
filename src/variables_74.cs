/*
 * Holds a one-row lookup table whose lowercase key maps to a display name, a relative path, the
 * int 1 and a class name.
 */
using UnityEngine;

[System.Serializable]
public class variables_74 : MonoBehaviour {
    public object[][] searchData = new object[][] {
        new object[] { "trackingid", new object[] { "trackingID", new object[] { "../class_google_universal_analytics.html#acd420ee339991730339a0e4826b4010a", 1, "GoogleUniversalAnalytics" } } }
    };
}
