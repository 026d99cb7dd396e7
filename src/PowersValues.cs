/*
 * Holds game-wide balance values for the energy supply and the five powers as static fields behind
 * public getters and protected setters, so only this class or a class deriving from it can assign
 * them. Until a setter runs, every number reads as zero and both damage-by-level arrays read as
 * null. Two lookup methods map a power to its cooldown by enum, or to its cost by name string.
 */
using UnityEngine;

public class PowersValues {

	/// <summary>
	/// Static, so every reader shares this one value, and nothing here resets it between levels.
	/// </summary>
	private static int levelStartEnergyLevel;

	public static int LevelStartEnergyLevel {
		get { return levelStartEnergyLevel; }
		protected set { levelStartEnergyLevel = value; }
	}

	private static float timeToRecoverEnergyCel;

	public static float TimeToRecoverEnergyCel {
		get { return timeToRecoverEnergyCel; }
		protected set { timeToRecoverEnergyCel = value; }
	}

	/*************** BERSERK ***************/
	private static int berserkUnitsAmount;
	private static int berserkCost;
	private static float berserkCooldown;

	private static float berserkDamageToUnits;
	private static float berserkDamageToBase;
	private static float berserkDamageToShield;

	public static int BerserkUnitsAmount {
		get { return berserkUnitsAmount; }
		protected set { berserkUnitsAmount = value; }
	}
	public static int BerserkCost {
		get { return berserkCost; }
		protected set { berserkCost = value; }
	}
	public static float BerserkCooldown {
		get { return berserkCooldown; }
		protected set { berserkCooldown = value; }
	}

	public static float BerserkDamageToUnits {
		get { return berserkDamageToUnits; }
		protected set { berserkDamageToUnits = value; }
	} 
	public static float BerserkDamageToBase {
		get { return berserkDamageToBase; }
		protected set { berserkDamageToBase = value; }
	} 
	public static float BerserkDamageToShield {
		get { return berserkDamageToShield; }
		protected set { berserkDamageToShield = value; }
	} 

	/*************** LASER ***************/
	private static int laserAmmoSupply;
	private static int laserCost;
	private static float laserCooldown;

	/// <summary>
	/// Indexed by level. The getter returns the array itself, so a caller writing into it changes
	/// the shared values.
	/// </summary>
	private static float[] laserDamageByLevel;

	private static float laserStunDuration;

	public static int LaserAmmoSupply {
		get { return laserAmmoSupply; }
		protected set { laserAmmoSupply = value; }
	}
	public static int LaserCost {
		get { return laserCost; }
		protected set { laserCost = value; }
	}
	public static float LaserCooldown {
		get { return laserCooldown; }
		protected set { laserCooldown = value; }
	}

	public static float[] LaserDamageByLevel {
		get { return laserDamageByLevel; }
		protected set { laserDamageByLevel = value; }
	}

	public static float LaserStunDuration {
		get { return laserStunDuration; }
		protected set { laserStunDuration = value; }
	}

	/***** REINFORCEMENTS *****/
	private static int reinforcementsAmount;
	private static float reinforcementsCooldownTime;
	private static int reinforcementsCost;

	public static int ReinforcementsAmount {
		get { return reinforcementsAmount; }
		protected set { reinforcementsAmount = value; }
	}
	public static float ReinforcementsCooldownTime {
		get { return reinforcementsCooldownTime; }
		protected set { reinforcementsCooldownTime = value; }
	}
	public static int ReinforcementsCost {
		get { return reinforcementsCost; }
		protected set { reinforcementsCost = value; }
	}

	/**** SHIELD **********/
	private static int shieldHealth;
	private static float shieldCooldownTime;
	private static int shieldCost;

	public static int ShieldHealth {
		get { return shieldHealth; }
		protected set { shieldHealth = value; }
	}
	public static float ShieldCooldownTime {
		get { return shieldCooldownTime; }
		protected set { shieldCooldownTime = value; }
	}
	public static int ShieldCost {
		get { return shieldCost; }
		protected set { shieldCost = value; }
	}

	/***** CANNON *****/
	private static int cannonAmmoSupply;
	private static int cannonCost;
	private static float cannonCooldown;

	/// <summary>
	/// Uses the same per-level layout as the laser array.
	/// </summary>
	private static float[] cannonDamageByLevel;

	private static float cannonStunDuration;

	public static int CannonAmmoSupply {
		get { return cannonAmmoSupply; }
		protected set { cannonAmmoSupply = value; }
	}
	public static int CannonCost {
		get { return cannonCost; }
		protected set { cannonCost = value; }
	}
	public static float CannonCooldown {
		get { return cannonCooldown; }
		protected set { cannonCooldown = value; }
	}

	public static float[] CannonDamageByLevel {
		get { return cannonDamageByLevel; }
		protected set { cannonDamageByLevel = value; }
	}

	public static float CannonStunDuration {
		get { return cannonStunDuration; }
		protected set { cannonStunDuration = value; }
	}

	/// <summary>
	/// Looks up the cooldown for a slot's enum. The shield and reinforcement cases read the fields
	/// directly, which gives the same value as their getters. An enum value with no case logs a
	/// message and returns -10, so callers get a negative time rather than an exception.
	/// </summary>
	public static float GetCooldownTime(DragAndDropPowerup.PowerupEnum powerUp) {
		switch (powerUp) {
			case DragAndDropPowerup.PowerupEnum.berserker: return BerserkCooldown;
			case DragAndDropPowerup.PowerupEnum.cannon: return CannonCooldown;
			case DragAndDropPowerup.PowerupEnum.shield: return shieldCooldownTime;
			case DragAndDropPowerup.PowerupEnum.laser: return LaserCooldown;
			case DragAndDropPowerup.PowerupEnum.reinforcements: return reinforcementsCooldownTime;
			default: Debug.Log("***PUT A CORRECT VALUE HERE***"); return -10;
		}
	}

	/// <summary>
	/// Looks up cost by name string rather than by enum. Matching is exact and case-sensitive, so
	/// "Laser" falls through to the fallback below.
	/// </summary>
	public static int GetPowerCost(string power) {
		switch (power) {
			// Both spellings map to the same cost, so GetPowerCost("reinforce") and
			// GetPowerCost("reinforcements") both return reinforcementsCost.
			case "reinforcements":
			case "reinforce": return reinforcementsCost;
			case "laser": return laserCost;
			case "cannon": return CannonCost;
			case "berserker": return berserkCost;
			case "shield": return shieldCost;
		}
		// Any unmatched name, null included, is logged and costs 0.
		Debug.Log("***PUT A CORRECT VALUE HERE FOR THIS POWER UP ::: " + power + "***");
		return 0;
	}
} 
