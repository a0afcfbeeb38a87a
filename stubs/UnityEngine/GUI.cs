// Stand-in for the Unity engine (not the real UnityEngine): immediate-mode GUI. Each OnGUI pass records
// what is drawn so the host can print the screen; a button or toggle that the host pressed answers in the
// next pass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public GUIStyle textField = new GUIStyle("textfield");
	}

	/// <summary>One control drawn in an OnGUI pass.</summary>
	public class GUIControl
	{
		public string kind, text, style;
		public Rect? rect;
		public bool on;

		public bool Pressable { get { return kind == "button" || kind == "toggle"; } }
		internal bool Same(GUIControl c) { return c.kind == kind && c.text == text && c.style == style; }

		public override string ToString()
		{
			string s = kind + (kind == "toggle" ? (on ? " [x]" : " [ ]") : "") + (text == null ? "" : " \"" + text + "\"");
			if (!string.IsNullOrEmpty(style)) s += " <" + style + ">";
			// Rects built from inspector values left at zero are not finite; they are left out.
			if (rect.HasValue && float.IsFinite(rect.Value.x + rect.Value.y + rect.Value.width + rect.Value.height))
				s += " " + rect.Value;
			return s;
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static Color color = Color.white;
		static List<GUIControl> pass = new List<GUIControl>();
		static GUIControl pressed;
		static int pressedOccurrence;

		/// <summary>What the last OnGUI pass drew, in order.</summary>
		public static List<GUIControl> LastPass { get; private set; } = new List<GUIControl>();

		/// <summary>The host presses control number <paramref name="index"/> of the last pass; it answers in the next one.</summary>
		public static bool Press(int index)
		{
			if (index < 0 || index >= LastPass.Count || !LastPass[index].Pressable) return false;
			pressed = LastPass[index];
			pressedOccurrence = LastPass.Take(index).Count(pressed.Same);
			return true;
		}

		public static int Find(string text) { return LastPass.FindIndex(c => c.Pressable && c.text == text); }

		internal static void Reset() { pass = new List<GUIControl>(); LastPass = new List<GUIControl>(); pressed = null; color = Color.white; }
		internal static void BeginPass() { pass = new List<GUIControl>(); }
		internal static void EndPass() { LastPass = pass; pressed = null; }

		internal static bool Add(string kind, string text, GUIStyle style, Rect? rect, bool on = false)
		{
			GUIControl c = new GUIControl { kind = kind, text = text, style = style == null ? null : style.name, rect = rect, on = on };
			if (color.a < 1 || color.r < 1 || color.g < 1 || color.b < 1) c.text += " " + color;
			pass.Add(c);
			// The pressed control is the same one in this pass: same kind, text and style, as often before it.
			return pressed != null && pressed.Same(c) && pass.Count(pressed.Same) == pressedOccurrence + 1;
		}

		internal static string Name(Texture t) { return t == null ? "(none)" : t.name; }

		public static void Label(Rect position, string text) { Add("label", text, null, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("label", text, style, position); }
		public static bool Button(Rect position, string text) { return Add("button", text, null, position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Add("button", text, style, position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Add("button", Name(image), style, position); }
		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Add("toggle", text, null, position, value)) pass[pass.Count - 1].on = value = !value;
			return value;
		}
		public static void DrawTexture(Rect position, Texture image) { Add("texture", Name(image), null, position); }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();
		public static GUILayoutOption Width(float width) { return option; }
		public static GUILayoutOption Height(float height) { return option; }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void Box(Texture image, params GUILayoutOption[] options) { GUI.Add("box", GUI.Name(image), null, null); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("box", text, style, null); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add("label", text, style, null); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Add("button", text, null, null); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Add("button", text, style, null); }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		/// <summary>The screen rect: the transform's viewport position and scale, then the pixel inset.</summary>
		public Rect ScreenRect
		{
			get
			{
				Vector3 p = transform.position, s = transform.localScale;
				return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y,
					s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
			}
		}

		public bool HitTest(Vector3 screenPosition) { return ScreenRect.Contains(screenPosition); }
	}
}
