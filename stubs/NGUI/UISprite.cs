// Stand-in for NGUI's UISprite (NGUI is not available here): a widget naming a sprite of an atlas; nothing is drawn.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas; // an asset reference: not serialized here, so no placeholder child is made for it
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}
