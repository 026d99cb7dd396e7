/*
 * Holds a one-row table in the shared layout, mapping usehttps to useHTTPS under the scope
 * GoogleUniversalAnalytics.
 */
#pragma warning disable 1591

[System.Serializable]
public class all_75 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "usehttps", new object[] { "useHTTPS", new object[] { "../class_google_universal_analytics.html#a82f06bffd1881544c1d0e49f3bd319ca", 1, "GoogleUniversalAnalytics" } } }
};
}

#pragma warning restore 1591
