// Stand-in for the Google Universal Analytics plugin's GoogleUniversalAnalytics (measurement protocol hits, not available here): hits are recorded in Hits and logged, nothing is sent.
using System;
using System.Collections.Generic;

public class GoogleUniversalAnalytics
{
	static GoogleUniversalAnalytics instance;

	/// <summary>Every hit the game made, one line each ("event ..." or "screen ..."), oldest first.</summary>
	public static readonly List<string> Hits = new List<string>();

	public static GoogleUniversalAnalytics Instance { get { return instance ?? (instance = new GoogleUniversalAnalytics()); } }

	public string clientID = Guid.NewGuid().ToString();

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
	{
		Record("event category=" + eventCategory + " action=" + eventAction + " label=" + eventLabel + " value=" + eventValue);
	}

	public void sendAppScreenHit(string screenName)
	{
		Record("screen name=" + screenName);
	}

	static void Record(string hit)
	{
		Hits.Add(hit);
		UnityEngine.Debug.Log("analytics hit: " + hit);
	}
}
