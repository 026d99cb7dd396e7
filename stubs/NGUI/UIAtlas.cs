// Stand-in for NGUI's UIAtlas (NGUI is not available here): scenes here are built without art, so an atlas holds no sprites; it can point at a replacement atlas.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	UIAtlas mReplacement; // set at run time (ResolutionSwitchController), not by the scene

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = (value == this) ? null : value; }
	}

	/// <summary>The names of the atlas's sprites: none.</summary>
	public BetterList<string> GetListOfSprites() { return new BetterList<string>(); }

	/// <summary>The sprite of that name: none.</summary>
	public UISpriteData GetSprite(string name) { return null; }
}
