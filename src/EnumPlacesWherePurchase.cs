/// <summary>
/// Where a purchase or a rewarded video was started, so the matching success panel can be shown.
/// </summary>
public enum EnumPlacesWherePurchase
{
	None,
	LevelMenu,
	WinScreen
}
