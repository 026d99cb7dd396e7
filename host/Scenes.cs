// The scene builders: for each scene the code loads by name, the least it needs (the objects it finds by name,
// tag or type, the components whose references point at each other, one object per button). Everything else is
// left to the engine stand-in's placeholders, as a scene with missing art would be.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	/// <summary>The objects the builders mark as screens, for `show`.</summary>
	static readonly List<GameObject> screens = new List<GameObject>();

	public static void Register() {
		Runtime.RegisterScene("FirstScene", FirstScene);
		Runtime.RegisterScene("FirstPlayable", FirstPlayable);
	}

	/// <summary>The names of the shown screens: the builders' marked ones and the game's GameScreens.</summary>
	public static IEnumerable<string> ShownScreens() {
		screens.RemoveAll(go => go == null);
		return screens.Where(go => go.activeInHierarchy).Select(go => go.name)
			.Concat(UnityEngine.Object.FindObjectsOfType<GameScreen>().Select(s => s.name)).Distinct();
	}

	/// <summary>A new object under parent (or at the root), active or not.</summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true) {
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (!active) go.SetActive(false);
		return go;
	}

	static GameObject Screen(string name, GameObject parent = null, bool active = true) {
		var go = Obj(name, parent, active);
		screens.Add(go);
		return go;
	}

	/// <summary>A clickable object: an NGUI button with a collider, whose click runs onClick.</summary>
	static GameObject Button(string name, GameObject parent, EventDelegate.Callback onClick = null) {
		var go = Obj(name, parent);
		go.AddComponent<BoxCollider>();
		var button = go.AddComponent<UIButton>();
		if (onClick != null) EventDelegate.Add(button.onClick, onClick);
		return go;
	}

	/// <summary>FirstScene: the loader of FirstPlayable with its bar, percentage and canvases, and the first-run
	/// slides; each slide's click shows the next, the last one finishes the tutorial.</summary>
	static void FirstScene() {
		var loader = Obj("LoadFirstPlayable").AddComponent<LoadFirstPlayable>();
		loader.loadingCanvas = Obj("Loading Canvas");
		loader.progressBarCanvas = Obj("Progress Bar Canvas");
		loader.loadingBar = Obj("Loading Bar", loader.progressBarCanvas).AddComponent<EnergyBar>();
		loader.loadingProgressPercentage = Obj("Loading Percentage", loader.progressBarCanvas).AddComponent<UnityEngine.UI.Text>();
		loader.eventSystem = Obj("EventSystem");
		loader.tutorialBackground = Obj("Tutorial Background");
		loader.tutorialSlides = new GameObject[3];
		for (int i = loader.tutorialSlides.Length - 1; i >= 0; i--) {
			int next = i + 1;
			loader.tutorialSlides[i] = Screen("First Run Slide " + (i + 1), loader.tutorialBackground, false);
			Button("Next Slide " + (i + 1), loader.tutorialSlides[i], () => {
				loader.tutorialSlides[next - 1].SetActive(false);
				if (next < loader.tutorialSlides.Length) loader.tutorialSlides[next].SetActive(true);
				else loader.TutorialFinished();
			});
		}
	}

	/// <summary>FirstPlayable, the game; its objects come with the game's own issues.</summary>
	static void FirstPlayable() {
	}
}
