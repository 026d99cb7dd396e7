// Stand-in for NGUI's TweenColor (NGUI is not available here): tweens the colour of the widget on its object, else of its renderer's material.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = Color.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.color = c; return; }
		Renderer r = GetComponent<Renderer>();
		if (r != null && r.material != null) r.material.color = c;
	}
}
