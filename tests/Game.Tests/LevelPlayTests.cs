// The start and a level played to its end (issue 3): the first-run tutorial level, the level select, a level won with
// drag and tap, a route held and dragged from a base, a level lost to the AI; then the rules they rest on: capture,
// damage, merge, fights, selection, which reaches no hidden button.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Each test drives the game through Play's commands and the static Play helpers (OpenLevel,
/// BaseAt, NewUnit), then checks both the text that "show" prints and the game objects themselves.
/// </summary>
public class LevelPlayTests {
	[Fact]
	public void FirstRunEndsInTheTutorialLevelAndLaterRunsInTheLevelSelect() {
		// With no saved keys the start counts as a first run, so the first-run slides come before
		// any level.
		Play.Fresh();
		Runtime.LoadScene("FirstScene");
		Play.CatalogueLoaded();
		Assert.Contains("screens: First Run Slide 1", Play.Commands("show"));
		// The three Next clicks pass the three slides, and the two-second wait gives the tutorial
		// level time to come up.
		string shown = Play.Commands("click Next Slide 1", "click Next Slide 2", "click Next Slide 3", "wait 2", "show");
		Assert.Contains("screens: Level GameScreen", shown);
		Assert.Contains("label Tutorial Text: Your bases are blue.", shown);
		Assert.Contains("base Blue at (-4, 0): level 1/3, units 10", shown);
		Assert.Contains("base Unaligned at (4, -1): level 0/3", shown);

		// A relaunch keeps the saved keys, so this second start opens the level select instead of
		// the slides.
		shown = Play.Relaunch();
		Assert.Contains("screens: Level Select GameScreen", shown);
		Assert.Contains("level Level 2: Unlocked", shown);
		Assert.Contains("level Level 3: Locked", shown);
		// The settings file reached the game values at start.
		Assert.Equal(new[] { 2f, 1.5f, 1f }, GameValues.UnitGenerationRateBaseByLvl);
		// The array is indexed by level minus one, as in the AI tests'
		// CannonDamageByLevel[red.baseLevel - 1], so index 2 is a level-3 base.
		Assert.Equal(5f, PowersValues.CannonDamageByLevel[2]);
		Assert.Contains("label Cannon Cost: 3", Play.Commands("click Level 2", "show"));
	}

	[Fact]
	public void TheTutorialWaitsForItsStepsAndMovesOnWithTheGame() {
		Play.Fresh(("FirstSceneTutorialFinished", 1));
		Play.Launch();
		Play.Commands("drag -6 -2 -2 2");
		Assert.Equal(0, Game.GetSelected());  // no circle while the first steps are read
		// Five Tutorial Next clicks pass the steps that are only read; the same drag is then
		// repeated, and this time it should select units.
		string shown = Play.Commands("click Tutorial Next", "click Tutorial Next", "click Tutorial Next", "click Tutorial Next", "click Tutorial Next", "drag -6 -2 -2 2", "show");
		Assert.Contains("Now tap a grey base", shown);
		shown = Play.Commands("tap 0 2", "show");
		Assert.Contains("Keep sending units", shown);
		// Six seconds give the sent units time to reach the grey base and take it; "level 1/2" is
		// the new base's level over its maximum.
		shown = Play.Commands("wait 6", "show");
		Assert.Contains("Base taken!", shown);
		Assert.Contains("base Blue at (0, 2): level 1/2", shown);
	}

	[Fact]
	public void ALevelWonWithDragAndTapOpensTheNextOneForLaterRuns() {
		string shown = OpenLevel("Level 2");
		Assert.Contains("base Blue at (-5, 0): level 1/2, units 12", shown);
		// The drag circles the units at the home base at (-5, 0), and the tap on (0, 2) sends them
		// to the neutral base there.
		shown = Play.Commands("drag -7 -2 -3 2", "tap 0 2", "wait 5", "show");
		Assert.Contains("base Blue at (0, 2): level 1/1", shown);
		shown = Play.Commands("wait 8", "drag -7 -1 2 3", "tap 0 -2", "wait 18", "drag -7 -3 2 3", "tap 5 0", "wait 8", "show");
		Assert.Contains("label Title: Level complete", shown);
		Assert.Contains("label Panel Level: Level 2", shown);
		// The waits add up to 5 + 8 + 18 + 8 = 39 seconds, so the pattern accepts any time from
		// 0:30 to 0:49.
		Assert.Matches("label Panel Time: 0:[34][0-9]", shown);
		Assert.DoesNotContain("base Unaligned", shown);
		shown = Play.Commands("click Next Level", "show");
		Assert.Contains("screens: Level Select GameScreen", shown);
		// Going back to the level select removes the finished level's bases.
		Assert.Empty(Game.normalBases);

		shown = Play.Relaunch();
		Assert.Contains("level Level 2: Beaten", shown);
		Assert.Contains("level Level 3: Unlocked", shown);
		Assert.Contains("level Level 4: Locked", shown);
	}

	[Fact]
	public void AHeldAndDraggedBaseSendsItsNewUnitsAlongTheRoute() {
		OpenLevel("Level 2", ("Level 6", 2));  // routes open once the route tutorial (Level 6) is beaten
		Base home = BaseAt(-5, 0), target = BaseAt(0, 2);
		// A half-second hold on the base, then a drag to the target, sets the base's spawn
		// destination to the target's position.
		Play.Commands("hold -5 0 0.5", "drag -5 0 0 2");
		Assert.Equal(target.transform.position, home.spawnDest);
		Play.Commands("wait 10");
		Assert.Equal("Blue", target.Team);
		Assert.InRange(target.Health, 3, 10);
		// A tap on the base itself ends the route.
		Play.Commands("hold -5 0 0.5", "tap -5 0");
		Assert.Equal(home.transform.position, home.spawnDest);
	}

	[Fact]
	public void ALevelLeftAloneIsLostToTheAIAndCanBeReplayed() {
		string shown = OpenLevel("Level 3", ("Level 3", 1));
		Assert.Contains("base Red at (6, 0): level 1/2, units 6", shown);
		Assert.NotNull(EnemyAIControl.Instance.getAIPlayer("Red"));
		shown = Play.Commands("wait 75", "show");
		Assert.Contains("label Title: Level lost", shown);
		Assert.Equal(EndLevelPanelDisplay.EnumPanelType.LoseLevel, EndLevelPanelDisplay.StaticInstance.panelType);
		// "label Message: " is 15 characters long, so Substring(15) keeps only the message, which
		// must appear in the end-game messages file.
		Assert.Contains(shown.Split('\n').Single(l => l.StartsWith("label Message:")).Substring(15),
			System.IO.File.ReadAllText(System.IO.Path.Combine(Runtime.ResourcesPath, "EndGameMessages.csv")));
		Assert.DoesNotContain(Game.normalBases, b => b.Team == "Blue" && b.BaseState == Base.State.OnTeam);
		Assert.Null(EnemyAIControl.Instance.getAIPlayer("Red"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level 3L"));
		shown = Play.Commands("click Replay", "wait 1", "show");
		Assert.DoesNotContain("Level lost", shown);
		Assert.Contains("base Blue at (-6, 0): level 1/3, units 10", shown);
		Assert.NotNull(EnemyAIControl.Instance.getAIPlayer("Red"));
	}

	[Fact]
	public void NeutralBasesFallToTheirFirstLevelsWorthAndEnemyBasesToTheirHealth() {
		OpenLevel("Level 3", ("Level 3", 1));
		Base home = BaseAt(-6, 0), neutral = BaseAt(0, 3), red = BaseAt(6, 0);
		// A 9-level unit leaves the neutral base at health 9 and unaligned; the next 1-level unit
		// brings it to 10 and takes it.
		NewUnit(home, 9, -1, 3).CaptureBase(neutral);
		Play.Commands("wait 1");
		Assert.Equal(Base.State.Unaligned, neutral.BaseState);
		Assert.Equal(9, neutral.Health);
		NewUnit(home, 1, -1, 3).CaptureBase(neutral);
		Play.Commands("wait 1");
		Assert.Equal(Base.State.OnTeam, neutral.BaseState);
		Assert.Equal("Blue", neutral.Team);

		// Without its units and production (and AI), the red base has its 10 health to lose.
		EnemyAIControl.Instance.StopCoroutine("AITick");
		red.StopMakingUnits();
		foreach (BasicUnit unit in Game.allCurrentUnits.Where(u => u.Team == "Red").ToList()) unit.Death();
		// An attacker of level 4 brings health 10 down to 6, so the base stays Red; then a level-7
		// attacker exceeds the 6 that remain.
		NewUnit(home, 4, 3, 0).CaptureBase(red);
		Play.Commands("wait 3");
		Assert.Equal("Red", red.Team);
		Assert.Equal(6, red.Health);
		NewUnit(home, 7, 3, 0).CaptureBase(red);
		Play.Commands("wait 3");
		Assert.Equal(Base.State.Unaligned, red.BaseState);
		Assert.Null(EnemyAIControl.Instance.getAIPlayer("Red"));  // Red has no base left
	}

	[Fact]
	public void UnitsJoiningTheirBaseMakeItGrowUntilItIsFullThenWaitBesideIt() {
		OpenLevel("Level 2");
		Base home = BaseAt(-5, 0);
		// The 10-level unit joins its own base, lifting it to level 2 with health 20; there it is
		// full.
		Game.UnitsSelected(new[] { NewUnit(home, 10, -2, 0) }.ToList());
		Game.BaseSelected(home);
		Play.Commands("wait 2");
		Assert.Equal(2, home.baseLevel);
		Assert.Equal(20, home.Health);
		// The base takes no more, so a 3-level unit sent to it stays alive and idle beside it, and
		// the health stays 20.
		BasicUnit spare = NewUnit(home, 3, -2, 0);
		spare.CaptureBase(home);
		Play.Commands("wait 2");
		Assert.True(spare);
		Assert.Equal(BasicUnit.State.Idle, spare.currentState);
		Assert.Equal(20, home.Health);
	}

	[Fact]
	public void UnitsOfTwoTeamsThatMeetTakeTheSmallerLevelOffEachOther() {
		OpenLevel("Level 3", ("Level 3", 1));
		// Blue at level 5 and red at level 3 meet: each loses 3, so red reaches 0 and is removed
		// while blue keeps 2.
		BasicUnit blue = NewUnit(BaseAt(-6, 0), 5, 0, -1);
		BasicUnit red = NewUnit(BaseAt(6, 0), 3, 2, -1);
		blue.SetMoveTarget(new Vector3(3, -1, 0));
		Play.Commands("wait 1.5");
		Assert.False(red);
		Assert.Equal(2, blue.Level);
		Assert.DoesNotContain(red, Game.allCurrentUnits);
	}

	[Fact]
	public void ACircleSelectsOnlyThePlayersUnitsAndSplitsTheOnesOnItsEdge() {
		OpenLevel("Level 3", ("Level 2", 2), ("Level 3", 1), ("SavedSlot0", 0), ("ForcedPurchaseCompleted", 1));
		EnemyAIControl.Instance.StopCoroutine("AITick");
		// Every existing unit is moved to (-3, 6), away from the circle, so that only the units
		// made next can be caught in it.
		foreach (BasicUnit unit in Game.allCurrentUnits) unit.transform.position = new Vector3(-3, 6, 0);
		BasicUnit inside = NewUnit(BaseAt(-6, 0), 2, 2.5f, -5), edge = NewUnit(BaseAt(-6, 0), 12, 5, -5);
		NewUnit(BaseAt(6, 0), 4, 1.5f, -5.5f);  // a red unit in the circle
		// The inside unit at (2.5, -5) is selected and the red unit at (1.5, -5.5) is not; the
		// level-12 unit on the edge at (5, -5) is split into two units of level 6.
		Play.Commands("drag 1 -5 5 -5");
		// Ordering both sides by instance id compares the selection as a set, whatever order it
		// was built in.
		Assert.Equal(new[] { inside, edge }.OrderBy(u => u.GetInstanceID()), Game._selectedUnits.OrderBy(u => u.GetInstanceID()));
		Assert.Equal(6, edge.Level);
		BasicUnit leftBehind = Game.allCurrentUnits.Single(u => u.Team == "Blue" && u.Level == 6 && u != edge);
		Assert.True(leftBehind.transform.position.x > 5);

		// A tap on open ground sends the selection there and ends it; a tap on a unit selects that one.
		Play.Commands("tap 3 -2");
		Assert.Equal(0, Game.GetSelected());
		Play.Commands("wait 3");
		Assert.Equal(new Vector3(3, -2, 0), inside.transform.position);
		Assert.Equal(BasicUnit.State.Idle, leftBehind.currentState);
		Vector3 p = leftBehind.transform.position;
		// The invariant culture writes the coordinates with a decimal point, whatever the current
		// culture is.
		Play.Commands(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
		Assert.Equal(new[] { leftBehind }, Game._selectedUnits);
		// A drag from where the level select's hidden loadout slot lies leaves the slot as it was.
		Play.Commands("drag -6 -2 -6 2", "tap 0 3");
		Assert.Equal(0, PlayerPrefs.GetInt("SavedSlot0"));
	}
}
