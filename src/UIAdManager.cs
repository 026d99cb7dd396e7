/*
 * Keeps one scene instance that sets up GoogleMobileAd in Awake and creates a medium-rectangle
 * banner, centred and kept hidden. Its static methods and properties all go through instance, so
 * Awake must run before any of them is called.
 */
using UnityEngine;
public class UIAdManager : MonoBehaviour {

	public string[] testDeviceIDs;
	public static UIAdManager instance;
	private GoogleMobileAdBanner _googleAdBanner;
	private IOSADBanner _iOSAdBanner;
	public string iosBannerAdUnitID = "IOS_BANNER_AD_UNIT_ID";
	public string iosInterstisialAdUnitID = "IOS_INTERSTITIAL_AD_UNIT_ID";
	public string androidBannerAdUnitID = "ANDROID_BANNER_AD_UNIT_ID";
	public string androidInterstisialAdUnitID = "ANDROID_INTERSTITIAL_AD_UNIT_ID";
	
	 
	 void Awake(){
		instance = this;
		GoogleMobileAd.Init();
		GoogleMobileAd.SetInterstisialsUnitID(androidInterstisialAdUnitID, iosInterstisialAdUnitID, string.Empty);
		GoogleMobileAd.SetGender(GoogleGender.Unknown);
		GoogleMobileAd.AddKeyword("game");
			
		instance._googleAdBanner = GoogleMobileAd.CreateAdBanner(TextAnchor.MiddleCenter, GADBannerSize.MEDIUM_RECTANGLE);
		instance._googleAdBanner.SetBannerPosition(TextAnchor.MiddleCenter);
			// ShowOnLoad off plus Hide keeps the banner invisible until DisplayAd shows it.
			instance._googleAdBanner.ShowOnLoad = false;
			instance._googleAdBanner.Hide();
			instance._googleAdBanner.OnOpenedAction += OnOpenedAction;
		
		// Each ID entered in the inspector is registered as a test device.
		for(int i = 0; i < testDeviceIDs.Length; i++)
		{
			GoogleMobileAd.AddTestDevice(testDeviceIDs[i]);
		}
	}
	
	
	
	void Start () {
	
	
	}
	
	
	public static void DisplayAd(){
		
		// If the banner is missing, this creates a new one and returns without showing it; a
		// second call refreshes and shows it.
		if(instance._googleAdBanner == null){
			//generate a banner
			instance._googleAdBanner = GoogleMobileAd.CreateAdBanner(TextAnchor.MiddleCenter, GADBannerSize.MEDIUM_RECTANGLE);
			instance._googleAdBanner.SetBannerPosition(TextAnchor.MiddleCenter);
			return;
		}
		else{
		
		instance._googleAdBanner.Refresh();
		instance._googleAdBanner.Show();
		
		}
		
		
		
	}
	
	
	public static void HideAd(){
		if(instance._googleAdBanner != null){
			instance._googleAdBanner.Hide();
		}
	}
	
	public static bool IsBannerLoaded{
		get{
			// Only checks that a banner object exists, not that an ad has loaded.
			return instance._googleAdBanner != null;
		}
	}
	
	public static bool IsBannerOnline{
		get{
			// Reads IsOnScreen directly, so it needs a non-null banner.
			return instance._googleAdBanner.IsOnScreen;
		}
	}
	
	
	void OnOpenedAction (GoogleMobileAdBanner banner)
	{
	}

}
