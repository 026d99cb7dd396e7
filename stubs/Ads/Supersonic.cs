// Stand-in for the Supersonic (ironSource) ad SDK (rewarded video, not available here): a shown video never completes by itself.
using System;
using UnityEngine;

public class Supersonic
{
	static readonly Supersonic agent = new Supersonic();
	bool videoShowing;

	public static Supersonic Agent { get { return agent; } }

	public void showRewardedVideo()
	{
		videoShowing = true;
		Debug.Log("Supersonic: rewarded video shown");
	}

	/// <summary>Test only (not Supersonic): the shown video is watched to its end and the reward is reported.</summary>
	public static void CompleteRewardedVideoForTest()
	{
		if (!agent.videoShowing) throw new InvalidOperationException("Supersonic: no rewarded video is showing");
		agent.videoShowing = false;
		SupersonicEvents.RaiseRewarded(new SupersonicPlacement());
	}
}

public static class SupersonicEvents
{
	/// <summary>Raised when a rewarded video has been watched.</summary>
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;

	internal static void RaiseRewarded(SupersonicPlacement p) { onRewardedVideoAdRewardedEvent?.Invoke(p); }
}

public class SupersonicPlacement
{
	internal SupersonicPlacement() { }
}
