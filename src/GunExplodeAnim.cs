/*
 * Flies the child UITexture pieces outward while rotating and fading them over animationLength
 * seconds, then resets and hides the object. Start collects the direct children in order and gives
 * each an angle 10 larger than the previous one. GunExplosion starts the coroutine, and
 * StopExplosion can cut it short at any point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GunExplodeAnim : MonoBehaviour {
	
	public float animationLength = 1.0f;
	public float animationSpeed = 1.0f;
	public float rotationAmount;
	
	[HideInInspector]
	public float cannonDeathModifier = 1.0f;
	
	private List<UITexture> gunPieces = new List<UITexture>();
	private List<float> angles = new List<float>();
	
	
	void Start()
	{
		float currAngle = 0.0f;
		
		// Every direct child needs a UITexture, or the animation loop meets a null piece.
		foreach (Transform childGun in transform)
		{
			gunPieces.Add(childGun.GetComponent<UITexture>());
			angles.Add(currAngle);
			currAngle += 10.0f;
		}
	}

	public void GunExplosion ()
	{
		StartCoroutine("GunExplosionAnim");
	}
	

	IEnumerator GunExplosionAnim ()
	{
		for (float i = 0.0f; i < animationLength; i += Time.deltaTime)
		{
			// This applies the easing twice. With animationLength 1 and i 0.5, the inner call
			// gives 0.707 and the outer gives 0.896, so with speed and modifier at 1 the pieces
			// sit about 8.96 units out with alpha 0.104.
			float tweenedAmt = Sinerp(0.0f, animationLength, Sinerp(0.0f, 1.0f, i / animationLength));
			
				for (int x = 0; x < gunPieces.Count; x++)
				{
					gunPieces[x].transform.localPosition = new Vector3(cannonDeathModifier * animationSpeed * tweenedAmt * Mathf.Cos (angles[x]) * 10.0f,  cannonDeathModifier *  animationSpeed * tweenedAmt * Mathf.Sin(angles[x]) * 10.0f, 0.0f);
					gunPieces[x].transform.localEulerAngles = new Vector3(0.0f, 0.0f, cannonDeathModifier *  rotationAmount * tweenedAmt);
					gunPieces[x].color = new Color(1.0f, 1.0f, 1.0f, 1.0f - tweenedAmt/animationLength);
				}
			
			yield return null;
		}
		StopExplosion();
		cannonDeathModifier = 1.0f;
	}
	
	public void StopExplosion()
	{
		StopCoroutine("GunExplosionAnim");
		foreach (UITexture T in gunPieces)
		{
			T.transform.localPosition = Vector3.zero;
			T.transform.localEulerAngles = Vector3.zero;
			// Vector4.one converts to opaque white, which undoes the fade.
			T.color = Vector4.one;
		}
		gameObject.SetActive (false);
	}

	
	/// <summary>
	/// Eases value 0..1 along a quarter sine wave, which is fast at the start and flat at the end,
	/// then maps the result from start to end.
	/// </summary>
	public static float Sinerp (float start, float end, float value)
	{
		return Mathf.Lerp (start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}
	
}
