// Stand-in for NGUI's SpringPanel (NGUI is not available here): while enabled, springs its transform's local position to target (unscaled time), then disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float t = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
		pos = Vector3.Lerp(pos, target, t);
		if ((pos - target).sqrMagnitude < 0.01f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
