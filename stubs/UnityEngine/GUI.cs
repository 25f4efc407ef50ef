// Stands in for Unity 4's immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent, GUIUtility, Event, TextEditor): each pass records what it draws and answers the frame's clicks and typing.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

	public enum FocusType { Native = 0, Keyboard = 1, Passive = 2 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public char character;
		public Vector2 mousePosition;
		public int button;
		public void Use() { type = EventType.Used; }
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public bool wordWrap = true;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; wordWrap = other.wordWrap; }
		// a plain estimate: 8 px a character, lines of fontSize + 4 (20 when unset)
		public Vector2 CalcSize(GUIContent c)
		{
			string[] lines = GUI.Plain(c.text).Split('\n');
			int w = 0; foreach (string l in lines) w = Math.Max(w, l.Length * 8);
			return new Vector2(w, lines.Length * (fontSize > 0 ? fontSize + 4 : 20));
		}
		public float CalcHeight(GUIContent c, float width)
		{
			int n = 0;
			// No font metrics are used: a wrapped line counts as ceil(8 × length / width) rows. So
			// 25 characters in a 100 px width take 2 rows, which is 40 px when fontSize is unset.
			foreach (string l in GUI.Plain(c.text).Split('\n')) n += wordWrap && width > 0 ? Math.Max(1, (int)Math.Ceiling(l.Length * 8 / width)) : 1;
			return n * (fontSize > 0 ? fontSize + 4 : 20);
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle box = S("box"), label = S("label"), textField = S("textfield"), textArea = S("textarea"), button = S("button"), toggle = S("toggle"), window = S("window"),
			horizontalSlider = S("horizontalslider"), horizontalSliderThumb = S("horizontalsliderthumb"), verticalScrollbar = S("verticalscrollbar"), scrollView = S("scrollview");
		public GUIStyle[] customStyles = new GUIStyle[40];
		public GUISkin() { for (int i = 0; i < customStyles.Length; i++) customStyles[i] = S("custom" + i); }
		static GUIStyle S(string n) => new GUIStyle { name = n };
	}

	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		public int pos, selectPos;
		public void SelectAll() { selectPos = 0; pos = content.text.Length; }
	}

	public static class GUIUtility
	{
		public static int keyboardControl, hotControl;
		internal static Dictionary<KeyValuePair<Type, int>, object> states = new Dictionary<KeyValuePair<Type, int>, object>();
		public static object GetStateObject(Type t, int controlID)
		{
			var k = new KeyValuePair<Type, int>(t, controlID);
			if (!states.TryGetValue(k, out object o)) states[k] = o = Activator.CreateInstance(t);
			if (o is TextEditor te && GUI.fieldText.TryGetValue(controlID, out string s)) te.content.text = s;
			return o;
		}
	}

	public class GUIRecord
	{
		public string kind, text, style;
		public Rect rect;
		public bool on;
		static string F(float f) => f.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
		public override string ToString() => kind + " [" + F(rect.x) + "," + F(rect.y) + " " + F(rect.width) + "x" + F(rect.height) + "] \"" + text + "\"" + (on ? " (on)" : "") + (text == "" && style != null ? " style=" + style : "");
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>
		/// Nothing is drawn. Each pass lists the controls it would draw as GUIRecords, and EndPass
		/// publishes the finished list here, with window records last.
		/// </summary>
		public static List<GUIRecord> records = new List<GUIRecord>();
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true, changed;
		public static int depth, focusedWindow = -1;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static GUISkin skinValue, defaultSkin = new GUISkin();
		public static GUISkin skin { get => skinValue ?? defaultSkin; set => skinValue = value; }

		static List<GUIRecord> drawing = new List<GUIRecord>(), windowRecords = new List<GUIRecord>();
		static List<Rect> windows = new List<Rect>(), lastWindows = new List<Rect>();
		static Stack<KeyValuePair<Vector2, Rect>> groups = new Stack<KeyValuePair<Vector2, Rect>>();
		static Vector2 origin, mouse, lastMouse, winMove;
		static Rect clip, winRect;
		static int nextId, windowDepth;
		static string nextName;
		static Dictionary<string, int> names = new Dictionary<string, int>();
		internal static Dictionary<int, string> fieldText = new Dictionary<int, string>();
		static bool down, up, held;
		static KeyCode[] allKeys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

		// ---- the pass, called by the engine around every OnGUI ----
		public static void BeginPass()
		{
			drawing = new List<GUIRecord>(); windowRecords = new List<GUIRecord>(); windows = new List<Rect>(); groups.Clear(); names.Clear(); fieldText.Clear();
			origin = Vector2.zero; clip = new Rect(0, 0, Screen.width, Screen.height); nextId = 0; nextName = null; windowDepth = 0;
			ResetState(); changed = false;
			mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			down = Input.GetMouseButtonDown(0); up = Input.GetMouseButtonUp(0); held = Input.GetMouseButton(0);
			// Only one event is made per pass, picked in the order below, and its character is the
			// first of Input.inputString. Unity calls OnGUI once per event, with Layout and
			// Repaint passes of their own.
			var e = new Event { mousePosition = mouse, button = Input.GetMouseButtonDown(1) || Input.GetMouseButtonUp(1) ? 1 : 0 };
			KeyCode k = Array.Find(allKeys, c => c != KeyCode.None && c < KeyCode.Mouse0 && Input.GetKeyDown(c));
			if (down || Input.GetMouseButtonDown(1)) e.type = EventType.MouseDown;
			else if (up || Input.GetMouseButtonUp(1)) e.type = EventType.MouseUp;
			else if (k != KeyCode.None || Input.inputString.Length > 0) { e.type = EventType.KeyDown; e.keyCode = k; e.character = Input.inputString.Length > 0 ? Input.inputString[0] : '\0'; }
			else if (Input.GetAxis("Mouse ScrollWheel") != 0) e.type = EventType.ScrollWheel;
			else if (held) e.type = EventType.MouseDrag;
			Event.current = e;
		}

		// what Unity resets before each behaviour's OnGUI
		public static void ResetState() { matrix = Matrix4x4.identity; skinValue = null; color = backgroundColor = contentColor = Color.white; enabled = true; }

		public static void EndPass()
		{
			drawing.AddRange(windowRecords); records = drawing; lastWindows = windows; lastMouse = mouse;
			if (down && GUIUtility.hotControl == 0) GUIUtility.keyboardControl = 0; // a press on no control takes the keyboard focus away
			if (!held) GUIUtility.hotControl = 0;
		}

		// ---- geometry and input ----
		internal static string Plain(string s) => s == null ? "" : Regex.Replace(s, "</?(b|i|size|color)(=[^>]*)?>", "");
		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(origin.x + r.x, origin.y + r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(origin.x + r.xMax, origin.y + r.yMax, 0));
			return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
		}
		static Rect Clip(Rect r) => Rect.MinMaxRect(Mathf.Max(r.xMin, clip.xMin), Mathf.Max(r.yMin, clip.yMin), Mathf.Min(r.xMax, clip.xMax), Mathf.Min(r.yMax, clip.yMax));
		static GUIRecord Record(string kind, Rect r, string text, GUIStyle style = null)
		{
			Rect s = Clip(ToScreen(r));
			// Rich text tags are stripped rather than rendered. A record clipped to an empty rect
			// is still returned but is not listed.
			var rec = new GUIRecord { kind = kind, rect = s, text = Plain(text), style = style?.name };
			if (s.width > 0 && s.height > 0) drawing.Add(rec);
			return rec;
		}
		static string Text(GUIContent c) => c == null ? "" : c.image != null ? c.image.name : c.text;
		// A control takes the mouse press that falls on it first (not under a window it is not in); returns its id.
		static int Control(Rect visible, bool focusable)
		{
			int id = ++nextId;
			if (nextName != null) { names[nextName] = id; nextName = null; }
			bool blocked = windowDepth == 0 && lastWindows.Exists(w => w.Contains(mouse));
			if (down && Event.current.type == EventType.MouseDown && enabled && !blocked && visible.Contains(mouse))
			{
				GUIUtility.hotControl = id; Event.current.Use();
				if (focusable) GUIUtility.keyboardControl = id;
			}
			return id;
		}
		static bool Released(int id, Rect visible) => up && GUIUtility.hotControl == id && visible.Contains(mouse);

		// ---- controls ----
		public static void Label(Rect r, string text, GUIStyle style = null) { Record("Label", r, text, style); }
		public static void Label(Rect r, Texture image, GUIStyle style = null) { Record("Label", r, image != null ? image.name : "", style); }
		public static void Label(Rect r, GUIContent content, GUIStyle style = null) { Record("Label", r, Text(content), style); }
		public static void Box(Rect r, string text, GUIStyle style = null) { Record("Box", r, text, style); }
		public static void Box(Rect r, Texture image, GUIStyle style = null) { Record("Box", r, image != null ? image.name : "", style); }
		public static void Box(Rect r, GUIContent content, GUIStyle style = null) { Record("Box", r, Text(content), style); }
		public static bool Button(Rect r, string text, GUIStyle style = null) => Button(r, new GUIContent(text), style);
		public static bool Button(Rect r, Texture image, GUIStyle style = null) => Button(r, new GUIContent(image), style);
		public static bool Button(Rect r, GUIContent content, GUIStyle style = null)
		{
			Rect v = Record("Button", r, Text(content), style).rect;
			bool hit = Released(Control(v, false), v);
			if (hit) changed = true;
			return hit;
		}
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style = null)
		{
			GUIRecord rec = Record("Toggle", r, text, style);
			if (Released(Control(rec.rect, false), rec.rect)) { value = !value; changed = true; }
			rec.on = value;
			return value;
		}
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			GUIRecord rec = Record("HorizontalSlider", r, "");
			int id = Control(rec.rect, false);
			if (GUIUtility.hotControl == id && (held || up))
			{
				Rect s = ToScreen(r);
				float v = left + Mathf.Clamp01((mouse.x - s.x) / s.width) * (right - left);
				if (v != value) { value = v; changed = true; }
			}
			rec.text = value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
			return value;
		}
		public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount, GUIStyle style = null)
		{
			int rows = (texts.Length + xCount - 1) / Math.Max(1, xCount);
			float w = r.width / xCount, h = r.height / Math.Max(1, rows);
			for (int i = 0; i < texts.Length; i++)
			{
				GUIRecord rec = Record("SelectionGrid", new Rect(r.x + i % xCount * w, r.y + i / xCount * h, w, h), texts[i]);
				int id = Control(rec.rect, false);
				if (GUIUtility.hotControl == id && (held || up) && rec.rect.Contains(mouse) && selected != i) { selected = i; changed = true; }
				rec.on = i == selected;
			}
			return selected;
		}
		/// <summary>
		/// Unity draws fields in the given style. Here the style argument of these four overloads
		/// is dropped, so field records carry no style name.
		/// </summary>
		public static string TextField(Rect r, string text, GUIStyle style = null) => Field("TextField", r, text, -1, false);
		public static string TextField(Rect r, string text, int maxLength, GUIStyle style = null) => Field("TextField", r, text, maxLength, false);
		public static string TextArea(Rect r, string text, GUIStyle style = null) => Field("TextArea", r, text, -1, true);
		public static string TextArea(Rect r, string text, int maxLength, GUIStyle style = null) => Field("TextArea", r, text, maxLength, true);
		// the focused field takes Input.inputString ("\b" deletes; a selection made by TextEditor.SelectAll is replaced)
		static string Field(string kind, Rect r, string text, int maxLength, bool multiline)
		{
			text = text ?? "";
			GUIRecord rec = Record(kind, r, "");
			int id = Control(rec.rect, true);
			string typed = Input.inputString;
			if (GUIUtility.keyboardControl == id && typed.Length > 0 && enabled)
			{
				string t = text;
				if (GUIUtility.states.TryGetValue(new KeyValuePair<Type, int>(typeof(TextEditor), id), out object o) && o is TextEditor te && te.pos != te.selectPos)
				{
					int a = Mathf.Clamp(Math.Min(te.pos, te.selectPos), 0, t.Length), b = Mathf.Clamp(Math.Max(te.pos, te.selectPos), 0, t.Length);
					t = t.Remove(a, b - a); te.pos = te.selectPos = 0;
				}
				// Typed text always goes to the end, and backspace cuts the last character. Unity
				// edits at the cursor and also takes arrow and other editing keys.
				foreach (char c in typed)
				{
					if (c == '\b') { if (t.Length > 0) t = t.Substring(0, t.Length - 1); }
					else if (c == '\n' || c == '\r') { if (multiline) t += "\n"; }
					else if (c >= ' ' && (maxLength < 0 || t.Length < maxLength)) t += c;
				}
				if (t != text) { text = t; changed = true; }
			}
			fieldText[id] = text;
			rec.text = text; rec.on = GUIUtility.keyboardControl == id;
			return text;
		}

		// ---- groups, scroll views, windows ----
		public static void BeginGroup(Rect r)
		{
			groups.Push(new KeyValuePair<Vector2, Rect>(origin, clip));
			clip = Clip(ToScreen(r)); origin += new Vector2(r.x, r.y);
		}
		public static void EndGroup() { if (groups.Count == 0) return; var g = groups.Pop(); origin = g.Key; clip = g.Value; }
		// the wheel scrolls it; a vertical bar at its right edge can be dragged
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view)
		{
			float maxY = Mathf.Max(0, view.height - position.height), maxX = Mathf.Max(0, view.width - position.width);
			Rect s = Clip(ToScreen(position));
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if (wheel != 0 && s.Contains(mouse)) scroll.y -= wheel * 400;
			GUIRecord rec = null;
			if (maxY > 0)
			{
				// Only a vertical bar exists here. Horizontal scroll is clamped but has no bar,
				// unlike Unity, which adds a horizontal scrollbar for a wider view.
				Rect bar = new Rect(position.xMax - 15, position.y, 15, position.height);
				rec = Record("Scrollbar", bar, "");
				int id = Control(rec.rect, false);
				if (GUIUtility.hotControl == id && (held || up)) { Rect b = ToScreen(bar); scroll.y = Mathf.Clamp01((mouse.y - b.y) / b.height) * maxY; }
			}
			scroll = new Vector2(Mathf.Clamp(scroll.x, 0, maxX), Mathf.Clamp(scroll.y, 0, maxY));
			if (rec != null) rec.text = Mathf.RoundToInt(scroll.y) + "/" + Mathf.RoundToInt(maxY);
			BeginGroup(position);
			origin -= scroll;
			return scroll;
		}
		public static void EndScrollView() { EndGroup(); }
		public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style = null)
		{
			int first = drawing.Count;
			GUIRecord rec = Record("Window", r, title);
			windows.Add(rec.rect);
			Rect outer = winRect; winRect = rec.rect; winMove = Vector2.zero;
			BeginGroup(r); windowDepth++;
			try { func(id); } finally { windowDepth--; EndGroup(); winRect = outer; }
			// windows show over the rest of the GUI, so they are listed last
			windowRecords.AddRange(drawing.GetRange(first, drawing.Count - first)); drawing.RemoveRange(first, drawing.Count - first);
			return new Rect(r.x + winMove.x / matrix.m00, r.y + winMove.y / matrix.m11, r.width, r.height);
		}
		// dragging the window where no control of it took the press moves it
		public static void DragWindow() { if (GUIUtility.hotControl == Control(winRect, false) && held) winMove = mouse - lastMouse; }
		/// <summary>
		/// Only the id is stored, and window records are not reordered. Unity raises the focused
		/// window above the others.
		/// </summary>
		public static void FocusWindow(int id) { focusedWindow = id; }
		public static void BringWindowToFront(int id) { focusedWindow = id; }
		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { GUIUtility.keyboardControl = name != null && names.TryGetValue(name, out int id) ? id : 0; }
		public static string GetNameOfFocusedControl() { foreach (var p in names) if (p.Value == GUIUtility.keyboardControl) return p.Key; return ""; }
	}
}
