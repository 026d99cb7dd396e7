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
		Runtime.RegisterScene("LevelEditor", LevelEditor);
		RegisterDemoScenes();
	}

	/// <summary>The Playblazer demo scenes (Welcome, Dashboard, Leaderboards, CoreGame, Challenge, Matchmaking).</summary>
	static partial void RegisterDemoScenes();

	/// <summary>The names of the shown screens: the builders' marked ones and the game's GameScreens.</summary>
	public static IEnumerable<string> ShownScreens() {
		screens.RemoveAll(go => go == null);
		return screens.Where(go => go.activeInHierarchy).Select(go => go.name)
			.Concat(UnityEngine.Object.FindObjectsOfType<GameScreen>().Where(s => s.Visible).Select(s => s.name)).Distinct();
	}

	/// <summary>False for what sits on a screen that is not shown (its camera is off) or on a see-through panel.</summary>
	public static bool OnShownScreen(Component c) {
		UIPanel panel = c.GetComponentInParent<UIPanel>();
		return UICamera.IsVisible(panel != null ? panel.gameObject : c.transform.root.gameObject);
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

	/// <summary>Sets a field as the inspector would, private serialized ones too.</summary>
	static void Set(object target, string field, object value) {
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new ArgumentException(target.GetType() + " has no field " + field);
	}

	/// <summary>What an inspector field left empty holds: a destroyed component, equal to null, that no placeholder
	/// replaces.</summary>
	static T None<T>() where T : Component {
		var go = new GameObject("None");
		T component = go.AddComponent<T>();
		UnityEngine.Object.DestroyImmediate(go, true);
		return component;
	}

	/// <summary>Leaves empty (None) every field of type T that the builder did not set on the component.</summary>
	static void Leave<T>(Component component) where T : Component {
		for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				if (f.FieldType == typeof(T) && f.GetValue(component) == null) f.SetValue(component, None<T>());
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

}
