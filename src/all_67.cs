/*
 * Holds one row whose inner array carries two triples after the name. The first points at the
 * class page with no fragment, and the second has a scope string that names the constructor.
 */
#pragma warning disable 1591

[System.Serializable]
public class all_67 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "googleuniversalanalytics", new object[] { "GoogleUniversalAnalytics", new object[] { "../class_google_universal_analytics.html", 1, "GoogleUniversalAnalytics" }, new object[] { "../class_google_universal_analytics.html#a7345a1e95781ab6c967c6d61f98980e4", 1, "GoogleUniversalAnalytics.GoogleUniversalAnalytics()" } } }
};
}

#pragma warning restore 1591
