/*
 * Scores and fires the cannon power for an AI team. Both evaluate methods keep the referred base
 * in selected and score ammo supply times the per-level damage, unless a defense is present. Both
 * execute paths go through executeAttack. It starts the cannon on selected, or on the team's
 * nearest base when the team doesn't own selected, then spends a use and notifies the player and
 * other AI.
 */
using UnityEngine;

/// <summary>
/// Behaviour class for Cannon power.
/// </summary>
public class CannonAction : PowerAction
{
    public CannonAction()
    {
		power = "cannon";
    }

    public override void evaluateDefense(HelpMessage m, string team)
    {
        if (NumUses > 0 && m.referredBase.baseLevel > 0 && m.referredBase.currentBaseState == Base.State.OnTeam
            && m.referredBase.Team == team)
        {
            selected = m.referredBase;

            int available = PowersValues.CannonAmmoSupply;
            // baseLevel is 1-based, so level 1 reads index 0, and the baseLevel > 0 check keeps
            // the index from going negative. For example, supply 3 with damage 20 scores 60.
            int dps = (int)PowersValues.CannonDamageByLevel[selected.baseLevel - 1];

            // Any defense other than None on the own base scores the cannon at int.MinValue.
            bool doNotUseDueToDefense = (selected.defenseType != Base.DefenseType.None);

            score = doNotUseDueToDefense ? int.MinValue : available * dps;
        }
    }

    /// <summary>
    /// The cannon defends from the selected own base, as executeAttack starts it there.
    /// </summary>
    public override void executeDefense(string team = "none")
    {
        executeAttack(team);
    }

    public override void evaluateAttack(HelpMessage m, string team)
    {
        // Ownership is not checked here. Damage comes from the referred base's level, while the
        // defense test uses the team's nearest base.
        if (NumUses > 0 && m.referredBase.baseLevel > 0
            && m.referredBase.currentBaseState == Base.State.OnTeam)
        {
            selected = m.referredBase;
            Base nearest = EnemyAIControl.Instance.FindNearestFriendlyBase(m.referredBase.gameObject.transform.position, team);
            if (nearest != null)
            {
                int available = PowersValues.CannonAmmoSupply;
                int dps = (int)PowersValues.CannonDamageByLevel[selected.baseLevel - 1];

                bool doNotUseDueToDefense = (nearest.defenseType != Base.DefenseType.None);

                score = doNotUseDueToDefense ? int.MinValue : available * dps;
            }
        }
    }

    public override void executeAttack(string team = "none")
    {
        PowerUpMessage pm = new PowerUpMessage();
        pm.referredBase = selected;
        pm.team = selected.Team;
        pm.powerUp = power;
        pm.nearestBase = EnemyAIControl.Instance.FindNearestFriendlyBase(selected.transform.position, team);

        // A base the team doesn't own is swapped for the team's nearest base, while
        // pm.referredBase still names the original one.
        if(selected.Team != team)
        {
            Debug.Log(team + " tried to deploy cannon on a base it doesn't own (" + selected.Team + ")");
            selected = pm.nearestBase;
        }

        selected.StartCannon();
        NumUses--;
        score = 0;

        GameController.Instance.SendPlayerMessage(
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage][selected.Team] +
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage]["AI_used_cannon"],
            selected.Team);

        EnemyAIControl.Instance.broadcastAIMessage(pm);
    }

    public override void reset()
    {
        // Returns to the state before any evaluation, with no score and no chosen base.
        score = 0;
        selected = null;
    }
}
