// Menus and screens (issue 5): the level select's bubble and locked levels, pause and settings with help and credits,
// the language switch, the theme picker with the resolution switch, the end panels' messages and buttons, the route
// tutorial (Level 6), a level file written by GenerateXML in the LevelEditor scene; then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests {
	/// <summary>
	/// Single fails the test unless the show output has exactly one line starting with "sounds:",
	/// so a missing or repeated sound line stops the test here.
	/// </summary>
	static string Sounds(string shown) { return shown.Split('\n').Single(l => l.StartsWith("sounds:")); }

	[Fact]
	public void ALockedLevelOnlySoundsAnOpenOneShowsItsBubbleThenStarts() {
		// With no level prefs beyond the first-run flags, Level 2 is open and Level 3 locked, as
		// the next clicks check.
		string shown = LevelSelect();
		Assert.Contains("label label: 2", shown);  // the button's number
		// A click on a locked level plays only the not-clickable sound and opens no bubble.
		shown = Play.Commands("click Level 3", "show");
		Assert.Contains("notClickableSound", Sounds(shown));
		Assert.DoesNotContain("Level Number", shown);
		// The first click on an open level shows its bubble; the same click again starts it.
		shown = Play.Commands("click Level 2", "show");
		Assert.Contains("label Level Number: 2", shown);
		Assert.Contains("label Set Name: Level", shown);
		Assert.Contains("screens: Level GameScreen", Play.Commands("click Level 2", "wait 1", "show"));
	}

	[Fact]
	public void PauseSetsLanguageSpeedVolumeAndFpsOpensHelpAndCreditsAndResumes() {
		LevelSelect();
		// From the level select, before any level: the settings open, switch the language and close, by Resume or Main Menu.
		string shown = Play.Commands("click Settings", "click Language", "show");
		Assert.Contains("screens: Pause GameScreen", shown);
		Assert.Contains("label Label: Sprache: Deutsch", shown);
		Assert.Contains("label Label: Weiter", shown);
		Assert.Contains("label Label: Game speed", Play.Commands("click Language", "show"));
		Assert.Contains("screens: Level Select GameScreen", Play.Commands("click Resume", "show"));
		Assert.Contains("screens: Level Select GameScreen", Play.Commands("click Settings", "click Main Menu", "show"));

		// Two clicks on Level 2, the bubble and then the start, and a second for the scene to load
		// before pausing.
		shown = Play.Commands("click Level 2", "click Level 2", "wait 1", "click Pause", "show");
		Assert.Contains("time scale: 0", shown);
		Assert.Contains("label Pause Level: Level 2", shown);
		// The speed slider at 1 gives a time scale of 2 once the level resumes, and the volume
		// slider at 0.5 sets the listener's volume to 0.5.
		shown = Play.Commands("slide Game Speed 1", "slide Volume 0.5", "click Show FPS", "show");
		Assert.Contains("slider Game Speed: 1.00", shown);
		Assert.Contains("label FPS: 60.0 FPS", shown);
		Assert.Contains("volumeFeedback", Sounds(shown));
		Assert.Contains("label Help Text: Drag a circle", Play.Commands("click Help", "show"));
		Assert.Contains("screens: Pause GameScreen", Play.Commands("click Close Help", "show"));
		Assert.Contains("label Credits Text:", Play.Commands("click Credits", "show"));
		Assert.Contains("screens: Pause GameScreen", Play.Commands("click Close Credits", "show"));
		// The saved speed replaces the pause's time scale of 0 only on Resume, so it is checked
		// after that click.
		try {
			Assert.Contains("screens: Level GameScreen", Play.Commands("click Resume", "show"));
			Assert.Equal(2f, Time.timeScale);
			Assert.Equal(.5f, AudioListener.volume);
		} finally { GameController.SaveTimeScale(1f); }  // the speed is kept for the run: not into the next tests

		// The main menu from the pause screen ends the level; one tap on it starts it again.
		shown = Play.Commands("click Pause", "click Main Menu", "show");
		Assert.Contains("screens: Level Select GameScreen", shown);
		// Leaving through the main menu clears the level's bases before the next start.
		Assert.Empty(GameController.Instance.normalBases);
		Assert.Contains("screens: Level GameScreen", Play.Commands("click Level 2", "wait 1", "show"));
	}

	[Fact]
	public void ThePickedIconAndBackgroundAreKeptAndTheBackgroundFollowsTheScreenSize() {
		LevelSelect();
		string shown = Play.Commands("click Settings", "click Theme", "show");
		Assert.Contains("selected: Icon_None, Background_Default", shown);
		Assert.Contains("label Screen Width: 1280", shown);
		shown = Play.Commands("click Icon_Star", "click Background_Night", "click Back", "click Theme", "show");
		Assert.Contains("selected: Icon_Star, Background_Night", shown);

		// Restart keeps the prefs saved so far, so the picked icon and background must survive it;
		// the width is set before Launch so the launch sees the small screen.
		Play.Restart();
		UnityEngine.Screen.width = 800;  // a small screen: the SD atlas and backgrounds
		try {
			Launch();
			Assert.Contains("selected: Icon_Star, Background_Night", Play.Commands("click Settings", "click Theme", "show"));
			Assert.True(ResolutionSwitchController.Instance.isSD);
			Assert.Equal("Background_Night_SD", LookAndFeelController.Instance.levelSelectBG.mainTexture.name);
			Assert.Equal("Star", IconBackgroundPicker.Instance.icon.spriteName);
		} finally { UnityEngine.Screen.width = 1280; }
	}

	[Fact]
	public void EndPanelsShowTheirMessagesAndTheirButtonsLeadOn() {
		// Every cell of every row is flattened into one list, so each shown win message only has
		// to appear somewhere in the file.
		string[] messages = File.ReadAllLines(Path.Combine(Runtime.ResourcesPath, "EndGameMessages.csv")).Select(l => l.Split(',')).SelectMany(c => c).ToArray();
		LevelSelect(("Level 3", 1));
		Play.Commands("click Level 2", "click Level 2", "wait 1");
		// The win is forced directly instead of by taking the bases.
		GameController.Instance.PlayerWon();
		string shown = Play.Commands("wait 0.1", "show");
		string[] win = shown.Split('\n').Where(l => l.StartsWith("label Message")).Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
		// The win panel shows two message labels with different texts.
		Assert.Equal(2, win.Distinct().Count());
		Assert.All(win, m => Assert.Contains(m, messages));
		shown = Play.Commands("click Main Menu", "show");
		Assert.Contains("screens: Level Select GameScreen", shown);
		Assert.DoesNotContain("label Message", shown);
	}

	[Fact]
	public void TheRouteTutorialAsksForAHoldThenATargetAndEndsWithTheRoute() {
		LevelSelect(("Level 6", 1));
		string shown = Play.Commands("click Level 6", "click Level 6", "wait 1", "show");
		Assert.Contains("label Tutorial Text: Hold your base", shown);
		// Holding the player's base at (-6, 0) for half a second moves the tutorial to its second
		// step.
		Assert.Contains("label Tutorial Text: Release on a target.", Play.Commands("hold -6 0 0.5", "show"));
		shown = Play.Commands("drag -6 0 4 0", "show");
		Assert.DoesNotContain("Tutorial Text", shown);
		// The drag from the base to (4, 0) sets that point as the first base's spawn destination.
		Assert.Equal(new Vector3(4, 0, 0), GameController.Instance.normalBases[0].spawnDest);
	}

	[Fact]
	public void TheLevelEditorWritesALevelThatTheLevelSelectListsAndPlays() {
		// Resources are copied to a new temporary folder so that the level the editor saves is
		// written there; the original path is restored in the finally block.
		string resources = Runtime.ResourcesPath, copy = Path.Combine(Path.GetTempPath(), "menus-" + System.Guid.NewGuid(), "Resources");
		foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories)) {
			string to = Path.Combine(copy, Path.GetRelativePath(resources, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		Runtime.ResourcesPath = copy;
		try {
			// The same first-run flags LevelSelect sets, plus a Level 7 pref, with the editor
			// scene loaded instead of the usual launch.
			Play.Fresh(("FirstSceneTutorialFinished", 1), ("first", 1), ("Level 7", 1));
			Runtime.LoadScene("LevelEditor");
			Play.Commands("click Save Level");
			Assert.Contains(Debug.Lines, l => l.Contains("Level saved as Level 7.xml"));
			Assert.Contains("<BOOL NeedsPaywall=\"False\" />", File.ReadAllText(Path.Combine(copy, "XML", "Level 7.xml")));
			// Relaunch restarts with the prefs kept and reads the level catalogue from the copied
			// resources, now including Level 7.
			Assert.Contains("level Level 7: Unlocked", Relaunch());
			string shown = Play.Commands("click Level 7", "click Level 7", "wait 1", "show");
			Assert.Contains("base Orange at (6, 2): level 1/2", shown);
			Assert.Contains("base Blue at (-6, -2): level 1/3", shown);
		} finally { Runtime.ResourcesPath = resources; }
	}

	[Fact]
	public void AFailedDownloadKeepsTheLanguagesAndAReleasedLevelButtonGetsItsOwnSpriteBack() {
		LevelSelect();
		// A download that reports an error sets no RemoteDataAvailable pref and leaves the
		// built-in strings in place.
		LocalizationManager.instance.onDownloadComplete("error: 404 Not Found");
		Assert.False(PlayerPrefs.HasKey("RemoteDataAvailable"));
		Assert.Equal("Drag to a target", LocalizationManager.Local("drag_to_target"));
		// A downloaded file with a row without a key, a repeated key and no line break after its last row.
		LocalizationManager.instance.FillDictionaries("Key,English\nBlue,Blue\n,Orphan\nRed,Rot\nRed,Red\nGreen,Green");
		Assert.Equal("Red", LocalizationManager.Local("Red"));
		Assert.Equal("Green", LocalizationManager.Local("Green"));

		// The second button of the first level set, an open level as its sprite names show.
		OpenLevelButton level = LevelSelector.instance.levelList.levelSets[0].levelButtons[1];
		// OnPress true and then false stand for a press and a release, each swapping the button's
		// sprite.
		level.SendMessage("OnPress", true);
		Assert.Equal("level_unlockedPressed", level.sprite.spriteName);
		level.SendMessage("OnPress", false);
		Assert.Equal("level_unlockedDefault", level.sprite.spriteName);
	}
}
