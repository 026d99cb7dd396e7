// The AI opponents (issue 4): an AI team left alone takes the neutral bases and then goes for the player, and uses
// the power its level gives it; then the rules under them: the weakest target with a team's error rate, pending
// attacks, help for a base under attack, the powers acting for the calling team, and attacks backed with a power.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class AITests {
	static EnemyAIControl AI { get { return EnemyAIControl.Instance; } }

	/// <summary>A later launch with Levels 3 and 4 open, that opens this level.</summary>
	static string OpenLevel(string level) { return Play.OpenLevel(level, ("Level 3", 1), ("Level 4", 1)); }

	/// <summary>Runs half seconds until the test holds (at most the given seconds); true if it did.</summary>
	static bool WaitFor(float seconds, System.Func<bool> test) {
		for (float t = 0; t < seconds && !test(); t += .5f) Play.Commands("wait 0.5");
		return test();
	}

	[Fact]
	public void AnAITeamTakesTheNeutralBasesThenGoesForThePlayer() {
		string shown = OpenLevel("Level 3");
		Assert.Contains("base Unaligned at (0, 3)", shown);
		Base red = BaseAt(6, 0), blue = BaseAt(-6, 0);
		Assert.True(WaitFor(20, () => Game.allCurrentUnits.Any(u => u.Team == "Red" && u.baseTarget != null && u.baseTarget.Team == "Unaligned")));
		Assert.True(WaitFor(30, () => Play.Commands("show").Contains("base Red at (0, 3)") && Play.Commands("show").Contains("base Red at (0, -3)")));
		Assert.True(WaitFor(40, () => Game.allCurrentUnits.Any(u => u.Team == "Red" && u.baseTarget == blue)));
		Assert.Equal("Red", red.Team);
	}

	[Fact]
	public void AnAITeamUsesThePowerItsLevelGivesItAndSaysSo() {
		OpenLevel("Level 4");
		XMLParser.Results level = XMLParser.LoadDoc("Level 4");
		var given = (from team in new[] { "Red", "Green", "Orange" }
			from power in new[] { "Laser", "Cannon", "Berserker", "Reinforcements" }
			where level.GetIntData("Level/LevelData/" + team + power) > 0 select (team, power)).First();
		string expected = LocalizationManager.Local(given.team) + LocalizationManager.Local("AI_used_" + given.power.ToLower());
		// The player's attack on that team's base gives it a use for the power, in defence if not before in an attack.
		Base attacked = Game.normalBases.First(b => b.Team == given.team);
		Play.Commands("wait 4");
		Vector3 start = attacked.transform.position + (BaseAt(-6, -3).transform.position - attacked.transform.position).normalized * 5;
		Game.UnitsSelected(new[] { NewUnit(BaseAt(-6, -3), 20, start.x, start.y) }.ToList());
		Game.BaseSelected(attacked);
		Assert.True(WaitFor(15, () => Play.Commands("show").Contains("label Message: " + expected)), expected);
	}

	[Fact]
	public void WithItsErrorRateATeamMostlyPicksTheCheapestTargetAndSometimesTheWorstOneWithNoThreat() {
		OpenLevel("Level 4");
		Base green = BaseAt(6, -3), red = BaseAt(6, 3), neutral = BaseAt(0, 0);
		// Green (20% errors) can afford both targets next to it: the neutral base (10 to take) and Red, strong here.
		NewUnit(green, 50, 0, -20);
		neutral.maxLevel = 3;
		green.myUnitCount = 0;
		red.myUnitCount = 12;
		var picks = Enumerable.Range(0, 200).Select(i => AI.weakestTarget("Green")).ToList();
		// A neutral base's max level makes it cheaper, by the error rate's share, not 19 times dearer.
		Assert.All(picks.Where(m => m.threatLevel != 0), m => { Assert.Same(neutral, m.referredBase); Assert.Equal(10, m.threatLevel); });
		Assert.Contains(picks, m => m.threatLevel == 0 && m.referredBase == red);
		Assert.InRange(picks.Count(m => m.threatLevel == 0), 15, 80);
	}

	[Fact]
	public void AnAttackedBaseStaysPendingUntilTakenAndTheNextTickGoesForAnotherTarget() {
		OpenLevel("Level 3");
		Base red = BaseAt(6, 0), north = BaseAt(0, 3), south = BaseAt(0, -3);
		AIPlayer player = AI.getAIPlayer("Red");
		for (int i = 0; i < 30; i++) NewUnit(red, 1, 6, -1.5f);
		player.tick();
		Base first = Game.allCurrentUnits.First(u => u.Team == "Red" && u.baseTarget != null).baseTarget;
		Base second = first == north ? south : north;
		Assert.True(player.basePendingOfAttack(first));
		Assert.Equal(11, Game.allCurrentUnits.Where(u => u.baseTarget == first).Sum(u => u.Level));
		// The pending base ranks behind the other one, not first through an overflow.
		Assert.Same(second, AI.weakestTarget("Red").referredBase);
		player.tick();
		Assert.True(player.basePendingOfAttack(second));
		Assert.Equal(11, Game.allCurrentUnits.Where(u => u.baseTarget == second).Sum(u => u.Level));
		int sent = Game.allCurrentUnits.Count(u => u.baseTarget != null);
		player.tick();
		Assert.Equal(sent, Game.allCurrentUnits.Count(u => u.baseTarget != null));
		// Taken, the base is no longer pending.
		Assert.True(WaitFor(8, () => first.Team == "Red" && first.BaseState == Base.State.OnTeam));
		Assert.False(player.basePendingOfAttack(first));
	}

	[Fact]
	public void ABaseOutnumberedByAttackersGetsHelpFromItsNeighbourUntilItsDefenceEnds() {
		OpenLevel("Level 3");
		Base red = BaseAt(6, 0), north = BaseAt(0, 3);
		AIPlayer player = AI.getAIPlayer("Red");
		NewUnit(red, 10, 1, 3).CaptureBase(north);
		Assert.True(WaitFor(1, () => north.Team == "Red" && north.BaseState == Base.State.OnTeam));
		// Before the AI's first tick: idle units at Red's first base, and an attacker inside the new base's zone.
		for (int i = 0; i < 30; i++) NewUnit(red, 1, 6, -1.5f);
		NewUnit(BaseAt(-6, 0), 8, -2, 3).CaptureBase(north);
		Play.Commands("wait 0.2");
		Assert.False(player.basePendingOfDefense(north));
		player.tick();
		Assert.True(player.basePendingOfDefense(north));
		// Red's other base, within the level's neighbour distance, sends idle units to it.
		Assert.Equal(8, Game.allCurrentUnits.Where(u => u.Team == "Red" && u.currentState == BasicUnit.State.Moving && u.baseTarget == null).Sum(u => u.Level));
		player.updateReports(player.pendingTime);
		Assert.False(player.basePendingOfDefense(north));
	}

	[Fact]
	public void ThePowersActForTheCallingTeam() {
		OpenLevel("Level 3");
		Base red = BaseAt(6, 0), blue = BaseAt(-6, 0);
		// Berserkers backing an attack on the player come out of Red's base nearest to it, and go for it.
		var berserker = new BerserkerAction { NumUses = 1 };
		berserker.evaluateAttack(new HelpMessage { referredBase = blue }, "Red");
		Assert.Equal(PowersValues.BerserkUnitsAmount * (int)PowersValues.BerserkDamageToBase, berserker.score);
		berserker.executeAttack("Red");
		Assert.Equal(0, berserker.NumUses);
		Assert.Equal(PowersValues.BerserkUnitsAmount, Game.allCurrentUnits.Count(u => u.Team == "Red" && u.power == BasicUnit.Power.Berserk));
		Assert.Contains("label Message: Red sent berserkers", Play.Commands("show"));
		Assert.True(WaitFor(6, () => Game.allCurrentUnits.Where(u => u.power == BasicUnit.Power.Berserk).All(u => u.baseTarget == blue)));
		// The cannon is weighed for a base's defence as the laser is, and started there.
		var cannon = new CannonAction { NumUses = 1 };
		cannon.evaluateDefense(new HelpMessage { referredBase = red }, "Red");
		Assert.Equal(PowersValues.CannonAmmoSupply * (int)PowersValues.CannonDamageByLevel[red.baseLevel - 1], cannon.score);
		cannon.executeDefense("Red");
		Assert.Equal(Base.DefenseType.Cannon, red.defenseType);
		Assert.Equal(0, cannon.NumUses);
		// Reinforcements need a base of the team to come to: a team with none does not weigh them.
		var reinforcements = new ReinforcementsAction { NumUses = 1 };
		reinforcements.evaluateAttack(new HelpMessage { referredBase = blue }, "Green");
		Assert.Equal(0, reinforcements.score);
	}

	[Fact]
	public void AnAttackTheAIReportsIsBackedOnItsNextTickWithItsBestPower() {
		OpenLevel("Level 3");
		Base red = BaseAt(6, 0), blue = BaseAt(-6, 0);
		AIPlayer player = AI.getAIPlayer("Red");
		AI.redCannon = 1;
		AI.redReinforcements = 1;
		player.init();
		AI.SendUnitsToCapture(red, blue, 1);
		Assert.Equal(Base.DefenseType.None, red.defenseType);
		player.tick();
		// The cannon (ammo times damage) outscores the reinforcements and fires from Red's own base.
		Assert.Equal(Base.DefenseType.Cannon, red.defenseType);
		Assert.Contains("label Message: Red used a cannon", Play.Commands("show"));
	}
}
