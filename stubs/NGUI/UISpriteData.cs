// Stand-in for NGUI's UISpriteData (NGUI is not available here): one sprite of an atlas (the atlases here hold none).
[System.Serializable]
public class UISpriteData
{
}
