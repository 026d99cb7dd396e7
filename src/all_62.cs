/*
 * Holds a one-row table in the same layout, whose only key, beginhit, maps to the display name
 * beginHit.
 */
#pragma warning disable 1591

[System.Serializable]
public class all_62 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "beginhit", new object[] { "beginHit", new object[] { "../class_google_universal_analytics.html#a6ab1b79a657611ffd9e3d097c9494e8a", 1, "GoogleUniversalAnalytics" } } }
};
}

#pragma warning restore 1591
