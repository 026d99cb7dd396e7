// Stand-in for NGUI's UISpriteData (NGUI is not available here): one named sprite of an atlas.
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
}
