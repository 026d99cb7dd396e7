/*
 * Holds one row for GoogleUniversalAnalytics, whose single triple points at the class page with an
 * empty scope string.
 */
#pragma warning disable 1591

[System.Serializable]
public class classes_67 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "googleuniversalanalytics", new object[] { "GoogleUniversalAnalytics", new object[] { "../class_google_universal_analytics.html", 1, "" } } }
};
}

#pragma warning restore 1591
