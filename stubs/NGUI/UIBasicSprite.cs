// Stand-in for NGUI's UIBasicSprite (NGUI is not available here): the sprite type, flip and fill amount shared by UISprite and UITexture.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] Type mType = Type.Simple;
	[SerializeField] Flip mFlip = Flip.Nothing;
	[SerializeField] float mFillAmount = 1f;

	public Type type { get { return mType; } set { mType = value; } }
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
