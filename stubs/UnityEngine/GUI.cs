// Stand-in for the Unity engine: the immediate-mode GUI, which records what it draws for the host.
using System.Collections.Generic;

namespace UnityEngine {
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, KeyDown = 4, Repaint = 7, Layout = 8 }

	public class Event {
		// The event OnGUI is handling; between frames the last Repaint.
		public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
		public EventType type;
		public KeyCode keyCode;
		public char character;
		public int button;
		internal Vector2 screenPosition;
		// Relative to the current GUI group.
		public Vector2 mousePosition => screenPosition - GUI.offset;
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI {
		public static bool enabled = true;
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		internal static Vector2 offset;
		internal static string focused;
		static readonly Stack<Vector2> groups = new();
		static string nextName;

		// State at the start of each OnGUI call.
		internal static void Begin() {
			enabled = true;
			color = Color.white;
			matrix = Matrix4x4.identity;
			offset = Vector2.zero;
			groups.Clear();
			nextName = null;
		}

		public static void Label(Rect position, string text, GUIStyle style) => Record("Label", position, text, style, null);
		public static void Box(Rect position, string text, GUIStyle style) => Record("Box", position, text, style, null);
		public static void DrawTexture(Rect position, Texture image) => Record("Texture", position, null, null, image);

		// True on a mouse-up of the left button inside the rect while enabled.
		public static bool Button(Rect position, string text, GUIStyle style) {
			Record("Button", position, text, style, null);
			Event e = Event.current;
			return enabled && e.type == EventType.MouseUp && e.button == 0 && position.Contains(e.mousePosition);
		}

		public static string TextField(Rect position, string text, GUIStyle style) => Edit("TextField", position, text, '\0', style);
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) =>
			Edit("PasswordField", position, password, maskChar, style);

		public static void SetNextControlName(string name) => nextName = name;
		public static void FocusControl(string name) => focused = name;

		public static void BeginGroup(Rect position) {
			groups.Push(offset);
			offset = offset + new Vector2(position.x, position.y);
		}
		public static void EndGroup() { if (groups.Count > 0) offset = groups.Pop(); }

		// A named field takes focus on a mouse-down inside it; while focused, key-downs type into it.
		static string Edit(string kind, Rect position, string text, char mask, GUIStyle style) {
			Event e = Event.current;
			text = text ?? "";
			if (enabled && nextName != null) {
				if (e.type == EventType.MouseDown && position.Contains(e.mousePosition)) focused = nextName;
				else if (e.type == EventType.KeyDown && focused == nextName) {
					if (e.keyCode == KeyCode.Backspace) { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
					else if (e.character != '\0' && !char.IsControl(e.character)) text += e.character;
				}
			}
			Record(kind, position, mask == '\0' ? text : new string(mask, text.Length), style, null);
			return text;
		}

		static void Record(string kind, Rect r, string text, GUIStyle style, Texture texture) {
			string name = nextName;
			nextName = null;
			if (Event.current.type != EventType.Repaint) return;
			texture = texture ?? style?.normal?.background;
			Engine.Drawn.Add(new DrawnControl {
				Kind = kind, Rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height), Text = text,
				Texture = texture?.name, Focused = name != null && name == focused, Enabled = enabled, Color = color, Matrix = matrix
			});
		}
	}

	public static class GUIUtility {
		// Rotates what is drawn next by angle degrees (clockwise on screen) around pivot (group coordinates).
		public static void RotateAroundPivot(float angle, Vector2 pivot) {
			GUI.matrix = Matrix4x4.RotateZ(angle, pivot + GUI.offset) * GUI.matrix;
		}
	}
}
