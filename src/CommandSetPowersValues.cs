/*
 * Public setters that overwrite the static tuning values inherited from PowersValues, one method
 * for the energy bar and one per power. Each power setter also writes the cost into the quantity
 * label of the matching child under UIAdvancedButton.Instance.powersOb. So these setters must run
 * after that UI exists, with its children named exactly as looked up.
 */
using UnityEngine;

public class CommandSetPowersValues : PowersValues
{
    static public void SetEnergyBarValues(int levelStartEnergyLevel, float timeToRecoverEnergyCel)
    {
        LevelStartEnergyLevel = levelStartEnergyLevel;
        TimeToRecoverEnergyCel = timeToRecoverEnergyCel;
    }

    static public void SetPowerUpReinforcementsValues(int reinforcementsAmount, float cooldownTime, int cost)
    {
        ReinforcementsAmount = reinforcementsAmount;
        ReinforcementsCooldownTime = cooldownTime;
        ReinforcementsCost = cost;
        
        // FindChild matches the child name exactly, including case: "reinforcements" is lowercase
        // here, while "Shield" and the others below are capitalised.
        UIAdvancedButton.Instance.powersOb.transform.FindChild("reinforcements").GetComponent<DragAndDropPowerup>().powerupQuantity.text = cost.ToString();
    }

    static public void SetPowerUpShieldValues(int shieldHealth, float cooldownTime, int cost)
    {
        ShieldHealth = shieldHealth;
        ShieldCooldownTime = cooldownTime;
        ShieldCost = cost;

        UIAdvancedButton.Instance.powersOb.transform.FindChild("Shield").GetComponent<DragAndDropPowerup>().powerupQuantity.text = cost.ToString();
    }

    static public void SetPowerUpBerserkValues(int unitsAmount, int cost, float cooldownTime, float damageToUnits, float damageToBase, float damageToShield)
    {
        BerserkUnitsAmount = unitsAmount;
        BerserkCost = cost;
        BerserkCooldown = cooldownTime;
        BerserkDamageToUnits = damageToUnits;
        BerserkDamageToBase = damageToBase;
        BerserkDamageToShield = damageToShield;

        UIAdvancedButton.Instance.powersOb.transform.FindChild("Berserker").GetComponent<DragAndDropPowerup>().powerupQuantity.text = cost.ToString();
    }

    static public void SetPowerUpLaserValues(int laserAmmoSupply, int laserCost, float laserCooldown, float laserDamageLvl1, float laserDamageLvl2, float laserDamageLvl3, float laserStunDuration)
    {
        LaserAmmoSupply = laserAmmoSupply;
        LaserCost = laserCost;
        LaserCooldown = laserCooldown;
        // Stored as a three-entry array indexed by base level minus one. CannonBullet reads it
        // with cameFromBase.baseLevel - 1, so only levels 1 to 3 map to an entry.
        LaserDamageByLevel = new float[] { laserDamageLvl1, laserDamageLvl2, laserDamageLvl3 };
        LaserStunDuration = laserStunDuration;

        UIAdvancedButton.Instance.powersOb.transform.FindChild("Laser").GetComponent<DragAndDropPowerup>().powerupQuantity.text = laserCost.ToString();
    }
    static public void SetPowerUpCannonValues(int cannonAmmoSupply, int cannonCost, float cannonCooldown, float cannonDamageLvl1, float cannonDamageLvl2, float cannonDamageLvl3, float cannonStunDuration)
    {
        CannonAmmoSupply = cannonAmmoSupply;
        CannonCost = cannonCost;
        CannonCooldown = cannonCooldown;
        // Uses the same level indexing as the laser table; CannonBullet reads it by the struck
        // base's level when sizing cannon damage.
        CannonDamageByLevel = new float[] { cannonDamageLvl1, cannonDamageLvl2, cannonDamageLvl3 };
        CannonStunDuration = cannonStunDuration;

        UIAdvancedButton.Instance.powersOb.transform.FindChild("Cannon").GetComponent<DragAndDropPowerup>().powerupQuantity.text = cannonCost.ToString();
    }
}
