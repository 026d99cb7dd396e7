/*
 * Holds one row mapping hittype to HitType, the same in every item as the row held by enums_68.
 */
#pragma warning disable 1591

[System.Serializable]
public class all_68 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "hittype", new object[] { "HitType", new object[] { "../class_google_universal_analytics.html#a77808027c7ca23adccc1fd6d383882a2", 1, "GoogleUniversalAnalytics" } } }
};
}

#pragma warning restore 1591
