// Stand-in for the Google Mobile Ad plugin's banner (AdMob ads, not available here): no ad is fetched; Show and Hide set whether it is on screen.
using System;
using UnityEngine;

public class GoogleMobileAdBanner
{
	internal GoogleMobileAdBanner() { ShowOnLoad = true; }

	/// <summary>Raised when the user opens the ad; no ad is shown to open here.</summary>
	public event Action<GoogleMobileAdBanner> OnOpenedAction;

	public bool ShowOnLoad { get; set; }

	public bool IsOnScreen { get; private set; }

	/// <summary>Where the ad would sit; nothing is drawn here.</summary>
	public void SetBannerPosition(TextAnchor a) { }

	public void Show() { IsOnScreen = true; }

	public void Hide() { IsOnScreen = false; }

	/// <summary>Asks for a new ad; no ad network answers here, so the banner keeps its state.</summary>
	public void Refresh() { }
}
