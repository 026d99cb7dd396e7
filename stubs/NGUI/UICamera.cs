// Stand-in for NGUI's UICamera (NGUI is not available here): reads the mouse each frame, finds the object under it that a shown screen shows and sends NGUI's press/drag/click messages to it and to genericEventHandler; plus the host's Click/Drag helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Gets a copy of every event, whatever object it went to (also when none was under the pointer).</summary>
	public static GameObject genericEventHandler;
	/// <summary>The object under the pointer this frame (null for none).</summary>
	public static GameObject hoveredObject;
	/// <summary>The camera of the last hit, or the last UI camera tried when nothing was hit.</summary>
	public static Camera currentCamera;

	const float DragThreshold = 4f;   // pixels moved before OnDragStart
	const float ClickThreshold = 10f; // pixels moved after which the release is no click

	static readonly List<UICamera> sList = new List<UICamera>();
	static GameObject sPressed, sForced;
	static bool sHasPress, sDragStarted;
	static Vector2 sLast, sTotal;

	Camera cachedCamera { get { return GetComponent<Camera>(); } }

	// Runtime.Reset (tests) drops the event state with the scene.
	static UICamera()
	{
		Runtime.Resetting += () =>
		{
			sList.Clear();
			sPressed = sForced = genericEventHandler = hoveredObject = null;
			currentCamera = null;
			sHasPress = sDragStarted = false;
		};
	}

	void OnEnable()
	{
		sList.Add(this);
		if (currentCamera == null) currentCamera = cachedCamera;
	}

	void OnDisable() { sList.Remove(this); }

	// The UI cameras by depth, highest first: the first one handles the events, and hits are tried in this order.
	static List<UICamera> Sorted()
	{
		sList.RemoveAll(c => c == null);
		return sList.Where(c => c.cachedCamera != null).OrderByDescending(c => c.cachedCamera.depth).ToList(); // stable: ties keep enable order
	}

	void Update()
	{
		List<UICamera> cams = Sorted();
		if (cams.Count == 0 || cams[0] != this) return;

		Vector2 pos = Input.mousePosition;
		if (sForced != null)
		{
			hoveredObject = sForced;
			Camera fc = CameraFor(sForced);
			if (fc != null) currentCamera = fc;
		}
		else hoveredObject = Raycast(cams, pos);

		if (Input.GetMouseButtonDown(0))
		{
			sPressed = hoveredObject;
			sHasPress = true;
			sDragStarted = false;
			sTotal = Vector2.zero;
			sLast = pos;
			Notify(sPressed, "OnPress", true);
		}
		else if (sHasPress && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			Vector2 delta = pos - sLast;
			sLast = pos;
			if (delta != Vector2.zero)
			{
				sTotal += delta;
				if (!sDragStarted && sTotal.magnitude > DragThreshold)
				{
					sDragStarted = true;
					Notify(sPressed, "OnDragStart", null);
				}
				if (sDragStarted) Notify(sPressed, "OnDrag", delta);
			}
		}

		if (sHasPress && Input.GetMouseButtonUp(0))
		{
			GameObject go = sPressed;
			sHasPress = false;
			sPressed = null;
			if (sDragStarted) Notify(go, "OnDragEnd", null);
			Notify(go, "OnPress", false);
			if (sTotal.magnitude < ClickThreshold && go == hoveredObject) Notify(go, "OnClick", null);
		}
	}

	// The topmost active collider under the screen point: highest panel/widget depth, then nearest the camera.
	static GameObject Raycast(List<UICamera> cams, Vector2 pos)
	{
		foreach (UICamera uc in cams)
		{
			Camera cam = uc.cachedCamera;
			if (!cam.enabled || !uc.gameObject.activeInHierarchy) continue;
			currentCamera = cam;
			GameObject best = null;
			float bestDepth = float.MinValue, bestDist = float.MaxValue;
			Action<GameObject, float> consider = (go, z) =>
			{
				if ((cam.cullingMask & (1 << go.layer)) == 0 || !IsVisible(go)) return;
				float depth = RaycastDepth(go), dist = Mathf.Abs(z - cam.transform.position.z);
				if (depth > bestDepth || (depth == bestDepth && dist < bestDist)) { best = go; bestDepth = depth; bestDist = dist; }
			};

			foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>()) // on active objects only
			{
				if (!c.enabled || c.gameObject.layer == 2) continue; // 2: Ignore Raycast
				Vector3 center, half;
				c.WorldBox(out center, out half);
				Vector3 w = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, center.z - cam.transform.position.z));
				if (Mathf.Abs(w.x - center.x) <= half.x && Mathf.Abs(w.y - center.y) <= half.y) consider(c.gameObject, center.z);
			}

			Vector3 p2 = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, -cam.transform.position.z));
			foreach (Collider2D c2 in Physics2D.OverlapCircleAll(p2, 0f)) // every enabled 2D collider on the point, on active objects
				consider(c2.gameObject, c2.transform.position.z);

			if (best != null) return best;
		}
		return null;
	}

	/// <summary>Whether a press can reach go: the UI camera of the screen it sits on (the one under its root, if any)
	/// is on, and its final alpha, its own widget's and panel's times those of every one above it, is above zero.</summary>
	public static bool IsVisible(GameObject go)
	{
		UICamera screen = go.transform.root.GetComponentInChildren<UICamera>(true);
		float alpha = 1f;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIWidget w = t.GetComponent<UIWidget>();
			UIPanel p = t.GetComponent<UIPanel>();
			alpha *= (w != null ? w.alpha : 1f) * (p != null ? p.alpha : 1f);
		}
		return (screen == null || screen.enabled) && alpha > 0f;
	}

	static float RaycastDepth(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		UIPanel p = go.GetComponentInParent<UIPanel>();
		return (p != null ? p.depth * 1000 : 0) + (w != null ? w.depth : 0);
	}

	// NGUI's Notify: the message to the object, and a copy to the generic handler.
	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy) Send(go, message, arg);
		GameObject g = genericEventHandler;
		if (g != null && g != go && g.activeInHierarchy) Send(g, message, arg);
	}

	static void Send(GameObject go, string message, object arg)
	{
		try
		{
			if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		catch (Exception e) { Debug.LogException(e); }
	}

	// ---- Host helpers (not NGUI API): a tap or a drag on a given object, run through real frames. ----

	/// <summary>
	/// A tap on go as the player would make it: the pointer goes to go's screen point, one frame pressed and one
	/// released, with go as hoveredObject whatever the colliders say; go and genericEventHandler get OnPress(true),
	/// OnPress(false), OnClick (a UIButton on go runs its onClick). Runs two frames (Runtime.Frame). Without an
	/// enabled UICamera the three messages are sent at once. False if go is inactive or its colliders are all disabled.
	/// </summary>
	public static bool Click(GameObject go)
	{
		if (!Tappable(go)) return false;
		Vector3 p = ScreenPointOf(go);
		if (Sorted().Count == 0)
		{
			hoveredObject = go;
			Notify(go, "OnPress", true);
			Notify(go, "OnPress", false);
			Notify(go, "OnClick", null);
			return true;
		}
		sForced = go;
		try
		{
			Input.SetMouse(p, true);
			Runtime.Frame();
			Input.SetMouse(p, false);
			Runtime.Frame();
		}
		finally { sForced = null; }
		return true;
	}

	/// <summary>
	/// A drag that starts on `from` (pressed there whatever the colliders say) and moves in `steps` frames to
	/// toScreen, then releases: `from` and genericEventHandler get OnPress(true), OnDragStart, OnDrag(delta)...,
	/// OnDragEnd, OnPress(false). Runs steps + 2 frames. False if `from` is inactive or its colliders are disabled.
	/// </summary>
	public static bool Drag(GameObject from, Vector3 toScreen, int steps = 10)
	{
		if (!Tappable(from) || Sorted().Count == 0) return false;
		Vector3 p = ScreenPointOf(from);
		steps = Mathf.Max(1, steps);
		sForced = from;
		try
		{
			Input.SetMouse(p, true);
			Runtime.Frame();
		}
		finally { sForced = null; }
		for (int i = 1; i <= steps; ++i)
		{
			Input.SetMouse(Vector3.Lerp(p, toScreen, (float)i / steps), true);
			Runtime.Frame();
		}
		Input.SetMouse(toScreen, false);
		Runtime.Frame();
		return true;
	}

	/// <summary>A drag from `from` that ends on the UI object `to` (where it shows on screen).</summary>
	public static bool Drag(GameObject from, GameObject to, int steps = 10)
	{
		return Tappable(to) && Drag(from, ScreenPointOf(to), steps);
	}

	static bool Tappable(GameObject go) { return go != null && go.activeInHierarchy && CollidersEnabled(go); }

	/// <summary>An enabled collider (3D or 2D) on go, or none at all (scenes here are built without art).</summary>
	internal static bool CollidersEnabled(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		Collider2D c2 = go.GetComponent<Collider2D>();
		return (c == null && c2 == null) || (c != null && c.enabled) || (c2 != null && c2.enabled);
	}

	// The UI camera that renders go's layer (else currentCamera, else Camera.main).
	static Camera CameraFor(GameObject go)
	{
		foreach (UICamera uc in Sorted())
			if ((uc.cachedCamera.cullingMask & (1 << go.layer)) != 0) return uc.cachedCamera;
		return currentCamera != null ? currentCamera : Camera.main;
	}

	// Where go shows on screen, through its camera.
	static Vector3 ScreenPointOf(GameObject go)
	{
		Camera cam = CameraFor(go);
		if (cam == null) return Input.mousePosition;
		Vector3 s = cam.WorldToScreenPoint(go.transform.position);
		return new Vector3(s.x, s.y, 0f);
	}
}
