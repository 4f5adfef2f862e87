// Stand-in for Unity's input and immediate-mode GUI. The host feeds keys, the mouse (or a touch),
// the device's tilt and typed text; GUI calls keep what they drew in the last frame for the host to print.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum KeyCode { Space = 32, Escape = 27, Q = 113, RightArrow = 275, LeftArrow = 276 }

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDown, mouseUp;

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		// The host's side: what the player does before the next frame. A key is pressed and released within it.
		public static void PressKey(KeyCode key) => down.Add(key);
		public static void Touch(string action, float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			if (action == "down") { mouseDown = true; mouseHeld = true; }
			if (action == "up") { mouseUp = true; mouseHeld = false; }
		}
		public static void Tilt(float x) => acceleration = new Vector3(x, acceleration.y, acceleration.z);

		internal static EventType FrameEvent() => mouseDown ? EventType.MouseDown : mouseUp ? EventType.MouseUp : down.Count > 0 ? EventType.KeyDown : EventType.Repaint;
		internal static void EndFrame() { down.Clear(); mouseDown = mouseUp = false; }
		internal static void Reset() { EndFrame(); mouseHeld = false; mousePosition = acceleration = Vector3.zero; }
	}

	public enum TouchScreenKeyboardType { Default }

	// The on-screen keyboard: the host's typed text becomes its text, and then it is done.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard current;
		public string text;
		public bool active, done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default) =>
			current = new TouchScreenKeyboard { text = text, active = true };
		public static bool Type(string text)
		{
			if (current == null || !current.active) return false;
			current.text = text;
			current.done = true;
			current.active = false;
			return true;
		}
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7 }
	public class Event
	{
		public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
		public EventType type;
	}

	public enum TextAnchor { UpperLeft, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum FontStyle { Normal, Bold }

	[Serializable] public class GUIStyleState { public Color textColor = Color.black; }
	[Serializable] public class RectOffset { public int left, right; }
	public class GUIContent { public string text; public GUIContent(string text) { this.text = text; } }

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;

		// No fonts are measured here: a character is taken as 0.55 of the font size wide.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			return new Vector2(content.text.Length * size * 0.55f + padding.left + padding.right, size * 1.25f);
		}
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		internal static readonly List<string> drawn = new List<string>();

		internal static Vector2 GroupOffset => groups.Count > 0 ? groups.Peek() : Vector2.zero;
		internal static void Begin() { color = Color.white; matrix = Matrix4x4.identity; groups.Clear(); }

		// What OnGUI drew in the last frame: each item with its rect and where to touch it (origin bottom left).
		public static IReadOnlyList<string> Drawn => drawn;

		static void Record(string what, Rect r, float alpha)
		{
			Vector2 o = GroupOffset;
			Vector3 centre = matrix.MultiplyPoint(new Vector3(r.x + o.x + r.width / 2, r.y + o.y + r.height / 2, 0));
			drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} rect({1:F0},{2:F0},{3:F0},{4:F0}) alpha {5:F2} touch {6:F0} {7:F0}",
				what, r.x + o.x, r.y + o.y, r.width, r.height, alpha, centre.x, Screen.height - centre.y));
		}

		public static void DrawTexture(Rect position, Texture image) => Record("texture " + (image ? image.name : "(none)"), position, color.a);
		public static void Label(Rect position, string text, GUIStyle style) => Record("label \"" + text + "\"", position, color.a * style.normal.textColor.a);
		public static string TextField(Rect position, string text, GUIStyle style)
		{
			Record("textfield \"" + text + "\"", position, color.a * style.normal.textColor.a);
			return text;
		}

		// True while the mouse is held on it, and in the frame it is let go over it.
		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			Vector2 mouse = GUIUtility.ScreenToGUIPoint(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			return (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && position.Contains(mouse);
		}

		public static void BeginGroup(Rect position) => groups.Push(GroupOffset + new Vector2(position.x, position.y));
		public static void EndGroup() => groups.Pop();
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = pivotPoint + GUI.GroupOffset;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => (Vector2)GUI.matrix.inverse.MultiplyPoint(screenPoint) - GUI.GroupOffset;
	}
}
