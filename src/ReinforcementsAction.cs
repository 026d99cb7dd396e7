/*
 * Scores and delivers reinforcements for an AI team. evaluateDefense keeps the referred base in
 * selected, while evaluateAttack finds the team's nearest base and keeps it in targetBase. Both
 * score reinforcement amount times the inventory's reinforce-unit level. Each execute method
 * spawns three powerup units of ReinforcementsAmount at its base, then spends a use, zeroes the
 * score and notifies the player and other AI.
 */
using UnityEngine;

/// <summary>
/// Behavior class for ReinforcementPower
/// </summary>
public class ReinforcementsAction : PowerAction 
{
    /// <summary>
    /// Written by evaluateAttack and read by executeAttack; the defense pair uses selected instead.
    /// </summary>
    Base targetBase;

    public ReinforcementsAction()
    {
        power = "reinforcements";
    }

    public override void evaluateDefense(HelpMessage m, string team)
    {
        // The owner is not checked, so executeDefense spawns units for whichever team owns
        // selected.
        if (NumUses > 0 && m.referredBase.baseLevel > 0 
            && m.referredBase.currentBaseState == Base.State.OnTeam)
        {
            selected = m.referredBase;
            // For example, amount 5 at reinforce level 2 scores 10.
            score = PowersValues.ReinforcementsAmount * PowerupInventory.Instance.levelOfReinforceUnits;
        }
    }

    public override void evaluateAttack(HelpMessage m, string team)
    {
        // baseLevel is not checked, and selected is left unchanged.
        if (NumUses > 0 
            && m.referredBase.currentBaseState == Base.State.OnTeam)
        {
            score = PowersValues.ReinforcementsAmount * PowerupInventory.Instance.levelOfReinforceUnits;
            targetBase = EnemyAIControl.Instance.FindNearestFriendlyBase(m.referredBase.transform.position, team);
            // With no friendly base to bring them to, reinforcements score nothing.
            if (!targetBase)
                score = 0;
        }
    }

    /// <summary>
    /// Runs only after an evaluation that found a friendly base (targetBase) and scored.
    /// </summary>
    public override void executeAttack(string team = "none")
    {
        PowerUpMessage pm = new PowerUpMessage();
        pm.referredBase = targetBase;
        pm.team = targetBase.Team;
        pm.powerUp = power;
        pm.nearestBase = EnemyAIControl.Instance.FindNearestFriendlyBase(targetBase.transform.position, "");

        // On a team mismatch only a log line is written: no units spawn, no use is spent and the
        // score is kept.
        if (team != targetBase.Team)
        {
            Debug.Log(team + " tried to deploy reinforcements directly on a base it doesn't own (" + targetBase.name + ")");
        }
        else
        {
            // Three calls each pass ReinforcementsAmount, so an amount of 5 sends three groups of
            // 5 while the score counts it once.
            GameController.Instance.CreatePowerupUnit(targetBase.Team, targetBase.transform.position,PowersValues.ReinforcementsAmount);
            GameController.Instance.CreatePowerupUnit(targetBase.Team, targetBase.transform.position,PowersValues.ReinforcementsAmount);
            GameController.Instance.CreatePowerupUnit(targetBase.Team, targetBase.transform.position,PowersValues.ReinforcementsAmount);
            NumUses--;
            score = 0;

            GameController.Instance.SendPlayerMessage(
                LocalizationManager.instance.languages[
                    LocalizationManager.instance.currentLanguage][targetBase.Team] +
                LocalizationManager.instance.languages[
                    LocalizationManager.instance.currentLanguage]["AI_used_reinforcements"],
                targetBase.Team);

            EnemyAIControl.Instance.broadcastAIMessage(pm);
        }
    }

    public override void executeDefense(string team = "none")
    {
        PowerUpMessage pm = new PowerUpMessage();
        pm.referredBase = selected;
        pm.powerUp = power;
        pm.team = selected.Team;
        pm.nearestBase = EnemyAIControl.Instance.FindNearestFriendlyBase(selected.transform.position, "");

        // Same three spawns as executeAttack, but with no team check.
        GameController.Instance.CreatePowerupUnit(selected.Team, selected.transform.position,PowersValues.ReinforcementsAmount);
        GameController.Instance.CreatePowerupUnit(selected.Team, selected.transform.position,PowersValues.ReinforcementsAmount);
        GameController.Instance.CreatePowerupUnit(selected.Team, selected.transform.position,PowersValues.ReinforcementsAmount);
        NumUses--;
        score = 0;
        GameController.Instance.SendPlayerMessage(
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage][selected.Team] +
            LocalizationManager.instance.languages[
                LocalizationManager.instance.currentLanguage]["AI_used_reinforcements"],
            selected.Team);

        EnemyAIControl.Instance.broadcastAIMessage(pm);
    }
}
