// Stand-in for NGUI's UIGrid (NGUI is not available here): Reposition lays the active children out in one row of cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start() { Reposition(); }

	/// <summary>Active children in sibling order; each goes to the next cell to the right, keeping its z.</summary>
	public void Reposition()
	{
		int x = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
	}
}
