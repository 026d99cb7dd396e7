// Stand-in for NGUI's UIAtlas (NGUI is not available here): the list of named sprites, forwarding to its replacement atlas when one is set.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	UIAtlas mReplacement; // set at run time (ResolutionSwitchController), not by the scene

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = (value == this) ? null : value; }
	}

	public BetterList<string> GetListOfSprites()
	{
		if (mReplacement != null) return mReplacement.GetListOfSprites();
		BetterList<string> names = new BetterList<string>();
		foreach (UISpriteData s in spriteList) if (s != null) names.Add(s.name);
		return names;
	}

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		foreach (UISpriteData s in spriteList) if (s != null && s.name == name) return s;
		return null;
	}
}
