// Stand-in for the Facebook Unity SDK's FbDebug (pre-7.x; Facebook is not available here): its log goes to Unity's.
public static class FbDebug
{
	public static void Log(string msg) { UnityEngine.Debug.Log(msg); }
}
