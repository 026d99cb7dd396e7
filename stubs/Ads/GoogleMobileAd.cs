// Stand-in for the Google Mobile Ad plugin's GoogleMobileAd (AdMob ads, not available here): no ad is requested, so the settings go nowhere; banners are plain state.
using UnityEngine;

public enum GoogleGender { Unknown }

public enum GADBannerSize { MEDIUM_RECTANGLE }

public static class GoogleMobileAd
{
	static bool inited;

	public static void Init() { inited = true; }

	public static void SetInterstisialsUnitID(string android, string ios, string wp8) { }

	public static void SetGender(GoogleGender g) { }

	public static void AddKeyword(string keyword) { }

	public static void AddTestDevice(string deviceId) { }

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		if (!inited) Debug.LogWarning("GoogleMobileAd: CreateAdBanner before Init");
		return new GoogleMobileAdBanner();
	}
}
