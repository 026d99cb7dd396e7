/*
 * Holds the label and title references an end-level panel fills.
 */
using UnityEngine;

public class EndLevelPanelInfo : MonoBehaviour {

#region Variables
	public UILabel labelLevel;
	public UILabel labelTime;
	public GameObject tutorialTittle;
	public GameObject normalTittle;
#endregion
}
