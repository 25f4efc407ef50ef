// Scene `MenuNew`: the new main menu (MenuScript2) with its solar system, nav bar, level grid, options and achievements windows, faders, and the Passer when none was kept.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the new menu scene in code. Each part is created first, and everything is handed to
	/// one MenuScript2 only at the end of Setup.
	/// </summary>
	public static class MenuNewScene
	{
		/// <summary>
		/// Planet names, indexed 0 to 8. The entries line up by index with sizes and orbits, and
		/// the loops below assume exactly nine.
		/// </summary>
		static readonly string[] names = { "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto" };
		static readonly float[] sizes = { 0.8f, 1.9f, 2f, 1.1f, 20f, 17f, 7.5f, 7.3f, 0.6f };
		/// <summary>
		/// Local x offsets under Worlds, all negative: Mercury sits at x -40 and Pluto at x -310.
		/// </summary>
		static readonly float[] orbits = { -40, -55, -72, -90, -130, -180, -230, -275, -310 };
		/// <summary>
		/// Collects every buttonSc made through Btn during one Setup, so the last steps can give
		/// each one the finished MenuScript2.
		/// </summary>
		static List<buttonSc> buttons;

		public static void Setup()
		{
			// This must come before the first Btn call, which adds to the list; it also drops the
			// buttons left over from an earlier Setup.
			buttons = new List<buttonSc>();
			Scene.Passer();

			// The world camera sees the planets (z 0) and the logo; the menu camera sees the buttons and windows (z -195), far from them.
			Camera cam = Cam("Main Camera", "MainCamera", new Vector3(0, 0, -100), 170, 0, 1000);
			// The world camera stands at z -100 and looks forward, so it sees the logo at -50 and
			// the planets at 0 but not the parts at -195 behind it. The menu camera stands at z
			// -200 with a far plane of 20, so it only reaches z -180. Its depth of 1 draws it
			// after the world camera, and its size of 5 at y 10 shows y 5 to 15.
			Camera mgCam = Cam("MenuCam", null, new Vector3(0, 10, -200), 5, 1, 20);

			worldsSc worlds = Scene.Obj("Worlds").AddComponent<worldsSc>();
			worlds.cam = cam; worlds.speedMult = 2;
			// At z -195 and y 13.5, the name text sits in the menu camera's view near its top.
			worlds.nameT = Text(Part("WorldName", null, 0, 13.5f, -195), "");
			worlds.planets = new Transform[9]; worlds.planetInfo = new pInfo[9];
			// Each planet is a child of Worlds at its orbit x and scaled by its size. Its button
			// id is 60 + i, so Mercury gets 60 and Pluto 68.
			for (int i = 0; i < 9; i++)
			{
				GameObject p = Part(names[i], worlds.transform, orbits[i], 0, 0, sizes[i]);
				Btn(p, 60 + i);
				// Info is a child of the planet, so it takes the planet's scale: Jupiter's Info is
				// 20 times Mercury's.
				pInfo info = Part("Info", p.transform, 0, -0.8f, 0).AddComponent<pInfo>();
				info.w = i; info.sc = 1;
				info.cText = Text(Part("Percent", info.transform, 0, 0, 0), "");
				info.gText = Text(Part("Golds", info.transform, 0, -0.3f, 0), "");
				info.renders = new Renderer[] { info.cText.renderer, info.gText.renderer };
				info.clickMe = Part("ClickMe", info.transform, 0, 0.5f, 0).AddComponent<MeshRenderer>();
				worlds.planets[i] = p.transform; worlds.planetInfo[i] = info;
			}

			// The logo is not made through Btn, so it has no collider, is not in `buttons` and
			// never gets ms2.
			buttonSc logo = Part("Logo", null, 0, 0, -50).AddComponent<buttonSc>();
			logo.gameObject.AddComponent<MeshRenderer>();
			logo.tog = true; logo.grows = false;

			// The top row steps by 2.6 in x (-7, -4.4, -1.8, 0.8, 3.4) and uses ids 14, 20, 10, 12
			// and 16.
			Btn(Part("Play", null, -7, 14.3f, -195), 14, "Play", 2.4f, 0.8f);
			Btn(Part("Credits", null, -4.4f, 14.3f, -195), 20, "Credits", 2.4f, 0.8f);
			buttonSc editor = Btn(Part("Editor", null, -1.8f, 14.3f, -195), 10, "Level Editor", 2.4f, 0.8f);
			buttonSc online = Btn(Part("Online", null, 0.8f, 14.3f, -195), 12, "Online Levels", 2.4f, 0.8f);
			Btn(Part("Quit", null, 3.4f, 14.3f, -195), 16, "Quit", 2.4f, 0.8f);
			string[] social = { "Social", "Microblog", "Community" };
			// The three social buttons get ids 17, 18 and 19 and stack downward by 0.7: at y 8,
			// 7.3 and 6.6.
			for (int i = 0; i < 3; i++) Btn(Part(social[i], null, -8.2f, 8 - 0.7f * i, -195), 17 + i, social[i], 1.3f, 0.6f);
			// Options and Achievements both sit at the origin with 10 by 10 colliders. They are
			// told apart only by their ids, 1 and 2.
			buttonSc optsB = Btn(Part("OptionsButton", null, 0, 0, -195), 1, null, 10, 10);
			buttonSc achB = Btn(Part("AchievementsButton", null, 0, 0, -195), 2, null, 10, 10);
			buttonSc menuB = Btn(Part("Back", null, 0, 0, -195), 0);
			menuB.tog = true;

			// NavBar gets a buttonSc but no collider, and it is not in `buttons`. Its children
			// move with it.
			buttonSc navBar = Part("NavBar", null, 0, 0, -195).AddComponent<buttonSc>();
			navBar.tog = true;
			var navButtons = new buttonSc[9];
			for (int i = 0; i < 9; i++)
			{
				// The x position is (i - 4) * 1.6: Mercury at -6.4, Jupiter at 0, Pluto at 6.4.
				// The ids run from 50 to 58.
				navButtons[i] = Btn(Part("Nav" + names[i], navBar.transform, (i - 4) * 1.6f, 0, 0), 50 + i, null, 1.4f, 1);
				Part("Ring", navButtons[i].transform, 0, 0, 0.1f).AddComponent<MeshRenderer>();
				Text(Part("Name", navButtons[i].transform, 0, -0.4f, -0.1f), names[i]);
				Part("Icon", navButtons[i].transform, 0, 0.1f, 0, 0.6f).AddComponent<MeshRenderer>();
			}
			// NavSel lies at z +0.2, behind the rings at +0.1 and the names at -0.1. Like NavBar,
			// it is left out of `buttons`.
			buttonSc navSel = Part("NavSel", navBar.transform, 0, 0, 0.2f).AddComponent<buttonSc>();
			navSel.gameObject.AddComponent<MeshRenderer>();
			navSel.tog = true;
			// The arrows use ids 6 and 7, at x ±8 and y 6 within the nav bar.
			buttonSc prevAr = Btn(Part("PrevArrow", navBar.transform, -8, 6, 0), 6);
			buttonSc nextAr = Btn(Part("NextArrow", navBar.transform, 8, 6, 0), 7);
			prevAr.tog = nextAr.tog = true;

			levSelWin levels = Part("LevelSelect", null, -30, 10, -195).AddComponent<levSelWin>();
			levels.title = Text(Part("Title", levels.transform, 5, 3, -2), "");
			levels.levFab = LevelIcon().transform;

			// At y 20 the window starts outside the menu camera's visible band of y 5 to 15. The
			// slider rows sit at y 2, 1 and 0, with their value texts at x 2.5 on the same row.
			optsWinSc optsWin = Part("OptionsWindow", null, 0, 20, -195).AddComponent<optsWinSc>();
			Transform ow = optsWin.transform;
			optsWin.mVol = Slider("Music Volume", ow, 2, mgCam, 0, 1);
			optsWin.mInfo = Text(Part("MusicValue", ow, 2.5f, 2, 0), "");
			optsWin.sVol = Slider("Sound Volume", ow, 1, mgCam, 0, 1);
			optsWin.sInfo = Text(Part("SoundValue", ow, 2.5f, 1, 0), "");
			optsWin.sense = Slider("Slide Sensitivity", ow, 0, mgCam, 0.1f, 2);
			optsWin.msInfo = Text(Part("SensitivityValue", ow, 2.5f, 0, 0), "");
			GameObject inv = Part("InvertRockets", ow, 0, -1, 0);
			Text(inv, "Invert Rockets");
			inv.AddComponent<BoxCollider>();
			// The BoxCollider is added before toggleSc, so the toggle has its hit box from the
			// start.
			optsWin.invertR = inv.AddComponent<toggleSc>();
			optsWin.invertR.trueT = new Texture2D { name = "checked" }; optsWin.invertR.falseT = new Texture2D { name = "unchecked" };
			// Confirm uses id 3, Cancel id 4, and the achievements window's Close id 5.
			Btn(Part("Confirm", ow, -1.5f, -2.5f, 0), 3, "Confirm", 2, 0.8f);
			Btn(Part("Cancel", ow, 1.5f, -2.5f, 0), 4, "Cancel", 2, 0.8f);

			achWinSc achWin = Part("AchievementsWindow", null, 0, 20, -195).AddComponent<achWinSc>();
			Text(Part("Heading", achWin.transform, 0, 2.5f, 0), "Achievements");
			achWin.info = Text(Part("Info", achWin.transform, 0, 1, 0), "");
			Btn(Part("Close", achWin.transform, 0, -2.5f, 0), 5, "Close", 2, 0.8f);

			// Fade at -198 is nearer the menu camera than every menu part at -195, so it covers
			// them all. PopupFade at -185 lies behind them and starts fully clear.
			FadeSc fade = Fader("Fade", -198);
			FadeSc pFade = Fader("PopupFade", -185);
			pFade.alpha = 0;

			GameObject menuGo = Scene.Obj("Menu");
			// All three sources share the Menu object; only the one playing `Title` loops.
			AudioSource introM = menuGo.AddComponent<AudioSource>(), music = menuGo.AddComponent<AudioSource>(), sounds = menuGo.AddComponent<AudioSource>();
			introM.clip = new AudioClip { name = "Title_Head" };
			music.clip = new AudioClip { name = "Title" };
			music.loop = true;
			MenuScript2 ms = menuGo.AddComponent<MenuScript2>();
			ms.gameskin = new GUISkin { name = "GameSkin" };
			ms.introM = introM; ms.music = music; ms.sounds = sounds;
			ms.buttonS = new[] { new AudioClip { name = "button1" }, new AudioClip { name = "button2" }, new AudioClip { name = "button3" } };
			ms.cam = cam; ms.mgCam = mgCam; ms.worlds = worlds; ms.levels = levels; ms.logo = logo;
			ms.toCust = editor.renderer; ms.cCol = editor.collider; ms.toOnl = online.renderer; ms.oCol = online.collider;
			ms.fade = fade; ms.pFade = pFade;
			ms.navBar = navBar; ms.navButtons = navButtons; ms.navSel = navSel; ms.prevAr = prevAr; ms.nextAr = nextAr;
			ms.optsB = optsB; ms.menuB = menuB; ms.achB = achB; ms.optsWin = optsWin; ms.achWin = achWin;
			ms.uAr = new Texture2D { name = "upArrow" }; ms.dAr = new Texture2D { name = "downArrow" }; ms.Del = new Texture2D { name = "delete" };
			ms.tools = Textures("tool", 16);
			// This runs last, once ms exists. It covers every Btn result, including the level
			// icon's Hit and the nav buttons, but not the logo, NavBar or NavSel.
			foreach (buttonSc b in buttons) b.ms2 = ms;
			levels.ms = ms; optsWin.ms2 = ms;
		}

		static Camera Cam(string name, string tag, Vector3 pos, float size, float depth, float far)
		{
			Camera c = Scene.Obj(name, null, tag).AddComponent<Camera>();
			c.transform.position = pos;
			c.orthographic = true; c.orthographicSize = size; c.depth = depth; c.farClipPlane = far;
			return c;
		}

		// The level grid's icon: its picture, a clickable hit box, five gold markers and its number.
		static GameObject LevelIcon()
		{
			// The level icon is built once as a prefab. Its Hit goes through Btn, so it joins
			// `buttons` and has id 0, the same id as Back.
			GameObject fab = Scene.Prefab("LevelIcon");
			fab.AddComponent<MeshRenderer>();
			levsIcon li = fab.AddComponent<levsIcon>();
			li.icon = fab.renderer;
			li.texs = Textures("levelIcon", 6);
			li.hit = Btn(Part("Hit", fab.transform, 0, 0, -0.1f), 0, null, 1.6f, 1.1f);
			li.lnum = Text(Part("Number", fab.transform, 0, 0, -0.2f), "");
			li.golds = new Transform[5];
			for (int k = 0; k < 5; k++)
			{
				// The five gold markers run from x -0.5 to 0.5 in steps of 0.25 at y -0.4, each
				// scaled to 0.2.
				li.golds[k] = Part("Gold" + k, fab.transform, -0.5f + 0.25f * k, -0.4f, -0.2f, 0.2f).transform;
				li.golds[k].gameObject.AddComponent<MeshRenderer>();
			}
			return fab;
		}

		static sliderSc Slider(string name, Transform win, float y, Camera cam, float min, float max)
		{
			GameObject bar = Part(name, win, 0, y, 0);
			// The grip is a child of the bar, so it also takes the bar's scale of 3 by 0.3.
			bar.transform.localScale = new Vector3(3, 0.3f, 1);
			Text(bar, name);
			GameObject grip = Part("Grip", bar.transform, 0, 0, -0.1f);
			grip.AddComponent<MeshRenderer>();
			grip.AddComponent<BoxCollider>();
			grip.AddComponent<sliderGripSc>();
			sliderSc s = bar.AddComponent<sliderSc>();
			// val starts at max, so the volumes start at 1 and the sensitivity at 2.
			s.slider = grip.transform; s.cam = cam; s.min = min; s.max = max; s.val = max;
			return s;
		}

		// A black screen in front of the menu camera whose collider blocks clicks while it is dark.
		static FadeSc Fader(string name, float z)
		{
			GameObject go = Part(name, null, 0, 10, z);
			go.AddComponent<MeshRenderer>();
			// At 40 by 20, centered on the menu camera's y of 10, the collider spans more than the
			// camera's view 10 units high.
			go.AddComponent<BoxCollider>().size = new Vector3(40, 20, 1);
			return go.AddComponent<FadeSc>();
		}

		static GameObject Part(string name, Transform parent, float x, float y, float z, float s = 1)
		{
			GameObject go = Scene.Obj(name, parent);
			go.transform.localPosition = new Vector3(x, y, z);
			go.transform.localScale = Vector3.one * s;
			return go;
		}

		static TextMesh Text(GameObject go, string text)
		{
			go.AddComponent<MeshRenderer>();
			TextMesh t = go.AddComponent<TextMesh>();
			t.text = text;
			return t;
		}

		// A clickable 3-D button that sends its id to the menu, labelled by a TextMesh when it has a label.
		static buttonSc Btn(GameObject go, int id, string label = null, float w = 1, float h = 1)
		{
			// A labelled button gets a MeshRenderer through Text; an unlabelled one gets a bare
			// MeshRenderer. Either way it has exactly one renderer.
			if (label != null) Text(go, label); else go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
			buttonSc b = go.AddComponent<buttonSc>();
			// goal starts as the button's own starting local position.
			b.id = id; b.goal = go.transform.localPosition;
			buttons.Add(b);
			return b;
		}

		static Texture2D[] Textures(string name, int n)
		{
			var t = new Texture2D[n];
			// The names run name0 to name(n-1): Textures("tool", 16) gives tool0 to tool15.
			for (int i = 0; i < n; i++) t[i] = new Texture2D { name = name + i };
			return t;
		}
	}
}
