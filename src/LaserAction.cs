/*
 * Scores and fires the laser power on an AI team's own base. evaluateDefense keeps the qualifying
 * base in selected and scores ammo supply times the damage for its level. executeDefense starts
 * the laser there, spends a use and notifies the player and other AI.
 */
using UnityEngine;

/// <summary>
/// Behavior class for LaserPower.
/// </summary>
public class LaserAction : PowerAction 
{
    public LaserAction() 
	{
        power = "laser";
    }

    public override void evaluateDefense(HelpMessage m, string team)
    {
        if (NumUses > 0 && m.referredBase.baseLevel > 0 && m.referredBase.currentBaseState == Base.State.OnTeam
            && m.referredBase.Team == team)
        {
            selected = m.referredBase;

            int available = PowersValues.LaserAmmoSupply;
            // The index is level minus one, so level 2 reads entry 1. For example, supply 4 with
            // damage 15 scores 60.
            int damage = (int)PowersValues.LaserDamageByLevel[m.referredBase.baseLevel - 1];

            // Any defense already on the base drops the score to int.MinValue.
            bool doNotUseDueToDefense = (selected.defenseType != Base.DefenseType.None);

            score = doNotUseDueToDefense ? int.MinValue : available * damage;
        }
    }

    public override void executeDefense(string team = "none")
    {
        PowerUpMessage pm = new PowerUpMessage();
        pm.referredBase = selected;
        pm.team = selected.Team;
        pm.powerUp = power;
        pm.nearestBase = EnemyAIControl.Instance.FindNearestFriendlyBase(selected.transform.position, "");

        selected.StartLaser();
        NumUses--;
        score = 0;

        GameController.Instance.SendPlayerMessage(
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage][selected.Team] +
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage]["AI_used_laser"],
            selected.Team);

        EnemyAIControl.Instance.broadcastAIMessage(pm);
    }
}
