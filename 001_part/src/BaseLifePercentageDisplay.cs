using UnityEngine;

/// <summary>
/// Shows a base's life as a percentage over the base while its health bar fills, and a message when
/// a level is full.
/// </summary>
public class BaseLifePercentageDisplay : MonoBehaviour
{
	public void Appear(int maxLevel)
	{
		throw new System.NotImplementedException("issue 3");
	}

	/// <summary>
	/// life runs from 0 to 1; team gives the label's colour.
	/// </summary>
	public void SetLifePercentageLabel(float life, string team)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void SetLifeFullMessage(int level)
	{
		throw new System.NotImplementedException("issue 3");
	}
}
