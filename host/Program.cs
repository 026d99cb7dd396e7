// The start: does the Unity player's part and no more. It registers the scene builders, loads the first scene
// (FirstScene, or the scene named by the first argument), runs frames, and is the player's device: it reads typed
// commands on standard input and prints what the screen shows.
using System;
using System.IO;
using UnityEngine;

public static class Program {

	public static int Main(string[] args) {
		// The engine's log (Debug.Log: "Log: ...", "Warning: ...") is printed with the commands' output, in order.
		Debug.Output = Console.Out;
		Setup(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt");
		Playblazer.PBManager.FilePath = Environment.GetEnvironmentVariable("PLAYBLAZER_FILE") ?? "Playblazer.txt";
		Runtime.LoadScene(args.Length > 0 ? args[0] : "FirstScene");
		Runtime.Run(0.5f);
		var commands = new Commands(Console.Out);
		string line;
		Console.Out.WriteLine("ready: one command a line (README): show, click NAME, gui TEXT, tap X Y, drag X1 Y1 X2 Y2, hold, dragobj, type, slide, peer, friend, network, key, wait SECONDS, quit");
		// The game's own quit (Application.Quit) ends the start, after the command during which it came.
		while (!Application.QuitRequested && (line = Console.In.ReadLine()) != null) {
			if (!commands.Execute(line)) break;
		}
		return 0;
	}

	/// <summary>What the player sets up before the first scene: the saved prefs and the scene builders.</summary>
	public static void Setup(string prefsFile) {
		PlayerPrefs.FilePath = prefsFile;
		Scenes.Register();
	}
}
