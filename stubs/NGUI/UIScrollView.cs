// Stand-in for NGUI's UIScrollView (NGUI is not available here): the scrolled content moves with its transform.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
	}
}
