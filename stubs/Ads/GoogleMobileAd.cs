// Stand-in for the Google Mobile Ad plugin's GoogleMobileAd (AdMob ads, not available here): settings are kept, banners are plain state.
using System.Collections.Generic;
using UnityEngine;

public enum GoogleGender { Unknown }

public enum GADBannerSize { MEDIUM_RECTANGLE }

public static class GoogleMobileAd
{
	static bool inited;
	static string androidInterstitialId, iosInterstitialId, wp8InterstitialId;
	static GoogleGender gender;
	static readonly List<string> keywords = new List<string>();
	static readonly List<string> testDevices = new List<string>();

	public static void Init() { inited = true; }

	public static void SetInterstisialsUnitID(string android, string ios, string wp8)
	{
		androidInterstitialId = android; iosInterstitialId = ios; wp8InterstitialId = wp8;
	}

	public static void SetGender(GoogleGender g) { gender = g; }

	public static void AddKeyword(string keyword) { keywords.Add(keyword); }

	public static void AddTestDevice(string deviceId) { testDevices.Add(deviceId); }

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		if (!inited) Debug.LogWarning("GoogleMobileAd: CreateAdBanner before Init");
		return new GoogleMobileAdBanner(anchor, size);
	}
}
