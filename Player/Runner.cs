// The runner: sets up a scene in the engine stand-in and drives it with text commands (frames, mouse, keys, GUI buttons), printing what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
	public class Runner : IDisposable
	{
		public string dataDir, serverUrl;
		public int seed;
		// where the Passer starts (the game's world and level), when the runner is told
		public int? world, level;
		string tempCopy;
		readonly StringBuilder output = new StringBuilder();

		public Runner(string dataDir = null, string serverUrl = null, int seed = 0)
		{
			this.dataDir = dataDir; this.serverUrl = serverUrl; this.seed = seed;
		}

		public bool quit { get { return Engine.quit; } }

		// Sets up the scene (a fresh copy of the part's data folder unless --data was given) and returns what was printed.
		public string Start(string scene = "MenuNew")
		{
			Engine.Reset();
			Debug.sink = line => output.AppendLine(line);
			UnityEngine.Random.seed = seed;
			Screen.width = 1280; Screen.height = 720;
			Engine.dataPath = dataDir ?? (tempCopy = FreshCopy(scene == "Patcher" ? "Patcher" : "Game"));
			Engine.serverUrl = serverUrl;
			Engine.sceneLoader = name => Scene.table.TryGetValue(name, out Action setup) ? setup : null;
			Engine.levelNames = Scene.table.Keys.ToArray();
			if (!Engine.Load(scene)) Say("no scene " + scene);
			else if (world != null || level != null || scene == "MainGame") Place(Scene.Passer(), world ?? 0, level ?? 1);
			return Flush();
		}

		// Sets the Passer's world and level, and the level's file name (uData/Levels/World<w>/<NN>name) as the level menu does.
		static void Place(PassScript p, int w, int l)
		{
			p.world = w; p.level = l;
			string dir = Path.Combine(Engine.dataPath, "uData", "Levels", "World" + w);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, l.ToString("00") + "*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
			if (file != null) p.levelN = Path.GetFileName(file);
		}

		static string FreshCopy(string part)
		{
			string src = Path.Combine(AppContext.BaseDirectory, "Data", part);
			string dst = Path.Combine(Path.GetTempPath(), "lws-" + part + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dst);
			if (Directory.Exists(src))
				foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
				{
					string to = Path.Combine(dst, Path.GetRelativePath(src, f));
					Directory.CreateDirectory(Path.GetDirectoryName(to));
					File.Copy(f, to);
				}
			return dst;
		}

		public void Dispose()
		{
			if (tempCopy != null && Directory.Exists(tempCopy)) Directory.Delete(tempCopy, true);
			tempCopy = null;
		}

		void Say(string line) { output.AppendLine(line); }
		string Flush() { string s = output.ToString(); output.Clear(); return s; }

		void Frames(int n) { for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame(); }

		// Runner coordinates are pixels from the top-left corner, as the GUI rects print; Input gets them from the bottom-left.
		static void Mouse(float x, float y) { Input.SetMouse(new Vector3(x, Screen.height - y, 0)); }

		// Down for one frame, up for one frame, then one more frame so the screen shows what the click did.
		void Click(float x, float y, int button)
		{
			Mouse(x, y);
			Input.SetButton(button, true); Frames(1);
			Input.SetButton(button, false); Frames(2);
		}

		// Runs one command line and returns what it printed, with the Debug lines logged meanwhile.
		public string Do(string line)
		{
			string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return Flush();
			string rest = line.Trim().Length > a[0].Length ? line.Trim().Substring(a[0].Length + 1) : "";
			Func<int, float> num = i => float.Parse(a[i], CultureInfo.InvariantCulture);
			try
			{
				switch (a[0])
				{
					case "frames": Frames((int)num(1)); break;
					case "mouse": Mouse(num(1), num(2)); Frames(1); break;
					case "down": Mouse(num(1), num(2)); Input.SetButton(0, true); Frames(1); break;
					case "up": Mouse(num(1), num(2)); Input.SetButton(0, false); Frames(1); break;
					case "click": Click(num(1), num(2), 0); break;
					case "rclick": Click(num(1), num(2), 1); break;
					case "mclick": Click(num(1), num(2), 2); break;
					case "drag":
						Mouse(num(1), num(2)); Input.SetButton(0, true); Frames(1);
						for (int i = 1; i <= 10; i++) { Mouse(num(1) + (num(3) - num(1)) * i / 10, num(2) + (num(4) - num(2)) * i / 10); Frames(1); }
						Input.SetButton(0, false); Frames(1);
						break;
					case "key": Input.PressKey(Input.Key(rest)); Frames(3); break;
					case "hold": Input.HoldKey(Input.Key(rest)); Frames(1); break;
					case "release": Input.ReleaseKey(Input.Key(rest)); Frames(1); break;
					case "type": Input.TypeText(rest); Frames(1); break;
					case "scroll": Input.SetAxis("Mouse ScrollWheel", num(1)); Frames(1); break;
					case "button": PressButton(rest); break;
					case "clickobj": ClickObject(rest); break;
					case "screen": PrintScreen(); break;
					case "objects": PrintObjects(); break;
					case "scene": Say(Application.loadedLevelName); break;
					case "quit": Engine.quit = true; break;
					default: Say("unknown command: " + a[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Say("bad command: " + line.Trim() + " (" + e.Message + ")");
			}
			return Flush();
		}

		void PressButton(string text)
		{
			// Prefer a control that reacts to clicks over a label or box with the same text.
			var hits = GUI.records.Where(r => r.text != null && r.text.Contains(text)).ToList();
			var rec = hits.LastOrDefault(r => r.kind != "Label" && r.kind != "Box") ?? hits.LastOrDefault();
			if (rec == null) { Say("no GUI control with text: " + text); return; }
			Click(rec.rect.center.x, rec.rect.center.y, 0);
		}

		// Where a world point shows, in runner coordinates, through the highest camera that sees it.
		static Vector2? OnScreen(Vector3 p)
		{
			foreach (Camera cam in Camera.allCameras.OrderByDescending(c => c.depth))
			{
				Vector3 s = cam.WorldToScreenPoint(p);
				if (s.z > cam.nearClipPlane && s.z < cam.farClipPlane && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height) return new Vector2(s.x, Screen.height - s.y);
			}
			return null;
		}

		void ClickObject(string name)
		{
			GameObject go = GameObject.Find(name);
			Vector2? s = go == null ? null : OnScreen(go.transform.position);
			if (s == null) { Say("not on screen: " + name); return; }
			Click(s.Value.x, s.Value.y, 0);
		}

		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

		void PrintScreen()
		{
			foreach (GUIRecord r in GUI.records) Say(r.ToString().Replace("\n", "\\n"));
			foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
			{
				var tm = go.GetComponent<TextMesh>();
				Renderer rend = go.renderer;
				Vector2? s = OnScreen(go.transform.position);
				if (tm != null && (rend == null || rend.enabled) && s != null)
					Say("TextMesh " + go.name + " [" + F(s.Value.x) + "," + F(s.Value.y) + "] \"" + tm.text.Replace("\n", "\\n") + "\"");
			}
		}

		void PrintObjects()
		{
			foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
			{
				Vector3 p = go.transform.position;
				Vector2? s = OnScreen(p);
				Say(go.name + " tag=" + go.tag + " pos=(" + F(p.x) + "," + F(p.y) + "," + F(p.z) + ") screen=" + (s == null ? "-" : "(" + F(s.Value.x) + "," + F(s.Value.y) + ")"));
			}
		}
	}
}
