// Stand-in for NGUI's UIPanel (NGUI is not available here): the alpha and depth of a group of widgets; Refresh has nothing to rebuild.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>NGUI rebuilds its draw calls here; the state is already kept.</summary>
	public void Refresh() { }
}
