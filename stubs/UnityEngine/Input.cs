// Stand-in for UnityEngine.Input and KeyCode: mouse, buttons, keys, typed text and axes as the runner sets them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// This enum holds only a subset of Unity's KeyCode values; Unity also defines members such as
	/// Mouse3 to Mouse6, F13 to F15 and the joystick buttons, which are missing here.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static Vector3 mouse, frameStartMouse, mouseDelta;
		static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), once = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static string typed = "";

		// What the runner sets.
		public static void SetMouse(Vector3 position) { mouse = position; }
		public static void SetButton(int button, bool isHeld)
		{
			if (isHeld && !held[button]) down[button] = true;
			if (!isHeld && held[button]) up[button] = true;
			held[button] = isHeld;
		}
		/// <summary>
		/// Only Backspace adds a control character to inputString here; pressing Return adds
		/// nothing, unlike Unity, which puts "\n" into inputString for Return and Enter.
		/// </summary>
		public static void PressKey(KeyCode key) { HoldKey(key); once.Add(key); if (key == KeyCode.Backspace) typed += "\b"; }
		public static void HoldKey(KeyCode key) { if (keys.Add(key)) keysDown.Add(key); }
		public static void ReleaseKey(KeyCode key) { if (keys.Remove(key)) keysUp.Add(key); }
		public static void TypeText(string text) { typed += text; }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		// What the engine calls around each frame.
		internal static void BeginFrame() { mouseDelta = mouse - frameStartMouse; frameStartMouse = mouse; }
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) down[i] = up[i] = false;
			keysDown.Clear(); keysUp.Clear(); axes.Clear(); typed = "";
			foreach (KeyCode k in once) ReleaseKey(k);
			once.Clear();
		}
		internal static void Reset()
		{
			EndFrame(); keys.Clear(); keysUp.Clear();
			for (int i = 0; i < 3; i++) held[i] = false;
			mouse = frameStartMouse = mouseDelta = Vector3.zero;
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Key(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Key(name)); }
		public static bool anyKey { get { return keys.Count > 0 || held[0] || held[1] || held[2]; } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || down[0] || down[1] || down[2]; } }
		public static string inputString { get { return typed; } }

		// "Mouse X"/"Mouse Y" follow the mouse (Unity's default sensitivity 0.1 per pixel) unless the runner set them.
		public static float GetAxis(string name)
		{
			// An axis name the runner did not set gives 0 here, unlike Unity, which throws
			// ArgumentException for an axis missing from the input settings; "Horizontal" and
			// "Vertical" are also not driven by the arrow or WASD keys in this stub.
			if (axes.TryGetValue(name, out float v)) return v;
			if (name == "Mouse X") return mouseDelta.x * 0.1f;
			if (name == "Mouse Y") return mouseDelta.y * 0.1f;
			return 0f;
		}

		// Unity's key names ("a", "space", "left shift", "up", "1", "[1]", "enter") or KeyCode names.
		public static KeyCode Key(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			switch (n) { case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow; case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow; case "enter": return KeyCode.KeypadEnter; case "ctrl": return KeyCode.LeftControl; }
			if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
