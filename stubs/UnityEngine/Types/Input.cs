// Stand-in for Unity's UnityEngine.Input, KeyCode, Touch and TouchPhase (engine not available here): the host feeds mouse and keys; edges are derived per frame.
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
		static bool liveButton, frameButton, downEvent, upEvent, downNow, upNow; // the left button, the only one fed
		static readonly HashSet<KeyCode> liveKeys = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>(),
			keyDownEvents = new HashSet<KeyCode>(), keysDownNow = new HashSet<KeyCode>();

		/// <summary>Pointer position in screen pixels (origin bottom left), as of the current frame.</summary>
		public static Vector3 mousePosition { get; private set; }
		/// <summary>The stand-in is a desktop player: no touches.</summary>
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new System.ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button) { return button == 0 && frameButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }
		public static bool GetKey(KeyCode key) { return keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDownNow.Contains(key); }

		/// <summary>No axis is fed here: every axis reads 0.</summary>
		public static float GetAxis(string axisName) { return 0f; }

		// ---- feed API (host / engine-core) ----

		/// <summary>Pointer at a screen position with the left button held or not; the change shows from the next frame.</summary>
		public static void SetMouse(Vector3 screenPos, bool leftDown)
		{
			liveMouse = screenPos;
			if (leftDown && !liveButton) downEvent = true;
			if (!leftDown && liveButton) upEvent = true;
			liveButton = leftDown;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			bool held = liveKeys.Contains(key);
			if (down && !held) { keyDownEvents.Add(key); liveKeys.Add(key); }
			if (!down && held) liveKeys.Remove(key);
		}

		/// <summary>Called by the frame loop at each frame start: takes the fed state and the edges since the last frame.</summary>
		internal static void BeginFrame()
		{
			mousePosition = liveMouse;
			downNow = downEvent;
			upNow = upEvent;
			frameButton = liveButton;
			downEvent = upEvent = false;
			keysNow.Clear(); keysNow.UnionWith(liveKeys);
			keysDownNow.Clear(); keysDownNow.UnionWith(keyDownEvents); keysNow.UnionWith(keyDownEvents);
			keyDownEvents.Clear();
		}

		// Back to no input (Runtime.Reset).
		static void ResetState()
		{
			liveMouse = mousePosition = Vector3.zero;
			liveButton = frameButton = downEvent = upEvent = downNow = upNow = false;
			foreach (var s in new[] { liveKeys, keysNow, keyDownEvents, keysDownNow }) s.Clear();
		}
	}
}
