// The tests' start: a fresh engine with the host's scene builders, prefs in memory, and the host's commands.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	/// <summary>A fresh engine with the host's builders; the saved prefs are given as key/value pairs.</summary>
	public static void Fresh(params (string key, int value)[] prefs) {
		Runtime.Reset();
		Program.Setup(null);
		PlayerPrefs.DeleteAll();
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
	}

	/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
	public static string Commands(params string[] lines) {
		var output = new StringWriter();
		var commands = new Commands(output);
		foreach (string line in lines) commands.Execute(line);
		return output.ToString();
	}
}
