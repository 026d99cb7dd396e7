// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIStyle, GUISkin; engine not available here): each pass records the controls drawn in GUI.Controls, and a button returns true for a click inside its rect or for a press queued by label.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One control drawn in the last OnGUI pass (stand-in record): kind, text and screen rect (GUI coordinates, origin top left).</summary>
	public class GUIControl
	{
		public string Kind;
		public string Text;
		public Rect Rect;
		public bool Enabled;
		public override string ToString() { return Kind + " \"" + Text + "\"" + (Enabled ? "" : " (disabled)"); }
	}

	[System.Serializable]
	public class GUIStyle
	{
		internal string name = "";
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUISkin() { button = new GUIStyle { name = "button" }; }

		public GUIStyle button { get; private set; }

		/// <summary>The style of that name; a skin without it gets a blank one of that name.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			if (button != null && button.name == styleName) return button;
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public static class GUI
	{
		static GUI() { Runtime.Resetting += () => { queued.Clear(); BeginPass(); EndPass(); }; }

		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current;
		static readonly List<KeyValuePair<string, int>> queued = new List<KeyValuePair<string, int>>(), pending = new List<KeyValuePair<string, int>>();
		static readonly Dictionary<string, int> seen = new Dictionary<string, int>();

		/// <summary>The controls recorded in the current or last OnGUI pass, in drawing order.</summary>
		public static readonly List<GUIControl> Controls = new List<GUIControl>();

		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }
		public static bool enabled { get; set; } = true;

		public static void Label(Rect position, string text) { Record("Label", text, Offset(position)); }

		public static bool Button(Rect position, string text) { return Clicked(Record("Button", text, Offset(position))); }

		/// <summary>Queues a press for the next OnGUI pass: the index-th enabled button labelled so (0 = the first) returns true once.</summary>
		public static void Press(string label, int index = 0) { queued.Add(new KeyValuePair<string, int>(label ?? "", index)); }

		/// <summary>Engine-core calls it before each OnGUI pass.</summary>
		internal static void BeginPass()
		{
			Controls.Clear();
			seen.Clear();
			pending.Clear();
			pending.AddRange(queued);
			queued.Clear();
			current = null;
			enabled = true;
			GUILayout.ResetLayout();
		}

		/// <summary>Engine-core calls it after each OnGUI pass; presses that found no button are dropped.</summary>
		internal static void EndPass()
		{
			pending.Clear();
			GUILayout.ResetLayout();
		}

		internal static Rect Offset(Rect r) { Vector2 o = GUILayout.AreaOrigin; return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }

		internal static GUIControl Record(string kind, string text, Rect rect)
		{
			var c = new GUIControl { Kind = kind, Text = text ?? "", Rect = rect, Enabled = enabled };
			Controls.Add(c);
			return c;
		}

		internal static bool Clicked(GUIControl c)
		{
			if (!c.Enabled) return false;
			int n;
			seen.TryGetValue(c.Text, out n);
			seen[c.Text] = n + 1;
			int i = pending.FindIndex(p => p.Key == c.Text && p.Value == n);
			if (i >= 0) { pending.RemoveAt(i); return true; }
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && c.Rect.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}

	/// <summary>Automatic layout: controls are placed one after another in areas and horizontal or vertical groups.</summary>
	public static class GUILayout
	{
		const float LineHeight = 21f, Gap = 4f;

		class Group
		{
			public Vector2 origin, cursor, extent;
			public bool horizontal, area;
		}

		static readonly Stack<Group> groups = new Stack<Group>();

		internal static void ResetLayout() { groups.Clear(); }

		internal static Vector2 AreaOrigin
		{
			get { foreach (Group g in groups) if (g.area) return g.origin; return Vector2.zero; }
		}

		static Group Top
		{
			get
			{
				if (groups.Count == 0) groups.Push(new Group());
				return groups.Peek();
			}
		}

		static Rect Place(float width, float height)
		{
			Group g = Top;
			var r = new Rect(g.origin.x + g.cursor.x, g.origin.y + g.cursor.y, width, height);
			Advance(g, width, height);
			return r;
		}

		static void Advance(Group g, float width, float height)
		{
			if (g.horizontal) { g.cursor.x += width + Gap; g.extent.x = g.cursor.x; g.extent.y = Mathf.Max(g.extent.y, height); }
			else { g.cursor.y += height + Gap; g.extent.y = g.cursor.y; g.extent.x = Mathf.Max(g.extent.x, width); }
		}

		static Rect TextRect(string text) { return Place(Mathf.Max(7f * (text ?? "").Length + 12f, 20f), LineHeight); }

		public static void BeginArea(Rect screenRect)
		{
			Vector2 o = AreaOrigin;
			groups.Push(new Group { origin = new Vector2(o.x + screenRect.x, o.y + screenRect.y), area = true });
		}

		public static void EndArea() { Pop(true); }

		public static void BeginHorizontal() { Begin(true); }
		public static void EndHorizontal() { Pop(false); }
		public static void BeginVertical() { Begin(false); }
		public static void EndVertical() { Pop(false); }

		static void Begin(bool horizontal)
		{
			Group parent = Top;
			groups.Push(new Group { origin = new Vector2(parent.origin.x + parent.cursor.x, parent.origin.y + parent.cursor.y), horizontal = horizontal });
		}

		static void Pop(bool area)
		{
			if (groups.Count == 0) return;
			Group g = groups.Pop();
			if (!area && groups.Count > 0) Advance(groups.Peek(), g.extent.x, g.extent.y);
		}

		public static void Space(float pixels)
		{
			Group g = Top;
			if (g.horizontal) g.cursor.x += pixels; else g.cursor.y += pixels;
		}

		public static void Label(string text) { GUI.Record("Label", text, TextRect(text)); }
		public static void Label(string text, GUIStyle style) { GUI.Record("Label", text, TextRect(text)); }
		public static void Label(Texture image) { GUI.Record("Image", image != null ? image.name : "", Place(64f, 64f)); }
		public static void Box(string text, GUIStyle style) { GUI.Record("Box", text, TextRect(text)); }
		public static bool Button(string text) { return GUI.Clicked(GUI.Record("Button", text, TextRect(text))); }
		public static bool Button(string text, GUIStyle style) { return GUI.Clicked(GUI.Record("Button", text, TextRect(text))); }
	}
}
