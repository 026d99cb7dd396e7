using UnityEngine;

/// <summary>
/// The shield power on a base, on the base's "ShieldIconSprite" object (Base.shieldIcon). It takes the
/// base's damage while Base.IsUsingShield, up to PowersValues.ShieldHealth, then ends the shield.
/// A unit's hit takes 1 from the shield, a cannon shell the cannon's damage at the base's level.
/// </summary>
public class PowerUpShieldHandler : MonoBehaviour
{
	/// <summary>
	/// The base under the shield.
	/// </summary>
	public Base motherBase;

	/// <summary>
	/// Damage taken since the shield went up.
	/// </summary>
	float damageTaken;

	/// <summary>
	/// A shield raised again starts whole.
	/// </summary>
	void OnDisable()
	{
		damageTaken = 0f;
	}

	/// <summary>
	/// Base.LowerHealth hands every hit here while the shield is up; zeroOrLess is a hit of no
	/// damage, which the shield takes without loss.
	/// </summary>
	public void Damage(bool causedByCannon, bool zeroOrLess)
	{
		if (zeroOrLess)
		{
			return;
		}
		damageTaken += causedByCannon ? PowersValues.CannonDamageByLevel[motherBase.baseLevel - 1] : 1f;
		if (damageTaken >= PowersValues.ShieldHealth)
		{
			EndShield();
		}
	}

	/// <summary>
	/// The base is open to damage again; the icon goes and the shield's explosion plays.
	/// </summary>
	void EndShield()
	{
		damageTaken = 0f;
		motherBase.IsUsingShield = false;
		if (motherBase.shieldExplosion != null)
		{
			motherBase.shieldExplosion.gameObject.SetActive(true);
			motherBase.shieldExplosion.GunExplosion();
		}
		gameObject.SetActive(false);
	}
}
