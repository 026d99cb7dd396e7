// Stand-in for NGUI's UILabel (NGUI is not available here): a widget holding its text, font size and outline colour; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mEffectColor = Color.black;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
	/// <summary>Colour of the text's shadow or outline.</summary>
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
}
