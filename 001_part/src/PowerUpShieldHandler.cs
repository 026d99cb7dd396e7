using UnityEngine;

/// <summary>
/// The shield power on a base, on the base's "ShieldIconSprite" object (Base.shieldIcon). It takes the
/// base's damage while Base.IsUsingShield, up to PowersValues.ShieldHealth, then ends the shield.
/// </summary>
public class PowerUpShieldHandler : MonoBehaviour
{
	public Base motherBase;

	public void Damage(bool causedByCannon, bool zeroOrLess)
	{
		throw new System.NotImplementedException("issue 3");
	}
}
