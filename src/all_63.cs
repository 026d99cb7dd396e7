/*
 * Holds a one-row table in the same key, name and triple layout, mapping the key clientid to
 * clientID.
 */
#pragma warning disable 1591

[System.Serializable]
public class all_63 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "clientid", new object[] { "clientID", new object[] { "../class_google_universal_analytics.html#ae49f0a9ed7dd5539615b6be35521bd8d", 1, "GoogleUniversalAnalytics" } } }
};
}

#pragma warning restore 1591
