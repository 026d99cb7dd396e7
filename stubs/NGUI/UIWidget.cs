// Stand-in for NGUI's UIWidget (NGUI is not available here): the colour, size, depth and visibility state that the game sets and reads; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] int mDepth;
	bool mIsVisible = true;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>NGUI rebuilds the draw call here; there is nothing to rebuild, the state is already kept.</summary>
	public void MarkAsChanged() { }

	/// <summary>Keeps the visibility the panel decided; returns whether it changed.</summary>
	public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
	{
		bool v = visibleByAlpha && visibleByPanel;
		if (v == mIsVisible) return false;
		mIsVisible = v;
		return true;
	}
}
