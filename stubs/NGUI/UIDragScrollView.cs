// Stand-in for NGUI's UIDragScrollView (NGUI is not available here): a drag on this object moves its scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	[System.NonSerialized] public UIScrollView scrollView; // set by the code (PVPFriendEntry), so no placeholder child is made for it

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null) scrollView.MoveRelative(new Vector3(delta.x, delta.y, 0f));
	}
}
