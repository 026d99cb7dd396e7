/*
 * Scores and carries out the defender power on one of the AI team's own bases. evaluateDefense
 * keeps the qualifying base in selected, scored as production amount times defender damage.
 * executeDefense switches that base to Defender production and spawns the units. It then returns
 * the base to Normal, spends a use and notifies the player and other AI.
 */
using UnityEngine;

/// <summary>
/// Behavior class for Defender.
/// </summary>
public class DefenderAction : PowerAction 
{
    public DefenderAction()
    {
        power = "defender";
    }

    public override void evaluateDefense(HelpMessage m, string team)
    {
        if (NumUses > 0 && m.referredBase.baseLevel > 0 && m.referredBase.currentBaseState == Base.State.OnTeam
            && m.referredBase.Team == team)
        {
            selected = m.referredBase;
            // Both values are read from GameController and cast to int. For example, 4 units at 5
            // damage score 20.
            int numOfDefenderUnits = (int)GameController.Instance.defenderProductionAmt;
            int defenceDamage = (int)GameController.Instance.defenderDamage;
            score = numOfDefenderUnits * defenceDamage;
        }
    }

    public override void executeDefense(string team = "none")
    {
        PowerUpMessage pm = new PowerUpMessage();
        pm.referredBase = selected;
        pm.team = selected.Team;
        pm.powerUp = power;
        pm.nearestBase = EnemyAIControl.Instance.FindNearestFriendlyBase(selected.transform.position, "");

        // Stopping before each mode change and restarting after it mirrors the Berserk sequence.
        selected.StopProductionRoutine();
        selected.productionMode = Base.ProductionMode.Defender;
        selected.StartProductionRoutine();
        for (int i = 0; i < GameController.Instance.defenderProductionAmt; i++)
        {
            // Each unit receives defenderDamage as its third argument, where the berserker units
            // receive 1.
            GameController.Instance.CreateUnit(selected, selected.gameObject.transform.position, (int)GameController.Instance.defenderDamage);
        }

        selected.StopProductionRoutine();
        selected.productionMode = Base.ProductionMode.Normal;
        selected.StartProductionRoutine();

        // There is no team check; the method acts on whatever evaluateDefense left in selected.
        NumUses--;
        score = 0;

        GameController.Instance.SendPlayerMessage(
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage][selected.Team] +
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage]["AI_used_defender"],
            selected.Team);

        EnemyAIControl.Instance.broadcastAIMessage(pm);
    }
}
