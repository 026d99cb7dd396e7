using UnityEngine;
using System.Collections;

/// <summary>
/// Flashes a base's health ring when the base takes damage. Base.Start adds it to the ring's copy and
/// sets parentBase and sprite; it listens to parentBase.onDamageTaken.
/// </summary>
public class BaseFlashing : MonoBehaviour
{
	public Base parentBase;
	public UISprite sprite;

	void Start()
	{
		parentBase.onDamageTaken += Flash;
	}

	void OnDestroy()
	{
		if (parentBase != null)
		{
			parentBase.onDamageTaken -= Flash;
		}
	}

	/// <summary>
	/// Shows the ring for the base's flashLength seconds.
	/// </summary>
	public void Flash()
	{
		StopCoroutine("FlashRoutine");
		StartCoroutine("FlashRoutine");
	}

	IEnumerator FlashRoutine()
	{
		sprite.enabled = true;
		yield return new WaitForSeconds(parentBase.flashLength);
		sprite.enabled = false;
	}
}
