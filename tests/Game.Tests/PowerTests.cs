// The powers (issue 6): a tray power paid from the filling energy bar with its cooldown, a power unlocked by a won
// level put into a loadout slot that a restart keeps, the tutorials of the first loadout and the first reinforcements,
// the info window and the inventory tab, press-and-hold reinforcements, cannon, laser and shield; then the rules under
// them: one branch per power and the generic deployment, both names of reinforcements.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PowerTests {
	/// <summary>A later launch at the level select with Levels 1 to 4 beaten and the given loadout slots (the powers'
	/// places: 0 reinforcements, 1 shield, 2 berserker, 3 laser, 4 cannon), then the level opened with two taps.</summary>
	static string Open(string level, params (string, int)[] slots) {
		LevelSelect(slots.Concat(new[] { ("Level 1", 2), ("Level 2", 2), ("Level 3", 2), ("Level 4", 2) }).ToArray());
		return Play.Commands("click " + level, "click " + level, "wait 0.5", "show");
	}

	static Base Blue { get { return Game.normalBases.First(b => b.Team == "Blue"); } }

	static int BlueUnits { get { return Game.allCurrentUnits.Count(u => u.Team == "Blue"); } }

	[Fact]
	public void ATrayPowerIsPaidFromTheFillingEnergyBarAndThenCoolsDown() {
		string shown = Open("Level 3", ("SavedSlot0", 0), ("SavedSlot1", 3), ("ForcedPurchaseCompleted", 1));
		Assert.Contains("label Tray Slot 1 Name: Reinforce", shown);
		Assert.Contains("label Energy: 3", shown);
		int units = BlueUnits;
		shown = Play.Commands("dragobj Tray Slot 1 -6 0", "show");
		Assert.InRange(BlueUnits - units, PowersValues.ReinforcementsAmount, PowersValues.ReinforcementsAmount + 1);
		Assert.Contains("label Energy: 2", shown);
		Assert.Contains("label Tray Slot 1 Cooling: cooling down", shown);
		units = BlueUnits;
		Assert.Contains("label Energy: 2", Play.Commands("dragobj Tray Slot 1 -6 0", "show"));   // cooling down: nothing
		Assert.InRange(BlueUnits - units, 0, 1);

		// The laser costs 3: a tap shows its cost, a drag does nothing.
		Assert.Contains("label Energy Cost: 3", Play.Commands("click Tray Slot 2", "show"));
		Assert.Contains("label Energy: 2", Play.Commands("dragobj Tray Slot 2 -6 0", "show"));
		Assert.Equal(Base.DefenseType.None, Blue.defenseType);
		shown = Play.Commands("wait 10", "show");
		Assert.Contains("label Energy: 3", shown);
		Assert.Contains("label Tray Slot 1 Cooling", shown);
		Assert.DoesNotContain("label Tray Slot 1 Cooling", Play.Commands("wait 10", "show"));
		Play.Commands("dragobj Tray Slot 2 -6 0");
		Assert.Equal(Base.DefenseType.Laser, Blue.defenseType);
	}

	[Fact]
	public void APowerAWonLevelUnlocksGoesIntoASlotThatARestartKeeps() {
		LevelSelect(("Level 1", 2));
		string shown = Play.Commands("click Level 2", "show");
		Assert.Contains("label reinforcements Prereq: Unlocks at Level 1", shown);
		Assert.Contains("label Play To Unlock: Win levels to unlock powers", shown);
		Play.Commands("dragobj reinforcements to ItemSlot_1", "click Level 2", "wait 0.5");
		Assert.Equal(DragAndDropPowerup.PowerupEnum.none, PowerupInventory.Instance.itemSlot2[0].GetComponent<DragAndDropPowerup>().powerupEnum);
		foreach (Base b in Game.normalBases) b.SetTeam("Blue");
		shown = Play.Commands("wait 2", "show");
		Assert.Contains("label Reinforcements Unlocked: New power: Reinforcements", shown);
		Assert.Contains("label Shield Unlocked: New power: Shield", shown);
		shown = Play.Commands("click Main Menu", "click Level 2", "dragobj reinforcements to ItemSlot_1", "dragobj Shield to ItemSlot_3", "show");
		Assert.DoesNotContain("Play To Unlock", shown);
		Assert.Contains("label ItemSlot_1 Name: Reinforce", shown);
		Assert.Contains("label ItemSlot_3 Name: Shield", shown);
		// A power dragged from one slot onto another moves there; an empty slot dropped on one brings nothing.
		shown = Play.Commands("dragobj ItemSlot_1 to ItemSlot_2", "dragobj ItemSlot_1 to ItemSlot_3", "show");
		Assert.DoesNotContain("label ItemSlot_1 Name", shown);
		shown = Play.Commands("click Level 2", "wait 0.5", "show");
		Assert.Contains("label Tray Slot 3 Name: Shield", shown);
		Assert.DoesNotContain("Unlocked: New power", shown);

		Relaunch();
		shown = Play.Commands("click Level 2", "show");
		Assert.Contains("label reinforcements Name: Reinforce", shown);
		Assert.Contains("label ItemSlot_2 Name: Reinforce", shown);
		Assert.Contains("label ItemSlot_3 Name: Shield", shown);
	}

	[Fact]
	public void TheTutorialsGuideTheFirstLoadoutAndTheFirstReinforcements() {
		LevelSelect(("Level 1", 2), ("Level 2", 2), ("Level 3", 1));
		string shown = Play.Commands("click Level 3", "show");
		Assert.Contains("label Change Powers Intro", shown);
		Assert.Contains("cannot click Level Info", Play.Commands("click Level Info"));   // held until Done
		Play.Commands("click Change Powers Button", "dragobj reinforcements to ItemSlot_2", "click Change Powers Done");
		Assert.Equal(1, PlayerPrefs.GetInt("ChangePowersFTUE"));
		shown = Play.Commands("click Level Info", "wait 0.5", "show");
		Assert.Contains("label Tutorial Text: Drag the reinforcements from the tray onto your base.", shown);
		Assert.DoesNotContain("Drag the reinforcements", Play.Commands("dragobj Tray Slot 2 -6 0", "show"));
		Assert.True(PlayerPrefs.HasKey("ForcedPurchaseCompleted"));
	}

	[Fact]
	public void TheInfoWindowTheInventoryTabAndHeldReinforcements() {
		LevelSelect(("Level 1", 2), ("Level 2", 2), ("Level 3", 2), ("ForcedPurchaseCompleted", 1));
		string shown = Play.Commands("click Level 3", "click Laser Info", "show");
		Assert.Contains("label Power Info Name: Laser", shown);
		Assert.Contains("label Power Info Description: " + LocalizationManager.Local("laser_description"), shown);
		Assert.DoesNotContain("label Laser Cost", shown);
		Assert.Contains("label Laser Cost", Play.Commands("click Power Info Close", "show"));
		shown = Play.Commands("click Inventory Tab", "wait 0.2", "show");
		Assert.Contains("label Inventory Tab Label: Done <", shown);
		Assert.Contains("label Arrow Up", shown);
		Assert.DoesNotContain("label Arrow Down", shown);
		Assert.Contains("label Arrow Down", Play.Commands("click Inventory Tab", "wait 0.2", "show"));

		Play.Commands("click Level 3", "wait 0.5");
		int units = BlueUnits;
		Play.Commands("hold Hold Reinforce 1");
		Assert.InRange(BlueUnits - units, 6, 10);
	}

	[Fact]
	public void CannonAndLaserShootEnemiesInRangeUntilTheirAmmoIsGoneAndAShieldTakesTheHits() {
		Open("Level 3", ("SavedSlot0", 4), ("SavedSlot1", 3), ("SavedSlot2", 1), ("ForcedPurchaseCompleted", 1));
		EnemyAIControl.Instance.stopAI();
		Base blue = Blue, red = Game.normalBases.First(b => b.Team == "Red");
		foreach (BasicUnit unit in Game.allCurrentUnits.ToList()) unit.Death();
		blue.StopMakingUnits();
		red.StopMakingUnits();
		red.transform.position = new Vector3(-1.5f, 0, 0);                 // within the cannon's reach
		float health = red.Health;
		Play.Commands("dragobj Tray Slot 1 -6 0", "wait 3");
		Assert.Equal(PowersValues.CannonAmmoSupply - 2, blue.CurrentAmmo);
		Assert.Equal(health - 2 * PowersValues.CannonDamageByLevel[0], red.Health);

		red.transform.position = new Vector3(20, 0, 0);
		for (int i = 0; i < PowersValues.LaserAmmoSupply + 2; i++) {      // around the base, in the laser's reach
			Game.CreateUnit(red, red.transform.position, 2);
			Game.allCurrentUnits.Last().transform.position = blue.transform.position + Quaternion.Euler(0, 0, 30 * i) * Vector3.up * 3.3f;
			Game.allCurrentUnits.Last().enabled = false;
		}
		Play.Commands("wait 40", "dragobj Tray Slot 2 -6 0", "wait 15");
		Assert.Equal(Base.DefenseType.None, blue.defenseType);            // out of ammo: the gun is gone
		// Each shot takes its damage off one unit's level, and kills only a unit it brings to 0.
		Assert.Equal(2 * (PowersValues.LaserAmmoSupply + 2) - PowersValues.LaserAmmoSupply * (int)PowersValues.LaserDamageByLevel[0],
			Game.allCurrentUnits.Where(u => u.Team == "Red").Sum(u => u.Level));
		Assert.Equal(Game.poolSize, Game.bulletStack.Count);

		Play.Commands("wait 30", "dragobj Tray Slot 3 -6 0");
		health = blue.Health;
		blue.LowerHealth("Red", 1, blue.transform.position);
		Assert.True(blue.IsUsingShield);
		Assert.Equal(health, blue.Health);
	}

	/// <summary>A power deployed the generic way: it counts the drops it hears.</summary>
	class Counting : DeployablePowerup {
		public int finished;
		public override void OnDragFinished(Vector3 position) { finished++; }
	}

	[Fact]
	public void EachPowerTakesItsOwnBranchAndOthersTheGenericDeployment() {
		Open("Level 3", ("SavedSlot0", 0), ("SavedSlot1", 2), ("ForcedPurchaseCompleted", 1));
		DragAndDropPowerup tray = PowerupInventory.Instance.itemSlot1[0].GetComponent<DragAndDropPowerup>();
		Counting deployer = tray.gameObject.AddComponent<Counting>();
		tray.uniqueDeploymentScript = deployer;
		tray.unifiedDeployment = true;
		int units = BlueUnits;
		Play.Commands("dragobj Tray Slot 1 -6 0");
		Assert.InRange(BlueUnits - units, PowersValues.ReinforcementsAmount, PowersValues.ReinforcementsAmount + 1);   // once
		Assert.Equal(1, deployer.finished);
		Assert.Empty(PowerupInventory.activeEffects);

		tray.StopCooldown();
		tray.powerupEnum = DragAndDropPowerup.PowerupEnum.none;
		tray.appliesTo = DragAndDropPowerup.AppliesTo.FriendlyBases;
		Play.Commands("dragobj Tray Slot 1 -6 0");
		Assert.Equal(new[] { deployer }, PowerupInventory.activeEffects);
		Play.Commands("wait " + (Game.basePowerupTimer + 1));
		Assert.Empty(PowerupInventory.activeEffects);

		PowersInfoBarDisplay bar = PowersInfoBarDisplay.StaticInstance;
		bar.ShowCost("reinforce");
		Assert.Equal(PowersValues.ReinforcementsCost.ToString(), bar.costLabel.text);
		// The player's berserkers leave the base for an enemy base.
		Play.Commands("dragobj Tray Slot 2 -6 0", "wait 0.1");
		Assert.Equal(PowersValues.BerserkUnitsAmount, Game.allCurrentUnits.Count(u => u.power == BasicUnit.Power.Berserk && u.baseTarget.Team == "Red"));
	}
}
