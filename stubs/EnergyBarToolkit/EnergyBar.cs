// Stand-in for Energy Bar Toolkit's EnergyBar (Mad Pixel Machine; the toolkit is not available here): the animated fill the game drives; nothing is drawn.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	/// <summary>When true the bar shows animValueF instead of the value.</summary>
	public bool animationEnabled;
	float mAnimValueF;

	/// <summary>The shown fill, 0..1, while animationEnabled.</summary>
	public float animValueF { get { return mAnimValueF; } set { mAnimValueF = Mathf.Clamp01(value); } }

	/// <summary>The bar's lowest value; nothing is drawn, so nothing reads it.</summary>
	public void SetValueMin(int min) { }
}
