// Stand-in for NGUI's UITexture (NGUI is not available here): a widget showing one texture; nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
