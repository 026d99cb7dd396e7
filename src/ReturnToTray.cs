using UnityEngine;

/// <summary>
/// Moves a dropped power icon from where it was dropped back to its tray slot, then hides it and
/// removes itself. Added by PowerupInventory.ReturnIconToTrayIfTargetWrong.
/// </summary>
public class ReturnToTray : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;

	const float duration = 0.3f;
	float _elapsed;

	void Update()
	{
		_elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(_elapsed / duration);
		transform.position = Vector3.Lerp(from, to, t);
		if (t >= 1f)
		{
			gameObject.SetActive(false);
			Destroy(this);
		}
	}
}
