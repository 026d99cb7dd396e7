// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase (engine not available here): the host feeds mouse, keys and axes; edges are derived per frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27, Plus = 43, Minus = 45, Equals = 61,
		KeypadMinus = 269, KeypadPlus = 270, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Input() { Runtime.Resetting += ResetState; }

		static Vector3 liveMouse;
		static readonly bool[] liveButtons = new bool[3], frameButtons = new bool[3], downEvents = new bool[3], upEvents = new bool[3],
			downNow = new bool[3], upNow = new bool[3];
		static readonly HashSet<KeyCode> liveKeys = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>(),
			keyDownEvents = new HashSet<KeyCode>(), keysDownNow = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> liveAxes = new Dictionary<string, float>(), axesNow = new Dictionary<string, float>();

		/// <summary>Pointer position in screen pixels (origin bottom left), as of the current frame.</summary>
		public static Vector3 mousePosition { get; private set; }
		/// <summary>The stand-in is a desktop player: no touches.</summary>
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new System.ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button) { return Valid(button) && frameButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return Valid(button) && downNow[button]; }
		public static bool GetMouseButtonUp(int button) { return Valid(button) && upNow[button]; }
		public static bool GetKey(KeyCode key) { return keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDownNow.Contains(key); }

		public static float GetAxis(string axisName)
		{
			float v;
			return axesNow.TryGetValue(axisName, out v) ? v : 0f;
		}

		static bool Valid(int button) { return button >= 0 && button < 3; }

		// ---- feed API (host / engine-core) ----

		/// <summary>Pointer at a screen position with the left button held or not; the change shows from the next frame.</summary>
		public static void SetMouse(Vector3 screenPos, bool leftDown)
		{
			liveMouse = screenPos;
			SetButton(0, leftDown);
		}

		static void SetButton(int b, bool down)
		{
			if (down && !liveButtons[b]) downEvents[b] = true;
			if (!down && liveButtons[b]) upEvents[b] = true;
			liveButtons[b] = down;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			bool held = liveKeys.Contains(key);
			if (down && !held) { keyDownEvents.Add(key); liveKeys.Add(key); }
			if (!down && held) liveKeys.Remove(key);
		}

		/// <summary>Value of a named axis (e.g. "Mouse ScrollWheel") for the frames that follow until set again.</summary>
		public static void SetAxis(string axisName, float value) { liveAxes[axisName] = value; }

		/// <summary>Called by the frame loop at each frame start: takes the fed state and the edges since the last frame.</summary>
		internal static void BeginFrame()
		{
			mousePosition = liveMouse;
			for (int b = 0; b < 3; b++)
			{
				downNow[b] = downEvents[b];
				upNow[b] = upEvents[b];
				frameButtons[b] = liveButtons[b];
				downEvents[b] = upEvents[b] = false;
			}
			keysNow.Clear(); keysNow.UnionWith(liveKeys);
			keysDownNow.Clear(); keysDownNow.UnionWith(keyDownEvents); keysNow.UnionWith(keyDownEvents);
			keyDownEvents.Clear();
			axesNow.Clear();
			foreach (var kv in liveAxes) axesNow[kv.Key] = kv.Value;
		}

		// Back to no input (Runtime.Reset).
		static void ResetState()
		{
			liveMouse = mousePosition = Vector3.zero;
			foreach (var a in new[] { liveButtons, frameButtons, downEvents, upEvents, downNow, upNow }) System.Array.Clear(a, 0, a.Length);
			foreach (var s in new[] { liveKeys, keysNow, keyDownEvents, keysDownNow }) s.Clear();
			liveAxes.Clear(); axesNow.Clear();
		}
	}
}
