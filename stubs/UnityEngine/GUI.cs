// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI). OnGUI runs as a plain
// pass once a frame; each control is recorded as drawn, and what the host asked for (press a
// button, pick a grid item, flip a toggle, type into a text field) is answered as a user's input.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public static GUIStyle none { get { return new GUIStyle(); } }
		public int fontSize;
	}

	public static class GUI
	{
		public sealed class Control
		{
			public string kind, label, value;
			public Rect rect;
			public bool enabled;
			public override string ToString() { return kind + " \"" + label + "\"" + (value != null ? " = " + value : "") + (enabled ? "" : " (disabled)"); }
		}

		public static bool enabled = true;
		public static Color color = Color.white;
		public static int depth;
		/// <summary>The controls of the last finished pass, in the order they were drawn.</summary>
		public static List<Control> Drawn = new List<Control>();
		static List<Control> pass = new List<Control>();
		static readonly List<string> presses = new List<string>();
		static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		static int textFields;

		/// <summary>The presses that matched no control in the last pass; they are dropped.</summary>
		public static List<string> Dropped = new List<string>();

		/// <summary>Press the button, toggle or grid item with this text in the next pass; "@N"
		/// presses the N-th control drawn (from 0), for buttons that have no text.</summary>
		public static void Press(string label) { presses.Add(label); }
		/// <summary>Type text into the n-th text field (0-based, in drawing order) in the next pass.</summary>
		public static void Type(int textField, string text) { typed[textField] = text; }

		internal static void BeginPass() { pass = new List<Control>(); textFields = 0; enabled = true; }
		internal static void EndPass() { Drawn = pass; Dropped = new List<string>(presses); presses.Clear(); }

		static Control Add(string kind, Rect r, string label, string value)
		{
			Control c = new Control { kind = kind, rect = r, label = label ?? string.Empty, value = value, enabled = enabled };
			pass.Add(c);
			return c;
		}
		static bool Take(string label)
		{
			string at = "@" + (pass.Count - 1);
			if (!enabled || label == null || !presses.Contains(label) && !presses.Contains(at)) return false;
			if (!presses.Remove(label)) presses.Remove(at);
			return true;
		}

		public static bool Button(Rect r, string text) { Add("Button", r, text, null); return Take(text); }
		public static void Box(Rect r, string text) { Add("Box", r, text, null); }
		public static void Label(Rect r, string text) { Add("Label", r, text, null); }
		public static void Label(Rect r, string text, GUIStyle style) { Add("Label", r, text, null); }
		public static bool Toggle(Rect r, bool value, string text)
		{
			Add("Toggle", r, text, value.ToString());
			return Take(text) ? !value : value;
		}
		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount)
		{
			Add("SelectionGrid", r, string.Join("|", texts), selected >= 0 && selected < texts.Length ? texts[selected] : selected.ToString());
			for (int i = 0; i < texts.Length; i++) if (Take(texts[i])) return i;
			return selected;
		}
		public static string TextField(Rect r, string text)
		{
			int n = textFields++;
			Add("TextField", r, "#" + n, text);
			string t;
			if (enabled && typed.TryGetValue(n, out t)) { typed.Remove(n); return t; }
			return text;
		}
		public static string TextArea(Rect r, string text) { return TextField(r, text); }
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			Add("Slider", r, string.Empty, value.ToString());
			return value;
		}
		public static void BeginGroup(Rect r) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return scroll; }
		public static void EndScrollView() { }
	}
}
