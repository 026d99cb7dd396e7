// The tests' start: a fresh engine with the host's scene builders, prefs in memory, and the host's commands.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	/// <summary>A fresh engine with the host's builders; the saved prefs are given as key/value pairs.</summary>
	public static void Fresh(params (string key, int value)[] prefs) {
		Runtime.Reset();
		Unibiller.ResetForTest();
		Program.Setup(null);
		PlayerPrefs.DeleteAll();
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
	}

	/// <summary>A new launch: a fresh engine that keeps the prefs saved so far.</summary>
	public static void Restart() {
		Runtime.Reset();
		Unibiller.ResetForTest();
		Scenes.Register();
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
}
