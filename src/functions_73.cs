/*
 * Holds a lookup table with the same row shape as the other search tables: a lowercase key, then a
 * nested array with the display name, a relative page path, the boxed int 1 and a class-name
 * string. Rows run in ascending key order. The last row, "setstringescaping", still fits that
 * order because "set" sorts after "sen".
 */
using UnityEngine;

/// <summary>
/// The field initializer gives each component instance its own copy of the array, and Unity's
/// serializer does not persist this jagged object-typed field.
/// </summary>
[System.Serializable]
public class functions_73 : MonoBehaviour {
    /// <summary>
    /// Keys are the display names lowercased, so "sendAppScreenHit" becomes "sendappscreenhit".
    /// Readers cast to object[] at each level and unbox the 1 with (int).
    /// </summary>
    public object[][] searchData = new object[][] {
        new object[] { "sendappscreenhit", new object[] { "sendAppScreenHit", new object[] { "../class_google_universal_analytics.html#a26b589eced70037e4715b352cc12011e", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendbrowsertiminghit", new object[] { "sendBrowserTimingHit", new object[] { "../class_google_universal_analytics.html#a8f43a9229cc93a1be4fb2386af2b2d36", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendeventhit", new object[] { "sendEventHit", new object[] { "../class_google_universal_analytics.html#a73e58349df8362383113d97f6772045d", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendexceptionhit", new object[] { "sendExceptionHit", new object[] { "../class_google_universal_analytics.html#ad93b317055af9be8f247c27229c04443", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendhit", new object[] { "sendHit", new object[] { "../class_google_universal_analytics.html#accdfb003cc3d20bc46bda6be0fcc3e24", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "senditemhit", new object[] { "sendItemHit", new object[] { "../class_google_universal_analytics.html#a62c015473efa7b69b16c9dc50409fd0e", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendpageviewhit", new object[] { "sendPageViewHit", new object[] { "../class_google_universal_analytics.html#aa3284016061df696ceabf7e9d3c3d131", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendsocialhit", new object[] { "sendSocialHit", new object[] { "../class_google_universal_analytics.html#a0c8d9ff1d2c1733e85a3a61321a23023", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendtransactionhit", new object[] { "sendTransactionHit", new object[] { "../class_google_universal_analytics.html#a7a641cf2473a2fdc8a8c5d7587c6b612", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "sendusertiminghit", new object[] { "sendUserTimingHit", new object[] { "../class_google_universal_analytics.html#a2c68e830197ff8bf01f5ac2471027ddc", 1, "GoogleUniversalAnalytics" } } },
        new object[] { "setstringescaping", new object[] { "setStringEscaping", new object[] { "../class_google_universal_analytics.html#a592fc0da4ee9f13cd15229a034788f53", 1, "GoogleUniversalAnalytics" } } }
    };
}
