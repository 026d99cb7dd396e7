/*
 * Scores and carries out the berserker power for an AI team, either on one of its own bases or
 * against an enemy base. The evaluate methods check NumUses and the base's state, then keep the
 * chosen base in selected. For attack they also keep the team's nearest base in targetBase. They
 * score unit count times damage. The execute methods then switch a base's production to Berserk,
 * spawn the units and restore Normal production. They spend a use, zero the score, notify the
 * player and broadcast a PowerUpMessage, so each execute relies on the matching evaluate having
 * run first.
 */
using UnityEngine;

/// <summary>
/// Behaviour class for Berserker power. 
/// We'll use it to set production for some production zeroin the target base turn units directly hostile.
/// </summary>
public class BerserkerAction : PowerAction
{
    /// <summary>
    /// Set by evaluateAttack to the attacking team's nearest base. executeAttack acts on this base,
    /// not on selected, and does nothing while it is null.
    /// </summary>
    Base targetBase;    //used to remeber of our evaluation phase

    public BerserkerAction()
    {
        power = "berserker";
    }

    //use it to defend a given base
    public override void evaluateDefense(HelpMessage m, string team)
    {
        // A base qualifies only with level above zero, state OnTeam and the asking team as owner;
        // any other base drops the score to int.MinValue.
        if (NumUses > 0 && m.referredBase.baseLevel > 0 && m.referredBase.currentBaseState == Base.State.OnTeam
            && m.referredBase.Team == team)
        {
            selected = m.referredBase;

            int numOfUnits = PowersValues.BerserkUnitsAmount;
            int damage = (int)PowersValues.BerserkDamageToUnits;
            // Damage is cast to int before the multiply, so 2.9 counts as 2. For example, 5 units
            // at 10 damage score 50.
            score = numOfUnits * damage;
        }
        else
        {
            score = int.MinValue;
        }
    }

    //use it to attack an enemy base
    public override void evaluateAttack(HelpMessage m, string team)
    {
        // Unlike defense, baseLevel is not checked, and the base must belong to a different team.
        if (NumUses > 0 && m.referredBase.currentBaseState == Base.State.OnTeam
            && m.referredBase.Team != team)
        {
            selected = m.referredBase;

            int numOfUnits = PowersValues.BerserkUnitsAmount;
            int damage = 0;
            //If target base has shield, berserker units will damage a little to the owner but a lot to shield.
            //Just damage a lot to the base if there's no shield.
            if (m.referredBase.IsUsingShield)
            {
                damage = (int)PowersValues.BerserkDamageToShield;                
            }
            else
            {
                damage = (int)PowersValues.BerserkDamageToBase;
            }
            // For example, with 5 units against a shielded base, a shield damage of 30 scores 150
            // whatever the base damage is.
            score = numOfUnits * damage;
            targetBase = EnemyAIControl.Instance.FindNearestFriendlyBase(selected.gameObject.transform.position, team);
            // A null or destroyed Unity object tests false here, so an attack with no friendly
            // base to launch from scores 0 rather than int.MinValue.
            if (!targetBase)
                score = 0;
        }
        else
        {
            score = int.MinValue;
        }
    }

    //action to defend targetBase
    public override void executeDefense(string team = "none")
    {
        // When the evaluated base no longer belongs to the calling team, nothing happens and no
        // use is spent.
        if (selected.Team == team)
        {
            PowerUpMessage pm = new PowerUpMessage();
            pm.referredBase = selected;
            pm.team = selected.Team;
            pm.powerUp = power;
            pm.nearestBase = EnemyAIControl.Instance.FindNearestFriendlyBase(selected.transform.position, "");

            // Production is stopped before each mode change and restarted after it, both when
            // entering Berserk and when returning to Normal.
            selected.StopProductionRoutine();
            selected.productionMode = Base.ProductionMode.Berserk;
            selected.StartProductionRoutine();
            for (int i = 0; i < PowersValues.BerserkUnitsAmount; i++)
            {
                GameController.Instance.CreateUnit(selected, selected.gameObject.transform.position, 1);
            }
            selected.StopProductionRoutine();
            selected.productionMode = Base.ProductionMode.Normal;
            selected.StartProductionRoutine();

            // The use is spent and the score cleared only on this branch, after the units exist.
            NumUses--;
            score = 0;

            // The text is the localized team name followed by the localized berserker phrase, both
            // looked up in the current language's table.
            GameController.Instance.SendPlayerMessage(
                LocalizationManager.instance.languages[
                    LocalizationManager.instance.currentLanguage][selected.Team] +
                LocalizationManager.instance.languages[
                    LocalizationManager.instance.currentLanguage]["AI_used_berserker"],
                selected.Team);

            EnemyAIControl.Instance.broadcastAIMessage(pm);
        }
    }

    //action to attack the enemy targetBase
    public override void executeAttack(string team = "none")
    {
        // Units spawn at targetBase, the attacker's own nearest base, not at the enemy base stored
        // in selected.
        if (targetBase != null && targetBase.Team == team)
        {
            PowerUpMessage pm = new PowerUpMessage();
            pm.referredBase = targetBase;
            pm.team = targetBase.Team;
            pm.powerUp = power;
            pm.nearestBase = EnemyAIControl.Instance.FindNearestFriendlyBase(targetBase.transform.position, "");

            targetBase.StopProductionRoutine();
            targetBase.productionMode = Base.ProductionMode.Berserk;
            targetBase.StartProductionRoutine();
            for (int i = 0; i < PowersValues.BerserkUnitsAmount; i++)
            {
                GameController.Instance.CreateUnit(targetBase, targetBase.gameObject.transform.position, 1);
            }
            targetBase.StopProductionRoutine();
            targetBase.productionMode = Base.ProductionMode.Normal;
            targetBase.StartProductionRoutine();

            NumUses--;
            score = 0;

            GameController.Instance.SendPlayerMessage(
                LocalizationManager.instance.languages[
                    LocalizationManager.instance.currentLanguage][targetBase.Team] +
                LocalizationManager.instance.languages[
                    LocalizationManager.instance.currentLanguage]["AI_used_berserker"],
                targetBase.Team);

            EnemyAIControl.Instance.broadcastAIMessage(pm);
        }
    }

}
