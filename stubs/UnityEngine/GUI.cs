// Plain stand-in for the engine's immediate-mode GUI: nothing is drawn, each call is recorded, and a queued click presses buttons.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; }
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public string name { get; set; } = "";

		public GUIStyle() { }

		// As the engine: a string names a style of the current skin.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle[] customStyles = new GUIStyle[0];

		// A name the skin lacks gets a plain style of that name.
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in customStyles ?? new GUIStyle[0])
				if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			return new GUIStyle { name = styleName };
		}
	}

	// One recorded GUI call; rect is on screen, after the group offsets.
	public class GUIDraw
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture texture;
		public GUIStyle style;
		public Color color;
	}

	public static class GUI
	{
		internal static readonly List<GUIDraw> drawn = new List<GUIDraw>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		static Vector2? queuedClick, click;
		static GUISkin m_Skin, defaultSkin;

		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static int depth { get; set; }

		public static GUISkin skin
		{
			get { return m_Skin ?? (m_Skin = defaultSkin ?? (defaultSkin = new GUISkin { name = "GameSkin" })); }
			set { m_Skin = value; }
		}

		internal static void QueueClick(Vector2 point) { queuedClick = point; }

		internal static void BeginPass()
		{
			drawn.Clear();
			groups.Clear();
			offset = new Vector2(0f, 0f);
			color = new Color(1f, 1f, 1f, 1f);
			depth = 0;
			click = queuedClick;
			queuedClick = null;
		}

		internal static void EndPass() { click = null; }

		internal static void ResetState()
		{
			BeginPass();
			click = null;
			m_Skin = null;
		}

		static Rect Record(string kind, Rect position, string text, Texture texture, GUIStyle style)
		{
			Rect r = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			drawn.Add(new GUIDraw { kind = kind, rect = r, text = text, texture = texture, style = style, color = color });
			return r;
		}

		public static void Box(Rect position, string text) { Record("Box", position, text, null, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style == null ? null : style.normal.background, style); }
		public static void Label(Rect position, string text) { Record("Label", position, text, null, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null, style); }
		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, image, null); }

		// True when this pass's click lies inside; the first such button uses the click up.
		public static bool Button(Rect position, string text)
		{
			Rect r = Record("Button", position, text, null, null);
			if (click == null) return false;
			Vector2 p = click.Value;
			if (p.x < r.x || p.x >= r.x + r.width || p.y < r.y || p.y >= r.y + r.height) return false;
			click = null;
			return true;
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { if (groups.Count > 0) offset = groups.Pop(); }
	}
}
