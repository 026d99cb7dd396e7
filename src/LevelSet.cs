using UnityEngine;

/// <summary>
/// One scrolling row of level buttons, laid out by ScrollGrid inside a scroll panel (the grid's
/// parent).
/// </summary>
public class LevelSet : MonoBehaviour
{
	public OpenLevelButton[] levelButtons;
	public UIGrid ScrollGrid;

	/// <summary>
	/// Springs the scroll panel sideways so the given button (a child of ScrollGrid) is centred.
	/// </summary>
	public void SnapToLevel(GameObject level)
	{
		Transform panel = ScrollGrid.transform.parent;
		SpringPanel spring = panel.GetComponent<SpringPanel>();
		if (spring == null)
		{
			spring = panel.gameObject.AddComponent<SpringPanel>();
		}
		float offsetX = ScrollGrid.transform.localPosition.x + level.transform.localPosition.x;
		spring.target = new Vector3(-offsetX, panel.localPosition.y, panel.localPosition.z);
		spring.enabled = true;
	}
}
