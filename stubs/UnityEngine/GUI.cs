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

		// As the engine: a string names a style of the skin (the stand-in's skins hold none, so a plain style of that name).
		public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
	}

	public class GUISkin : ScriptableObject
	{
	}

	// One recorded GUI call; rect is on screen, after the group offsets.
	public class GUIDraw
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture texture;
		public GUIStyle style;
	}

	public static class GUI
	{
		internal static readonly List<GUIDraw> drawn = new List<GUIDraw>();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		static Vector2? queuedClick, click;

		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static int depth { get; set; }

		public static GUISkin skin { get; set; }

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
			skin = null;
		}

		static Rect Record(string kind, Rect position, string text, Texture texture, GUIStyle style)
		{
			Rect r = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			drawn.Add(new GUIDraw { kind = kind, rect = r, text = text, texture = texture, style = style });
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
