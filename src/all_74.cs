/*
 * Holds two rows. The first key writes the display name's space as _20, and its triple has no
 * fragment and an empty scope string.
 */
#pragma warning disable 1591

[System.Serializable]
public class all_74 : UnityEngine.MonoBehaviour
{
    public object[][] searchData=new object[][]
{
  new object[] { "todo_20list", new object[] { "Todo List", new object[] { "../todo.html", 1, "" } } },
  new object[] { "trackingid", new object[] { "trackingID", new object[] { "../class_google_universal_analytics.html#acd420ee339991730339a0e4826b4010a", 1, "GoogleUniversalAnalytics" } } }
};
}

#pragma warning restore 1591
