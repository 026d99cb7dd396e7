// Stand-in for the iOS Native plugin's iAd banner type (iOS ads, not available here): the game only declares a field of it.
public class IOSADBanner { }
