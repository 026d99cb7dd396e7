// Stand-in for the Google Universal Analytics plugin's Analytics helper component (analytics, not available here): holds the tracker and the app version.
using UnityEngine;

public class Analytics : MonoBehaviour
{
	/// <summary>The tracker; hits go to GoogleUniversalAnalytics.Hits and the log; it exists before any helper wakes.</summary>
	public static GoogleUniversalAnalytics gua = GoogleUniversalAnalytics.Instance;

	public static Analytics Instance;

	public string appVersion = "1.0";

	void Awake()
	{
		Instance = this;
	}
}
