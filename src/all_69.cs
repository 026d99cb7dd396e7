/*
 * Holds two rows, keyed initialize and instance, ordered by key. The keys stay lowercase even when
 * the display name begins with a capital, as Instance does.
 */
#pragma warning disable 1591

[System.Serializable]
public class all_69 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "initialize", new object[] { "initialize", new object[] { "../class_google_universal_analytics.html#a2256b66e01ea94a3710a2e35e3b0b8eb", 1, "GoogleUniversalAnalytics" } } },
  new object[] { "instance", new object[] { "Instance", new object[] { "../class_google_universal_analytics.html#ae4d2ea36ead3883e306d11060b9d391a", 1, "GoogleUniversalAnalytics" } } }
};
}

#pragma warning restore 1591
