// The tests' start: a fresh engine with the host's scene builders, prefs in memory, and the host's commands; the
// launches the tests share (the level select, a level opened from it, the PvP menu signed in).
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	/// <summary>The maps' server of the tests listens on a free port of their own, not the host's.</summary>
	static Play() {
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		System.Environment.SetEnvironmentVariable("BASE_URL", "http://localhost:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/");
		probe.Stop();
	}

	/// <summary>A fresh engine with the host's builders; the saved prefs are given as key/value pairs.</summary>
	public static void Fresh(params (string key, int value)[] prefs) {
		Restart();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
	}

	/// <summary>A new launch: a fresh engine, and the game's statics as a new process has them, keeping the prefs saved so far.</summary>
	public static void Restart() {
		Runtime.Reset();
		Unibiller.ResetForTest();
		NewProcess.Start();
		Scenes.Register();
	}

	class NewProcess : GameSettings {
		public static void Start() { HasPaywall = true; GameController.SaveTimeScale(1f); MatchmakingScene.selected_oppn = null; CoreGameScene.session = null; }
	}

	/// <summary>Frames until the level catalogue, which LevelSelector parses on a worker thread, is in: frames here
	/// take no real time, so the worker is given some between them.</summary>
	public static void CatalogueLoaded() {
		for (int i = 0; i < 1000 && (LevelSelector.instance == null || LevelSelector.Levels == null || !LevelSelector.Levels.ContainsKey("Level")); i++) {
			System.Threading.Thread.Sleep(1);
			Runtime.Frame();
		}
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	public static string Commands(params string[] lines) {
		var output = new StringWriter();
		var commands = new Commands(output);
		foreach (string line in lines) commands.Execute(line);
		return output.ToString();
	}

	/// <summary>The start after Fresh or Restart, up to the level select.</summary>
	public static string Launch() {
		Runtime.LoadScene("FirstScene");
		CatalogueLoaded();
		return Commands("wait 2", "show");
	}

	/// <summary>A new launch keeping the prefs saved so far, up to the level select.</summary>
	public static string Relaunch() {
		Restart();
		return Launch();
	}

	/// <summary>A later launch (the first-run slides and tutorial behind) at the level select, with these prefs.</summary>
	public static string LevelSelect(params (string key, int value)[] prefs) {
		Fresh(prefs.Concat(new[] { ("FirstSceneTutorialFinished", 1), ("first", 1) }).ToArray());
		return Launch();
	}

	/// <summary>A later launch that opens a level from the level select (two taps: the bubble, then the start).</summary>
	public static string OpenLevel(string level, params (string key, int value)[] prefs) {
		LevelSelect(prefs);
		return Commands("click " + level, "click " + level, "wait 1", "show");
	}

	/// <summary>A later launch, signed in on the PvP menu (the "pvp" code shows its button), then the commands.</summary>
	public static string SignedIn(params string[] commands) {
		LevelSelect();
		Commands("type SecretCode pvp", "click PvP Button", "click Facebook Login", "wait 0.5");
		return Commands(commands);
	}

	public static GameController Game { get { return GameController.Instance; } }

	/// <summary>Frames, with real time for the download between them, until the condition holds.</summary>
	public static void Until(System.Func<bool> done) {
		for (int i = 0; i < 3000 && !done(); i++) {
			System.Threading.Thread.Sleep(1);
			Runtime.Frame();
		}
		Xunit.Assert.True(done());
	}

	public static Base BaseOf(string team) { return Game.normalBases.First(b => b.Team == team && b.BaseState == Base.State.OnTeam); }

	public static Base BaseAt(float x, float y) { return Game.normalBases.First(b => b.transform.position == new Vector3(x, y, 0)); }

	/// <summary>A unit of that level made by its home base, put at x, y.</summary>
	public static BasicUnit NewUnit(Base home, int level, float x, float y) {
		Game.CreateUnit(home, home.transform.position, level);
		BasicUnit unit = Game.allCurrentUnits.Last();
		unit.transform.position = new Vector3(x, y, 0);
		return unit;
	}
}
