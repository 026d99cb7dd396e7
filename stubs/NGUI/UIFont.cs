// Stand-in for NGUI's UIFont (NGUI is not available here): a bitmap font that can point at a replacement font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	UIFont mReplacement; // set at run time, not by the scene

	public UIFont replacement
	{
		get { return mReplacement; }
		set { mReplacement = (value == this) ? null : value; }
	}
}
