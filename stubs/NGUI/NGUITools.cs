// Stand-in for NGUI's NGUITools helpers (NGUI is not available here): only SetActive.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}
