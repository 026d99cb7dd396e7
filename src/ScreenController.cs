using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches between GameScreens. New replaces every shown screen with the target; Overlay shows the
/// target over the shown screens; Remove takes a screen away. The overlay mode says what happens to
/// the screens beneath an overlay: Deactivate hides them while the overlay shows, and Activate on
/// Remove shows again the screens that the overlay had hidden.
/// </summary>
public static class ScreenController
{
	public enum TransitionType
	{
		New,
		Remove,
		Overlay
	}

	public enum OverlayMode
	{
		Activate,
		Deactivate
	}

	/// <summary>
	/// For each overlay shown, the screens it hid, so Remove with Activate can show them again.
	/// </summary>
	static Dictionary<GameScreen, List<GameScreen>> _covered = new Dictionary<GameScreen, List<GameScreen>>();

	public static void ScreenTransition(TransitionType transition, GameScreen screen, OverlayMode mode)
	{
		switch (transition)
		{
			case TransitionType.New:
				// The overlay mode does not apply to New: every shown screen is left. What an overlay
				// covered is kept, so a screen reached from the overlay and left again (credits from
				// the settings) still hands back the screen beneath when the overlay is removed.
				foreach (GameScreen shown in ShownScreens())
				{
					if (shown != screen)
						shown.DeactivateScreen();
				}
				screen.ActivateScreen();
				break;

			case TransitionType.Overlay:
				List<GameScreen> beneath = new List<GameScreen>();
				foreach (GameScreen shown in ShownScreens())
				{
					if (shown != screen)
						beneath.Add(shown);
				}
				if (mode == OverlayMode.Deactivate)
				{
					foreach (GameScreen hidden in beneath)
						hidden.DeactivateScreen();
					// An overlay shown again over itself keeps the screens it hid the first time.
					if (_covered.ContainsKey(screen))
						beneath.AddRange(_covered[screen]);
					_covered[screen] = beneath;
				}
				screen.ActivateScreen();
				break;

			case TransitionType.Remove:
				// A screen already left (by an earlier New) is not deactivated a second time.
				if (IsShown(screen))
					screen.DeactivateScreen();
				List<GameScreen> covered;
				if (_covered.TryGetValue(screen, out covered))
				{
					_covered.Remove(screen);
					if (mode == OverlayMode.Activate)
					{
						foreach (GameScreen hidden in covered)
						{
							// Screens destroyed meanwhile (a scene reload) compare equal to null.
							if (hidden != null)
								hidden.ActivateScreen();
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// The screen is looked up by its GameObject name, inactive screens included.
	/// </summary>
	public static void ScreenTransition(TransitionType transition, string screenName, OverlayMode mode)
	{
		GameScreen screen = FindScreen(screenName);
		if (screen == null)
		{
			Debug.LogError("ScreenController: no GameScreen named " + screenName);
			return;
		}
		ScreenTransition(transition, screen, mode);
	}

	/// <summary>
	/// Attaches the script to the ScreenElement on its object or nearest parent, so the screen
	/// enables it (and sends it Reset when the element resets) on every activation.
	/// </summary>
	public static void RegisterScriptToScreenElement(MonoBehaviour script)
	{
		for (Transform t = script.transform; t != null; t = t.parent)
		{
			ScreenElement element = t.GetComponent<ScreenElement>();
			if (element != null)
			{
				element.AddScript(script);
				return;
			}
		}
		Debug.LogWarning("ScreenController: no ScreenElement above " + script.gameObject.name);
	}

	static GameScreen FindScreen(string screenName)
	{
		foreach (Object found in Resources.FindObjectsOfTypeAll(typeof(GameScreen)))
		{
			GameScreen screen = (GameScreen)found;
			if (screen.gameObject.name == screenName)
				return screen;
		}
		return null;
	}

	/// <summary>
	/// Shown screens are the active ones whose camera is on (GameScreen.Visible).
	/// </summary>
	static List<GameScreen> ShownScreens()
	{
		List<GameScreen> shown = new List<GameScreen>();
		foreach (Object found in Object.FindObjectsOfType(typeof(GameScreen)))
		{
			GameScreen screen = (GameScreen)found;
			if (IsShown(screen))
				shown.Add(screen);
		}
		return shown;
	}

	static bool IsShown(GameScreen screen)
	{
		return screen.gameObject.activeInHierarchy && screen.Visible;
	}
}
