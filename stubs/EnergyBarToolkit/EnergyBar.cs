// Stand-in for Energy Bar Toolkit's EnergyBar (Mad Pixel Machine; the toolkit is not available here): the bar's value range and the animated fill the game drives; nothing is drawn.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent = 50;
	public int valueMin = 0;
	public int valueMax = 100;
	/// <summary>When true the bar shows animValueF instead of the value.</summary>
	public bool animationEnabled;
	float mAnimValueF;

	/// <summary>The shown fill, 0..1, while animationEnabled.</summary>
	public float animValueF { get { return mAnimValueF; } set { mAnimValueF = Mathf.Clamp01(value); } }

	public void SetValueMin(int min)
	{
		valueMin = min;
		valueCurrent = Mathf.Clamp(valueCurrent, valueMin, valueMax);
	}
}
