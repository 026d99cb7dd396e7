// The host's typed commands (the player's device): pointer input at world points, clicks on named UI objects,
// OnGUI button presses, typing, keys, a second Photon player, waiting, and `show`, which prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Commands {
	readonly TextWriter output;
	bool held;
	Vector3 heldAt;
	PlayedSound heard;

	public Commands(TextWriter output) { this.output = output; }

	/// <summary>Runs one command line; false once the user quits.</summary>
	public bool Execute(string line) {
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try {
			switch (words[0]) {
			case "quit": return false;
			case "show": Show(); return true;
			case "wait": Release(); Runtime.Run(Number(words[1])); return true;
			case "click": Release(); if (!UICamera.Click(Active(rest))) output.WriteLine("cannot click " + rest); Runtime.Run(0.1f); return true;
			case "gui": Release(); Gui(rest); Runtime.Run(0.1f); return true;
			case "tap": Release(); Press(World(words, 1), true); Press(World(words, 1), false); Runtime.Run(0.1f); return true;
			case "hold": Release(); if (HoldObject(words)) return true; Press(World(words, 1), true); Runtime.Run(Number(words[3])); held = true; heldAt = World(words, 1); return true;
			case "drag": Drag(World(words, 1), World(words, 3)); return true;
			case "dragobj": Release(); DragObject(rest); Runtime.Run(0.1f); return true;
			case "type": Release(); Type(words[1], rest.Substring(words[1].Length).Trim()); return true;
			case "peer": Release(); if (!Scenes.Peer(rest)) output.WriteLine("no room to join"); Runtime.Run(0.1f); return true;
			case "friend": Release(); foreach (string said in Scenes.Friend(rest)) output.WriteLine(said); Runtime.Run(0.1f); return true;
			case "network": PhotonNetwork.SimulateConnectFailure = rest == "off"; return true;
			case "key": Release(); Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); return true;
			case "slide": Release(); Slide(string.Join(" ", words, 1, words.Length - 2), Number(words[words.Length - 1])); return true;
			default: output.WriteLine("unknown command: " + words[0]); return true;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			output.WriteLine("cannot read: " + line.Trim() + " (" + e.Message + ")");
			return true;
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static Vector3 World(string[] words, int at) { return new Vector3(Number(words[at]), Number(words[at + 1]), 0f); }

	static Vector3 Screen(Vector3 world) { return Camera.main != null ? Camera.main.WorldToScreenPoint(world) : world; }

	/// <summary>The object of that name that a press can reach (the last made, as it is the one on top).</summary>
	static GameObject Active(string name) {
		Func<GameObject, bool> shown = go => go.activeInHierarchy && UICamera.IsVisible(go);
		return Runtime.SceneObjects.LastOrDefault(go => go.name == name && shown(go)) ?? Runtime.SceneObjects.FirstOrDefault(go => name.Length > 0
			&& shown(go) && go.GetComponent<UIButton>() != null && go.GetComponentsInChildren<UILabel>().Any(l => l.enabled && l.text.StartsWith(name)));
	}

	/// <summary>"NAME X Y" drags the UI object NAME to a world point; "NAME to TARGET" onto the UI object TARGET.</summary>
	void DragObject(string rest) {
		int to = rest.IndexOf(" to ", StringComparison.Ordinal);
		string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		bool dragged = to >= 0 ? UICamera.Drag(Active(rest.Substring(0, to).Trim()), Active(rest.Substring(to + 4).Trim()))
			: UICamera.Drag(Active(string.Join(" ", words, 0, words.Length - 2)), Screen(World(words, words.Length - 2)));
		if (!dragged) output.WriteLine("cannot drag " + rest);
	}

	/// <summary>"hold NAME SECONDS" keeps pressing the UI object NAME (a button) for that long; false for no such object.</summary>
	bool HoldObject(string[] words) {
		GameObject go = Active(string.Join(" ", words, 1, words.Length - 2));
		if (go == null) return false;
		UICamera.Drag(go, go, Mathf.RoundToInt(Number(words[words.Length - 1]) * 60));
		return true;
	}

	void Press(Vector3 world, bool down) {
		Input.SetMouse(Screen(world), down);
		Runtime.Frame();
	}

	void Release() {
		if (held) { held = false; Press(heldAt, false); }
	}

	/// <summary>A drag in steps; it continues a `hold` at its start point, else it presses there first.</summary>
	void Drag(Vector3 from, Vector3 to) {
		if (!held || heldAt != from) { Release(); Press(from, true); }
		held = false;
		for (int i = 1; i <= 12; i++) Press(Vector3.Lerp(from, to, i / 12f), true);
		Press(to, false);
		Runtime.Run(0.1f);
	}

	/// <summary>Presses an OnGUI button by its label; "TEXT #N" presses the N-th button (from 1, in the order `show`
	/// lists them) labelled TEXT, "#N" the N-th button whatever its label (a tic-tac-toe cell).</summary>
	void Gui(string text) {
		int hash = text.LastIndexOf('#'), n;
		if (hash < 0 || !int.TryParse(text.Substring(hash + 1), out n)) { GUI.Press(text); return; }
		string label = text.Substring(0, hash).Trim();
		GUIControl[] buttons = GUI.Controls.Where(c => c.Kind == "Button" && (label.Length == 0 || c.Text == label)).ToArray();
		if (n < 1 || n > buttons.Length || !buttons[n - 1].Enabled) { output.WriteLine("no enabled button " + text); return; }
		GUIControl button = buttons[n - 1];
		GUI.Press(button.Text, GUI.Controls.TakeWhile(c => c != button).Count(c => c.Kind == "Button" && c.Enabled && c.Text == button.Text));
	}

	void Type(string name, string text) {
		GameObject go = Active(name);
		UIInput input = go != null ? go.GetComponent<UIInput>() : null;
		if (input == null) { output.WriteLine("no input " + name); return; }
		UIInput.current = input;
		input.value = text;
		input.Submit();
		Runtime.Run(0.1f);
	}

	/// <summary>Moves the slider on NAME to VALUE (0 to 1) as a finger would, and lets go.</summary>
	void Slide(string name, float value) {
		GameObject go = Active(name);
		UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
		if (slider == null) { output.WriteLine("no slider " + name); return; }
		slider.value = value;
		if (slider.onDragFinished != null) slider.onDragFinished();
		Runtime.Run(0.1f);
	}

	void Key(KeyCode key) {
		Input.SetKey(key, true);
		Runtime.Frame();
		Input.SetKey(key, false);
		Runtime.Frame();
	}

	/// <summary>Prints the scene, the active screens, the visible labels, the bases and the OnGUI controls.</summary>
	public void Show() {
		output.WriteLine("scene: " + Application.loadedLevelName);
		output.WriteLine("screens: " + string.Join(", ", Scenes.ShownScreens()));
		if (Time.timeScale != 1f) output.WriteLine("time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		int from = AudioSource.Played.IndexOf(heard) + 1;
		if (from < AudioSource.Played.Count) output.WriteLine("sounds: " + string.Join(", ", AudioSource.Played.Skip(from).Select(s => s.Clip.name).Distinct()));
		heard = AudioSource.Played.LastOrDefault();
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.enabled && label.text.Length > 0 && Scenes.OnShownScreen(label)) output.WriteLine("label " + label.name + ": " + label.text);
		foreach (UISlider slider in UnityEngine.Object.FindObjectsOfType<UISlider>())
			if (Scenes.OnShownScreen(slider)) output.WriteLine(string.Format(CultureInfo.InvariantCulture, "slider {0}: {1:0.00}", slider.name, slider.value));
		string selected = string.Join(", ", UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.name == "Selected" && s.enabled && Scenes.OnShownScreen(s)).Select(s => s.transform.parent.name));
		if (selected.Length > 0) output.WriteLine("selected: " + selected);
		foreach (var stars in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.name.StartsWith("star", StringComparison.OrdinalIgnoreCase) && s.enabled && s.alpha > 0f && Scenes.OnShownScreen(s)).GroupBy(s => s.transform.parent))
			output.WriteLine("stars " + stars.Key.name + ": " + stars.Count(s => s.alpha >= 0.5f) + "/" + stars.Count());
		foreach (OpenLevelButton level in UnityEngine.Object.FindObjectsOfType<OpenLevelButton>())
			if (Scenes.OnShownScreen(level)) output.WriteLine("level " + level.name + ": " + level.buttonState);
		foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
			if (text.enabled && text.text.Length > 0) output.WriteLine("text " + text.name + ": " + text.text);
		foreach (Base b in UnityEngine.Object.FindObjectsOfType<Base>())
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "base {0} at ({1:0.#}, {2:0.#}): level {3}/{4}, units {5}{6}",
				b.BaseState == Base.State.OnTeam ? b.Team : "Unaligned", b.transform.position.x, b.transform.position.y, b.baseLevel, b.maxLevel, b.UnitCount,
				b.BaseState == Base.State.OnTeam || b.Team == "Unaligned" ? "" : ", " + b.Team + " taking it " + b.Health + "/" + b.growToLevel1));
		foreach (var team in UnityEngine.Object.FindObjectsOfType<BasicUnit>().GroupBy(u => u.Team))
			output.WriteLine("units " + team.Key + ": " + team.Count() + ", levels " + team.Sum(u => u.Level));
		foreach (GUIControl control in GUI.Controls) output.WriteLine("gui " + control);
		if (UIAdManager.instance != null && UIAdManager.IsBannerOnline) output.WriteLine("ad banner shown");
	}
}
