using UnityEngine;

/// <summary>
/// Level-authoring data on the "Stats" child of a base, written into the level XML by GenerateXML.
/// StartingUnits 0 means "count the units placed as children of this object".
/// </summary>
public class BaseCreatorStats : MonoBehaviour
{
	public int BaseLevel;
	public int MaxLevel;
	public int StartingUnits;
	public bool DestroyBase;
}
